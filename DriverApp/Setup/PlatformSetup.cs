/*
 * Builds the default HTTP handler chain for typed clients: a replaceable factory supplies the
 * primary handler, which decompresses gzip and deflate by default, with resilient and
 * expected-status handlers layered on top.
 */
using System;
using System.Net;
using System.Net.Http;
using DriverApp.Services.Http;
using Microsoft.Extensions.DependencyInjection;

namespace DriverApp.Setup
{
    public static class Platform
    {
	    public static Func<HttpMessageHandler> HandlerProvider { get; set; } = DefaultHandlerProvider;

	    private static HttpMessageHandler DefaultHandlerProvider()
	    {
		    return new HttpClientHandler
		    {
			    AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip
		    };
	    }
	    
	    /// <summary>
	    /// Assign HandlerProvider before calling this, because the builder is handed the delegate
	    /// held at that moment.
	    /// </summary>
	    public static IHttpClientBuilder AddDefaultMessageHandlers(this IHttpClientBuilder builder)
	    {
		    return builder
			    .ConfigurePrimaryHttpMessageHandler(HandlerProvider)
			    .AddHttpMessageHandler(() => new ResilientHttpHandler())
			    .AddHttpMessageHandler(_ => new ExpectedStatusCodeHandler());
	    }
    }
}
