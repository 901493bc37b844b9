/*
 * Service contract that yields the whole cause-and-solutions catalog as one CauseAndSolutionsDto.
 */
using DriverApp.Services.Api.Dto;
using System.Threading.Tasks;

namespace DriverApp.Services
{
    public interface ICauseAndSolutionsService
    {
        Task<CauseAndSolutionsDto> GetCauseAndSolutions();
    }
}
