using System;
using System.Collections.Generic;

namespace Welrinor
{
    /// <summary>
    /// The sales running today, as the config hands them on.
    /// </summary>
    public class DailySale
    {
        public class SaleInfo
        {
            public enum Type { IN_APP_BONUS }

            public Type type;
            /// <summary>The bonus in percent.</summary>
            public int amount;
            public DateTime endTime;

            public bool IsActive()
            {
                return DateTime.UtcNow < endTime;
            }

            public TimeSpan TimeRemaining()
            {
                return endTime - DateTime.UtcNow;
            }
        }

        public static readonly List<SaleInfo> Sales = new List<SaleInfo>();

        /// <summary>
        /// The active sale of the type with the largest bonus, or null.
        /// </summary>
        public static SaleInfo GetLargestSale(SaleInfo.Type type)
        {
            SaleInfo largest = null;
            foreach (SaleInfo sale in Sales)
            {
                if (sale.type == type && sale.IsActive() && (largest == null || sale.amount > largest.amount))
                {
                    largest = sale;
                }
            }
            return largest;
        }
    }
}
