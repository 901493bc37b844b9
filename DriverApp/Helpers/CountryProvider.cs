/*
 * Holds a fixed list of 46 European countries, each with its code and Dutch name, and looks one up
 * by code. The list is built once and GetList hands out that same list, so every caller sees the
 * same Country instances. The entries are ordered by Dutch name rather than by code. Each code
 * appears only once, so a lookup matches at most one entry. Lookup trims the code and ignores
 * case, and returns null for a blank or unknown code rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Helpers
{
    /// <summary>
    /// The list is static and read-only, so adding a country means editing the initializer.
    /// </summary>
    public static class CountryProvider
    {
        // Dutch names, the language the address look-ups answer in.
        private static readonly IReadOnlyList<Country> _countries = new List<Country>
        {
            new Country { Code = "AL", Name = "Albanië" },
            new Country { Code = "AD", Name = "Andorra" },
            new Country { Code = "BE", Name = "België" },
            new Country { Code = "BA", Name = "Bosnië en Herzegovina" },
            new Country { Code = "BG", Name = "Bulgarije" },
            new Country { Code = "CY", Name = "Cyprus" },
            new Country { Code = "DK", Name = "Denemarken" },
            new Country { Code = "DE", Name = "Duitsland" },
            new Country { Code = "EE", Name = "Estland" },
            new Country { Code = "FI", Name = "Finland" },
            new Country { Code = "FR", Name = "Frankrijk" },
            new Country { Code = "GR", Name = "Griekenland" },
            new Country { Code = "HU", Name = "Hongarije" },
            new Country { Code = "IE", Name = "Ierland" },
            new Country { Code = "IS", Name = "IJsland" },
            new Country { Code = "IT", Name = "Italië" },
            new Country { Code = "XK", Name = "Kosovo" },
            new Country { Code = "HR", Name = "Kroatië" },
            new Country { Code = "LV", Name = "Letland" },
            new Country { Code = "LI", Name = "Liechtenstein" },
            new Country { Code = "LT", Name = "Litouwen" },
            new Country { Code = "LU", Name = "Luxemburg" },
            new Country { Code = "MT", Name = "Malta" },
            new Country { Code = "MD", Name = "Moldavië" },
            new Country { Code = "MC", Name = "Monaco" },
            new Country { Code = "ME", Name = "Montenegro" },
            new Country { Code = "NL", Name = "Nederland" },
            new Country { Code = "MK", Name = "Noord-Macedonië" },
            new Country { Code = "NO", Name = "Noorwegen" },
            new Country { Code = "UA", Name = "Oekraïne" },
            new Country { Code = "AT", Name = "Oostenrijk" },
            new Country { Code = "PL", Name = "Polen" },
            new Country { Code = "PT", Name = "Portugal" },
            new Country { Code = "RO", Name = "Roemenië" },
            new Country { Code = "SM", Name = "San Marino" },
            new Country { Code = "RS", Name = "Servië" },
            new Country { Code = "SI", Name = "Slovenië" },
            new Country { Code = "SK", Name = "Slowakije" },
            new Country { Code = "ES", Name = "Spanje" },
            new Country { Code = "CZ", Name = "Tsjechië" },
            new Country { Code = "TR", Name = "Turkije" },
            new Country { Code = "VA", Name = "Vaticaanstad" },
            new Country { Code = "GB", Name = "Verenigd Koninkrijk" },
            new Country { Code = "BY", Name = "Wit-Rusland" },
            new Country { Code = "SE", Name = "Zweden" },
            new Country { Code = "CH", Name = "Zwitserland" }
        };

        /// <summary>
        /// Returns the shared list itself, not a copy, in its Dutch name order.
        /// </summary>
        public static IReadOnlyList<Country> GetList() => _countries;

        public static Country TryFindByCode(string code)
        {
            // A null, empty or blank code stops here, so Trim below never runs on null.
            if (string.IsNullOrWhiteSpace(code))
            {
                return null;
            }

            // Trim runs inside the predicate, once per entry checked, e.g. " be " → "BE" → België.
            // A code not in the list, such as "US", gives null.
            return _countries.FirstOrDefault(x => string.Equals(x.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }
}
