using System;
using Microsoft.Extensions.DependencyInjection;

namespace DriverApp.Setup
{
    // Needed so fragments can do dependency injection into fragment instances.
    // There is a way to do it through view model locator, but laziness rules today.
    public static class DependencyInjectionService
    {
        private static IServiceProvider _serviceProvider;

        public static IServiceProvider Initialize(IServiceCollection services)
        {
            // Each call builds a new provider and replaces the one held before.
            _serviceProvider = services.BuildServiceProvider();
            return _serviceProvider;
        }
        
        /// <summary>
        /// Initialize must run first; throws if T is not registered.
        /// </summary>
        public static T Get<T>()
        {
            return _serviceProvider.GetRequiredService<T>();
        }

        /// <summary>
        /// Returns default both before Initialize and when T is not registered.
        /// </summary>
        public static T TryGet<T>()
        {
            if (_serviceProvider == null)
            {
                return default;
            }

            return _serviceProvider.GetService<T>();
        }
    }
}
