/*
 * Shows the time left on the largest in-app bonus sale, which is chosen once per enable; the text
 * is refreshed every frame and cleared when there is no such sale or it has ended.
 */
using System;
using UnityEngine;
using TMPro;

public class SaleRemainingTimeText : WelrinorText
{
    Welrinor.DailySale.SaleInfo topSale;

    void OnEnable()
    {
        topSale = Welrinor.DailySale.GetLargestSale(Welrinor.DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

    void Update()
    {
        if (topSale != null && topSale.IsActive())
        {            
            Set(topSale.TimeRemaining().ToWelrinorString());
        }
        else 
        {
            Set(string.Empty);
        }
    }
}
