/*
 * Fetches the cause-and-solutions data with one GET and deserializes the JSON into
 * CauseAndSolutionsDto.
 */
using DriverApp.Services.ErrorTracking;
using System.Reactive;
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Api
{
    public class CauseAndSolutionsClient : ApiClientBase, ICauseAndSolutionsClient
    {
        public CauseAndSolutionsClient(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
            : base(options, telemetryClient)
        {
            // Set in the constructor, so the inherited ApiVersion is already in place before
            // GetCauseAndSolutions can issue a request.
            ApiVersion = 20231120;
        }

        public async Task<CauseAndSolutionsDto> GetCauseAndSolutions()
        {
            const string path = "api/cause-and-solutions";
            var response = await GetAsJsonAsync<CauseAndSolutionsDto>(path).ConfigureAwait(false);
            return response;
        }
    }
}
