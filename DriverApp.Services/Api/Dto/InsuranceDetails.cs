/*
 * Converts insurance data between two shapes. In the API shape the policy owner is a nested
 * PersonDetails; in the domain PersonDetails the owner's personal fields and the insurance fields
 * sit together in one flat object. The static method on InsuranceDetails only forwards to
 * InsuranceExtensions.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    using Domain;

    public class InsuranceDetails
    {
        /// <summary>
        /// Marked obsolete; neither conversion below reads or writes it, so it is lost on a round
        /// trip.
        /// </summary>
        [Obsolete("AO-11069 Replaced with InsuranceCompanyName")]
        public Guid? InsuranceCompanyId { get; set; }

        public string InsuranceCompanyName { get; set; }

        public string InsuranceCompanyLabel { get; set; }

        public string PolicyNumber { get; set; }

        public PersonDetails PolicyOwnerDetails { get; set; }

        public Coverage? TypeOfCoverage { get; set; }

        public DateTime? ValidTillDate { get; set; }

        public static InsuranceDetails FromPersonDetails(Domain.PersonDetails personDetails)
        {
            return InsuranceExtensions.FromPersonDetails(personDetails);
        }
    }

    public static class InsuranceExtensions
    {
        public static Domain.PersonDetails AsDriverDetails(this InsuranceDetails insuranceDetails)
        {
            // A null insuranceDetails or a null owner yields an empty domain object instead of
            // null. The assignments that follow then set the insurance fields, which are all null
            // when insuranceDetails itself is null.
            var driverdetails = insuranceDetails?.PolicyOwnerDetails?.AsDriverDetails() ?? new Domain.PersonDetails();
            driverdetails.InsuranceCompanyLabel = insuranceDetails?.InsuranceCompanyLabel;
            driverdetails.InsuranceCompanyName = insuranceDetails?.InsuranceCompanyName;
            driverdetails.PolicyNumber = insuranceDetails?.PolicyNumber;
            driverdetails.TypeOfCoverage = insuranceDetails?.TypeOfCoverage;
            driverdetails.ValidTillDate = insuranceDetails?.ValidTillDate;
            return driverdetails;
        }

        public static InsuranceDetails FromPersonDetails(Domain.PersonDetails personDetails)
        {
            if (personDetails != null)
            {
                // The whole domain person feeds both the nested owner details and the top-level
                // insurance fields, mirroring how AsDriverDetails merges them back.
                return new InsuranceDetails
                {
                    InsuranceCompanyLabel = personDetails.InsuranceCompanyLabel,
                    InsuranceCompanyName = personDetails.InsuranceCompanyName,
                    PolicyOwnerDetails = PersonDetails.FromPersonDetails(personDetails),
                    PolicyNumber = personDetails.PolicyNumber,
                    TypeOfCoverage = personDetails.TypeOfCoverage,
                    ValidTillDate = personDetails.ValidTillDate
                };
            }

            return null;
        }
    }
}
