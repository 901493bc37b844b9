// Stand-in for Splat.Microsoft.Extensions.DependencyInjection's UseMicrosoftDependencyResolver: Splat's Locator registers into and resolves from the app's container.
using Microsoft.Extensions.DependencyInjection;

namespace Splat.Microsoft.Extensions.DependencyInjection
{
    public static class ContainerExtensions
    {
        public static void UseMicrosoftDependencyResolver(this IServiceCollection serviceCollection)
        {
            Locator.SetLocator(new MicrosoftDependencyResolver(serviceCollection));
        }
    }
}
