/*
 * Spins its object about the z axis at a steady speed in degrees per second.
 */
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Turns its object while enabled.
    /// </summary>
    public class RotatingBackground : MonoBehaviour
    {
        public float degreesPerSecond = 90f;

        private void Update()
        {
            Vector3 angles = transform.localEulerAngles;
            // Subtracting turns it clockwise; Time.deltaTime is scaled, so the spin halts while
            // TimeScalor stops time.
            angles.z -= degreesPerSecond * Time.deltaTime;
            transform.localEulerAngles = angles;
        }
    }
}
