/*
 * Implements the Google API client interface as a thin adapter over Refit's IRequestBuilder. Each
 * method packs its arguments into an object array and asks the builder for a delegate, looked up
 * by interface method name and parameter types. It then invokes that delegate with the shared
 * HttpClient and awaits the task it returns. Every method appears twice, once public and once as
 * an explicit interface implementation; calls made through IGoogleApiClient reach the explicit
 * versions. The second namespace declares the marker attribute placed on these classes so the
 * linker keeps them.
 */
#pragma warning disable

namespace Refit.Implementation
{
    using System;
    using System.Net.Http;

    /// <summary>
    /// Hides the class from coverage, the debugger's step-in and IntelliSense. Preserve keeps the
    /// linker from removing a type that may only be reached indirectly.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Diagnostics.DebuggerNonUserCode]
    [DriverApp.ServicesRefitInternalGenerated.Preserve]
    [System.Reflection.Obfuscation(Exclude=true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated {
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [System.Diagnostics.DebuggerNonUserCode]
        [DriverApp.ServicesRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class DriverAppServicesGoogleIGoogleApiClient : DriverApp.Services.Google.IGoogleApiClient
        {
            /// <summary>
            /// Every request from this instance goes through this HttpClient, so its base address
            /// and handlers apply to all calls. This class never disposes it.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;
            public DriverAppServicesGoogleIGoogleApiClient(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// The builder finds the interface method by name plus these parameter types, in
            /// declaration order. They must match the signature exactly, for example (string,
            /// string, string) for FetchPlaceDetails, or the lookup fails.
            /// </summary>
            static readonly Type[] ______typeParameters = new Type[] { typeof(string), typeof(string), typeof(string) };

            /// <inheritdoc />
            public async System.Threading.Tasks.Task<DriverApp.Services.Google.GetPlaceDetailsResponse> FetchPlaceDetails(string placeId, string apiKey, string language)
            {
                // The argument order must follow the types array, because the builder maps each
                // array slot to the parameter in the same position.
                var ______arguments = new object[] { placeId, apiKey, language };
                // The delegate is looked up again on every call rather than cached in a field.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("FetchPlaceDetails", ______typeParameters);
                try
                {
                    // The delegate returns an untyped result, so it is cast to the concrete Task
                    // type before awaiting. ConfigureAwait(false) keeps the continuation off any
                    // captured context, such as a UI thread.
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GetPlaceDetailsResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Same pattern as above. Here the first parameter is a string array, so the types
            /// array begins with typeof(string[]).
            /// </summary>
            static readonly Type[] ______typeParameters0 = new Type[] { typeof(string[]), typeof(string), typeof(string) };

            /// <inheritdoc />
            public async System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse> GeoCodeByComponents(string[] components, string apiKey, string language)
            {
                var ______arguments = new object[] { components, apiKey, language };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GeoCodeByComponents", ______typeParameters0);
                try
                {
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// The first argument is a double array, so typeof(double[]) leads this signature.
            /// </summary>
            static readonly Type[] ______typeParameters1 = new Type[] { typeof(double[]), typeof(string), typeof(string) };

            /// <inheritdoc />
            public async System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse> ReverseGeocode(double[] coordinate, string apiKey, string language)
            {
                var ______arguments = new object[] { coordinate, apiKey, language };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ReverseGeocode", ______typeParameters1);
                try
                {
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// This array holds the same types as the public FetchPlaceDetails array. It is kept
            /// separately for the explicit implementation below.
            /// </summary>
            static readonly Type[] ______typeParameters2 = new Type[] { typeof(string), typeof(string), typeof(string) };

            /// <inheritdoc />
            async System.Threading.Tasks.Task<DriverApp.Services.Google.GetPlaceDetailsResponse> DriverApp.Services.Google.IGoogleApiClient.FetchPlaceDetails(string placeId, string apiKey, string language)
            {
                // The explicit implementation builds its request the same way as the public
                // method, so both paths send identical calls.
                var ______arguments = new object[] { placeId, apiKey, language };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("FetchPlaceDetails", ______typeParameters2);
                try
                {
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GetPlaceDetailsResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            static readonly Type[] ______typeParameters3 = new Type[] { typeof(string[]), typeof(string), typeof(string) };

            /// <inheritdoc />
            async System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse> DriverApp.Services.Google.IGoogleApiClient.GeoCodeByComponents(string[] components, string apiKey, string language)
            {
                // Explicit form of GeoCodeByComponents, used when the object is called through the
                // interface.
                var ______arguments = new object[] { components, apiKey, language };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GeoCodeByComponents", ______typeParameters3);
                try
                {
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            static readonly Type[] ______typeParameters4 = new Type[] { typeof(double[]), typeof(string), typeof(string) };

            /// <inheritdoc />
            async System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse> DriverApp.Services.Google.IGoogleApiClient.ReverseGeocode(double[] coordinate, string apiKey, string language)
            {
                // Explicit form of ReverseGeocode. Its arguments and lookup match the public
                // version.
                var ______arguments = new object[] { coordinate, apiKey, language };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ReverseGeocode", ______typeParameters4);
                try
                {
                    return await (System.Threading.Tasks.Task<DriverApp.Services.Google.GeocodeResponse>) ______func(Client, ______arguments).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}

#pragma warning restore
namespace DriverApp.ServicesRefitInternalGenerated
{
    using System;

    /// <summary>
    /// Marks classes so that they are prevented from being stripped or obfuscated when shrinking and/or obfuscating an application.
    /// </summary>
    /// <remarks>
    /// Similar to the `Xamarin.Forms.Internals.Preserve` attribute but specific to Refit.
    ///
    /// For more information, see https://www.mono-project.com/docs/tools+libraries/tools/linker/preserve/
    /// </remarks>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    internal sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// The linker reads these flags by name. AllMembers keeps every member of the marked type,
        /// and Conditional keeps the target only when its containing type is kept.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
