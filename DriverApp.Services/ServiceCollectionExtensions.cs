/*
 * Registers the app's HTTP pipeline, API clients and services in one call. API clients are
 * transient while the services are singletons, so a service that takes a client in its
 * constructor, as the shown ones do, keeps that one instance for the container's lifetime. Refit
 * builds the Google client over a named HttpClient, and a plain HttpClient can also be resolved
 * directly.
 */
using System.Net.Http;
using DriverApp.Services.Api;
using DriverApp.Services.Google;
using DriverApp.Services.Http;
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace DriverApp.Services
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Evaluates to the text "IGoogleApiClient", the name of the HttpClient that the Google
        /// client is built on.
        /// </summary>
        public const string GoogleApiHttpClient = nameof(IGoogleApiClient);

        public static IServiceCollection AddDriverAppServices(this IServiceCollection services)
        {
            // The handler must be registered so the HTTP client factory can resolve it when it
            // builds the pipeline for the ApiClientOptions client.
            services.AddTransient<AuthenticationHandler>();
            services.AddHttpClient<ApiClientOptions>().AddHttpMessageHandler<AuthenticationHandler>();

            services.AddTransient<IAuthenticationClient, AuthenticationClient>();
            services.AddTransient<IDriverClient, DriverClient>();
            services.AddTransient<ICauseAndSolutionsClient, CauseAndSolutionsClient>();
            services.AddTransient<IInsuranceCompaniesClient, InsuranceCompaniesClient>();
            services.AddTransient<INightPlanningClient, NightPlanningClient>();
            services.AddTransient(serviceProvider => RestService.For<IGoogleApiClient>(
                serviceProvider.GetRequiredService<IHttpClientFactory>().CreateClient(GoogleApiHttpClient)));

            services.AddSingleton<IConnectivityService, ConnectivityService>();
            services.AddSingleton<IDriverService, DriverService>();
            services.AddSingleton<ICauseAndSolutionsService, CauseAndSolutionsService>();
            services.AddSingleton<IInsuranceCompaniesService, InsuranceCompaniesService>();
            services.AddSingleton<INightPlanningService, NightPlanningService>();
            services.AddSingleton<IGooglePlaceService, GooglePlaceService>();
            services.AddTransient(serviceProvider => serviceProvider.GetRequiredService<IHttpClientFactory>().CreateClient());

            return services;
        }
    }
}
