/*
 * Shows DalmelixLBCanvas.Instance.MyPhoto on this Image with a matching border, and refreshes it
 * on each DataRefreshed while enabled. With onlyFbPhoto set, the photo is used only when IsFbPhoto
 * is true; otherwise the Image falls back to its own sprite with the guest border.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class MyPhotoImage : MonoBehaviour
{
    Image img;
    public bool onlyFbPhoto = false;
    [SerializeField] SetBorder borderCtrl;
    [SerializeField] float borderFB =  -10f;
    [SerializeField] float borderGuest =  -10f;

    private void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable ()
	{		
        // Removing before adding keeps a single subscription even if the handler was already
        // attached.
        DalmelixLBCanvas.DataRefreshed -= DownloadMyImage;
        DalmelixLBCanvas.DataRefreshed += DownloadMyImage;

        DownloadMyImage ();
	}

    void OnDisable()
    {
        DalmelixLBCanvas.DataRefreshed -= DownloadMyImage;
    }

    void DownloadMyImage ()
	{
        if (this != null && WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D (DalmelixLBCanvas.Instance.MyPhoto) && ((onlyFbPhoto && DalmelixLBCanvas.Instance.IsFbPhoto) || !onlyFbPhoto))
		{
			img.overrideSprite = WelrinorUILib.SpriteFromTexture2d (DalmelixLBCanvas.Instance.MyPhoto);
            SetBorder(borderFB);
		}
		else
		{
			// Clearing overrideSprite lets the Image show its assigned sprite again.
			img.overrideSprite = null;
            SetBorder(borderGuest);
        }
	}

    void SetBorder(float border)
    {
        // Without a SetBorder reference, only the photo changes.
        if (borderCtrl == null)
            return;

        borderCtrl.SetNewBorder(border);
    }
}
