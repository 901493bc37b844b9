/*
 * Passes the insurance-company list request straight to the API client; nothing is cached, so each
 * call goes to the client again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services
{
    public class InsuranceCompaniesService : IInsuranceCompaniesService
    {
        private readonly IInsuranceCompaniesClient _client;

        public InsuranceCompaniesService(IInsuranceCompaniesClient client)
        {
            _client = client;
        }

        public Task<List<InsuranceCompany>> GetInsuranceCompanyList()
        {
            return _client.GetInsuranceCompanies();
        }
    }
}
