/*
 * Converts between Google address components, each a name tagged with one or more type strings,
 * and flat named fields. Create fills each field by looking up its type tag. ToAddressComponents
 * builds a new list with one type per entry, so a round trip keeps the six fields but drops any
 * other components and extra tags.
 */
using System.Collections.Generic;
using System.Linq;

using DriverApp.Services.Google;

namespace DriverApp.Models.LocationEditDialogScreen
{
    /// <summary>
    /// Represents all the components of an <see cref="AddressModel"/> in a typed way.
    /// </summary>
    public class TypedAddressComponents
    {
        public static TypedAddressComponents Create(IReadOnlyList<AddressComponent> addressComponents)
        {
            var typedAddressComponents = new TypedAddressComponents();
            // Each lookup takes the first component whose Types contains the tag, ignoring case;
            // when nothing matches, the field is null. For example, a component tagged "ROUTE"
            // still fills StreetName.
            typedAddressComponents.StreetName = ByType("route", addressComponents)?.LongName;
            typedAddressComponents.City = ByType("locality", addressComponents)?.LongName;
            typedAddressComponents.CountryName = ByType("country", addressComponents)?.LongName;
            // The country component is looked up a second time: its LongName gives the country
            // name and its ShortName gives the code.
            typedAddressComponents.CountryCode = ByType("country", addressComponents)?.ShortName;
            typedAddressComponents.HouseNumber = ByType("street_number", addressComponents)?.LongName;
            typedAddressComponents.PostalCode = ByType("postal_code", addressComponents)?.LongName;

            return typedAddressComponents;
        }

        public string City { get; set; }

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string HouseNumber { get; set; }

        public string PostalCode { get; set; }

        public string StreetName { get; set; }

        /// <summary>
        /// All five entries are created even when their fields are null, so the list always has
        /// five components, and some may have a null LongName.
        /// </summary>
        public IReadOnlyList<AddressComponent> ToAddressComponents()
        {
            return new List<AddressComponent>
                   {
                       new AddressComponent { LongName = PostalCode, Types = new List<string> { "postal_code" } },
                       new AddressComponent { LongName = HouseNumber, Types = new List<string> { "street_number" } },
                       new AddressComponent
                       {
                           LongName = CountryName,
                           ShortName = CountryCode,
                           Types = new List<string> { "country" }
                       },
                       new AddressComponent { LongName = StreetName, Types = new List<string> { "route" } },
                       new AddressComponent { LongName = City, Types = new List<string> { "locality" } }
                   };
        }

        private static AddressComponent ByType(string type, IEnumerable<AddressComponent> addressComponents)
        {
            // A null list, or a component with null Types reached before a match, makes LINQ throw
            // ArgumentNullException.
            return addressComponents.FirstOrDefault(
                x => x.Types.Contains(type, System.StringComparer.OrdinalIgnoreCase));
        }
    }
}
