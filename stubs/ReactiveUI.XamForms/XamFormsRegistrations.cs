// Stand-in for ReactiveUI.XamForms' Registrations: registers the Xamarin.Forms activation fetcher into every Splat resolver set while this assembly is in use.
using System.Runtime.CompilerServices;
using Splat;

namespace ReactiveUI.XamForms
{
    internal static class XamFormsRegistrations
    {
        [ModuleInitializer]
        internal static void RegisterOnResolverChanges()
        {
            Locator.RegisterResolverCallbackChanged(() => Locator.CurrentMutable?.Register(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher)));
        }
    }
}
