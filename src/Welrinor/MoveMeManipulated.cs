using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Flies its object to a point: after delay seconds it moves there in travelTime, calls back, and
    /// is destroyed when destroyOnReach is set.
    /// </summary>
    public class MoveMeManipulated : MonoBehaviour
    {
        public Transform destination;
        public bool destroyOnReach;
        public float delay;
        public float travelTime = 1f;

        public void Show(Vector3 target, Action onReached)
        {
            gameObject.SetActive(true);
            LeanTween.move(gameObject, target, travelTime).setDelay(delay).setOnComplete(() =>
            {
                if (onReached != null) onReached();
                if (destroyOnReach) Destroy(gameObject);
            });
        }
    }
}
