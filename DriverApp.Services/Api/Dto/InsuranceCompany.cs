/*
 * Describes an insurance company by id, name and reference, with an array of labels that each name
 * a coverage as plain text.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    public class InsuranceCompany
    {
        public Guid Id { get; set; }

        public InsuranceCompanyLabel[] Labels { get; set; }

        public string Name { get; set; }

        public string Reference { get; set; }
    }

    public class InsuranceCompanyLabel
    {
        public string Coverage { get; set; }

        public string Name { get; set; }

        public string Reference { get; set; }
    }
}
