/*
 * Sets folderPath to this theme's idle image folder, e.g. Dragons/Boss/Images/Idle/, before the
 * base OnEnable runs.
 */
using UnityEngine;

public class DragonImageBlinker : ResourceImageBlinker
{
    public EnemyTheme me;

    protected void OnEnable()
    {
        folderPath = GetPath();
        base.OnEnable();
    }

    string GetPath()
    {
        return "Dragons/" + me.ToString() + "/Images/Idle/";
    }
}
