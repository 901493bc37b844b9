/*
 * Converts person details between two shapes. The API shape nests an Address with a Country, while
 * the flat domain PersonDetails keeps street, house number, postal code, city, country name and
 * country code as separate fields. The domain field Address holds only the street name.
 * InsuranceDetails reuses both directions for policy owners.
 */
namespace DriverApp.Services.Api.Dto
{
    using Domain;

    public class PersonDetails
    {
        public Address Address { get; set; }

        public string Cellphone { get; set; }

        public string Email { get; set; }

        public string Initials { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }

        public string Prefixes { get; set; }

        public string Salutation { get; set; }

        public static PersonDetails FromPersonDetails(Domain.PersonDetails personDetails)
        {
            return PersonExtensions.FromPersonDetails(personDetails);
        }
    }

    public static class PersonExtensions
    {
        public static Domain.PersonDetails AsDriverDetails(this PersonDetails personDetails)
        {
            // Null-tolerant at every level: a null person or a null Address gives null fields
            // rather than an exception, and the result is always a new object. For example,
            // StreetName Main with Country.Code NL becomes Address Main and CountryCode NL.
            return new Domain.PersonDetails
                       {
                           Salutation = personDetails?.Salutation,
                           Prefixes = personDetails?.Prefixes,
                           Name = personDetails?.Name,
                           Initials = personDetails?.Initials,
                           Address = personDetails?.Address?.StreetName,
                           HouseNumber = personDetails?.Address?.HouseNumber,
                           PostalCode = personDetails?.Address?.PostalCode,
                           City = personDetails?.Address?.City,
                           Country = personDetails?.Address?.Country?.Name,
                           CountryCode = personDetails?.Address?.Country?.Code,
                           Email = personDetails?.Email,
                           Phone = personDetails?.Phone,
                           CellPhone = personDetails?.Cellphone
                       };
        }

        public static PersonDetails FromPersonDetails(Domain.PersonDetails personDetails)
        {
            // A null input maps to null, unlike AsDriverDetails, which returns an empty object.
            if (personDetails != null)
            {
                // Always builds a nested Address and Country, even when every domain field is
                // null, so readers get empty objects rather than null. The insurance fields of the
                // domain object are not copied here.
                return new PersonDetails
                {
                    Name = personDetails.Name,
                    Address = new Address
                    {
                        City = personDetails.City,
                        Country = new Country
                        {
                            Name = personDetails.Country,
                            Code = personDetails.CountryCode
                        },
                        HouseNumber = personDetails.HouseNumber,
                        PostalCode = personDetails.PostalCode,
                        StreetName = personDetails.Address
                    },
                    Email = personDetails.Email,
                    Phone = personDetails.Phone,
                    Cellphone = personDetails.CellPhone,
                    Salutation = personDetails.Salutation,
                    Prefixes = personDetails.Prefixes,
                    Initials = personDetails.Initials
                };
            }

            return null;
        }
    }
}
