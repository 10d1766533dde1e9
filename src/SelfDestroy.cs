using UnityEngine;

/// <summary>
/// Destroys its object once it has lived its life, in seconds.
/// </summary>
public class SelfDestroy : MonoBehaviour
{
    public float life = 1f;

    private void Start()
    {
        Destroy(gameObject, life);
    }
}
