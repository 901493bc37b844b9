/*
 * Formats a byte count in the largest unit, from B to TB, that keeps the number at 1024 or less,
 * using the current culture.
 */
using System.Globalization;

namespace DriverApp.Extensions
{
    public static class FileSizeExtensions
    {
        private static readonly string[] _units = { "B", "KB", "MB", "GB", "TB" };

        public static string BytesToString(this long byteCount)
        {
            double size = byteCount;
            var unit = 0;

            // Divides by 1024 until below 1024 or at TB, e.g. 1536 → 1.5 → "1.5 KB". A negative
            // count stays in bytes.
            while (size >= 1024 && unit < _units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            // Bytes show no decimals and other units at most one, so 1048576 gives "1 MB".
            var number = unit == 0 ? size.ToString("0", CultureInfo.CurrentCulture) : size.ToString("0.#", CultureInfo.CurrentCulture);
            return $"{number} {_units[unit]}";
        }
    }
}
