/*
 * Offers a static RequestReview method that can be called without an instance.
 */
using Welrinor;
using UnityEngine;

public class NativeReviewRequest
{
    public static void RequestReview()
    {
    }
}
