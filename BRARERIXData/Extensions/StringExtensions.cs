/*
 * Parses text into a date only when it matches the given format exactly under invariant culture,
 * and returns null otherwise.
 */
using System.Globalization;

namespace BRARERIX.Data.Extensions;

public static class StringExtensions
{
    public static DateTime? ToDate(this string dateString, string format)
    {
        if (DateTime.TryParseExact(dateString, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            return result;

        return null;
    }
}
