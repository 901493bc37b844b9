/*
 * Input for editing driver details: the driver's and the insurance holder's PersonDetails, which
 * the alias maps to the domain type, whether the driver is the holder, the insurance companies to
 * choose from, and the activity.
 */
using System.Collections.Generic;

using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using PersonDetails = DriverApp.Domain.PersonDetails;

namespace DriverApp.Models.Results
{
    public class DriverEditParameter
    {
        public PersonDetails DriverDetails { get; set; }

        public bool DriverIsInsuranceHolder { get; set; }


        public List<InsuranceCompany> InsuranceCompanies { get; set; }

        public PersonDetails InsuranceDetails { get; set; }

        public ActivityIdParameter Parameter { get; set; }
    }
}
