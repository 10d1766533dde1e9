using System.Globalization;

namespace Welrinor
{
    public static class WelrinorStringLib
    {
        /// <summary>
        /// Full: every digit with thousands separators (12,345). Otherwise large numbers are shortened
        /// (12.3K, 4.5M).
        /// </summary>
        public static string getNumberString(long value, bool full)
        {
            if (full || System.Math.Abs(value) < 1000)
            {
                return value.ToString("N0", CultureInfo.InvariantCulture);
            }
            if (System.Math.Abs(value) < 1000000)
            {
                return (value / 1000.0).ToString("0.#", CultureInfo.InvariantCulture) + "K";
            }
            return (value / 1000000.0).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        }
    }
}
