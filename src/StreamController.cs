using Welrinor;
using UnityEngine;

public class StreamController : MonoBehaviour
{
    [SerializeField]
    private float maxStartLifeTime;
    [SerializeField]
    private float minStartLifeTime;

    private void Awake()
    {
        var ps = GetComponent<ParticleSystem>();
        // Picks a lifetime between the two bounds from WelrinorUILib's value, with zero giving
        // maxStartLifeTime.
        ps.startLifetime = Mathf.Lerp(maxStartLifeTime, minStartLifeTime, WelrinorUILib.GetMyLerpResolution());
    }
}
