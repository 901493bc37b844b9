/*
 * Service contract returning the insurance companies; its method is named GetInsuranceCompanyList,
 * not GetInsuranceCompanies.
 */
using DriverApp.Services.Api.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DriverApp.Services
{
    public interface IInsuranceCompaniesService
    {
        Task<List<InsuranceCompany>> GetInsuranceCompanyList();
    }
}
