/*
 * Serves cause-and-solutions data from a blob cache, calling the client only when nothing valid is
 * cached, and keeps it 24 hours; unparseable cached data is dropped and refetched.
 */
using System;
using System.Threading.Tasks;
using Akavache;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;

namespace DriverApp.Services
{
    public class CauseAndSolutionsService : AppServiceBase, ICauseAndSolutionsService
    {
        private readonly ICauseAndSolutionsClient _client;
        private readonly IBlobCache _cache;

        public CauseAndSolutionsService(ICauseAndSolutionsClient client, IDriverAppTelemetryClient telemetryClient, IBlobCache cache = null) 
            : base(telemetryClient)
        {
            _client = client;
            // With no injected cache, the shared local-machine store is used.
            _cache = cache ?? BlobCache.LocalMachine;
        }

        public Task<CauseAndSolutionsDto> GetCauseAndSolutions()
        {
            // Expiry is taken from the current time on each call and only applies when a value is
            // stored.
            return ProcessRequest(() => _cache.GetOrFetchObjectSafe("cause-and-solutions-v2", () => _client.GetCauseAndSolutions(), DateTimeOffset.Now.AddHours(24)), nameof(GetCauseAndSolutions));
        }
    }
}
