/*
 * Adds dashes to a Dutch licence plate by grouping its letters and digits. The plate is reduced to
 * upper-case letters and digits, must be exactly six ASCII characters, and is cut wherever letters
 * and digits alternate. A 2+4 or 4+2 split is halved once more. Only a three-group result is
 * joined with dashes. Any other case returns the input unchanged, as does a plate marked foreign;
 * a null flag counts as not foreign.
 */
using System.Collections.Generic;
using System.Linq;

namespace DriverApp.Helpers
{
    public static class LicensePlateFormatter
    {
        private const int DUTCH_LICENSE_PLATE_LENGTH = 6;

        public static string TryFormat(string licensePlate, bool? isForeign)
        {
            if (string.IsNullOrWhiteSpace(licensePlate) || isForeign == true)
            {
                return licensePlate;
            }

            var characters = licensePlate
                .Where(char.IsLetterOrDigit)
                .Select(char.ToUpperInvariant)
                .ToArray();

            // char.IsLetterOrDigit also admits accented letters and non-ASCII digits, so the ASCII
            // check is still needed.
            if (characters.Length != DUTCH_LICENSE_PLATE_LENGTH || !characters.All(IsAsciiLetterOrDigit))
            {
                return licensePlate;
            }

            var groups = SplitIntoGroups(new string(characters));

            if (groups.Count == 2)
            {
                groups = SplitFourCharacterGroup(groups);
            }

            return groups.Count == 3 ? string.Join("-", groups) : licensePlate;
        }

        private static bool IsAsciiLetterOrDigit(char character)
        {
            return (character >= 'A' && character <= 'Z') || (character >= '0' && character <= '9');
        }

        private static List<string> SplitIntoGroups(string plate)
        {
            var groups = new List<string>();
            var start = 0;

            // A cut happens where digit-ness changes or at the end, e.g. "12ABC3" →
            // "12","ABC","3". "1A2B3C" gives six groups and falls through to the input.
            for (var i = 1; i <= plate.Length; i++)
            {
                if (i == plate.Length || char.IsDigit(plate[i]) != char.IsDigit(plate[i - 1]))
                {
                    groups.Add(plate.Substring(start, i - start));
                    start = i;
                }
            }

            return groups;
        }

        private static List<string> SplitFourCharacterGroup(List<string> groups)
        {
            if (groups[0].Length == 2 && groups[1].Length == 4)
            {
                // E.g. "AB1234" → "AB","1234" → "AB","12","34" → "AB-12-34". A 3+3 split such as
                // "ABC123" stays as two groups.
                return new List<string> { groups[0], groups[1].Substring(0, 2), groups[1].Substring(2) };
            }

            if (groups[0].Length == 4 && groups[1].Length == 2)
            {
                return new List<string> { groups[0].Substring(0, 2), groups[0].Substring(2), groups[1] };
            }

            return groups;
        }
    }
}
