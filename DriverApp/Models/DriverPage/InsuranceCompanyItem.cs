/*
 * Immutable pairing of an API InsuranceCompany with the text shown for it, so a list can display
 * the title and return the whole company.
 */
using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.DriverPage
{
    public class InsuranceCompanyItem
    {
        public InsuranceCompany InsuranceCompany { get; }

        public string Title { get; }

        public InsuranceCompanyItem(InsuranceCompany insuranceCompany, string value)
        {
            InsuranceCompany = insuranceCompany;
            Title = value;
        }
    }
}
