/*
 * Loads the insurance company list with one paged GET and returns the records of that page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services.Api
{
    internal class InsuranceCompaniesClient : ApiClientBase, IInsuranceCompaniesClient
    {
        public InsuranceCompaniesClient(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
            : base(options, telemetryClient)
        {
        }

        public async Task<List<InsuranceCompany>> GetInsuranceCompanies()
        {
            const int defaultPage = 1 /* Page 1 is the first page */;
            const int defaultPageSize = 100 /* Page size equal or higher than the total amount of records */;

            // Only this one page is requested, so the returned list holds at most 100 companies,
            // taken from the Records of the paged result.
            var path = $"api/insurancecompanies?pageIndex={defaultPage}&pageSize={defaultPageSize}";

            var response = await GetAsJsonAsync<PagedListResult<InsuranceCompany>>(path).ConfigureAwait(false);

            return response.Records;
        }
    }
}
