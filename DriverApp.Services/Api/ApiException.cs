using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DriverApp.Services.Api
{
	/// <summary>
	/// An exception thrown for an unsuccessful response.
	/// </summary>
	[Serializable]
	public class ApiException : Exception
	{
		/// <summary>
		/// Gets the contents of the HTTP response from the server.
		/// </summary>
		public string Content { get; }

		/// <summary>
		/// Gets the content headers the HTTP response from the server.
		/// </summary>
		public HttpContentHeaders ContentHeaders { get; }

		/// <summary>
		/// Gets whether the <see cref="Content"/> contains a valid value.
		/// </summary>
		public bool HasContent => !string.IsNullOrWhiteSpace(Content);

		/// <summary>
		/// Gets the HTTP response headers.
		/// </summary>
		public HttpResponseHeaders Headers { get; }

		public string ReasonPhrase { get; }

		public HttpMethod RequestMethod { get; }

		public Uri RequestUri { get; }

		/// <summary>
		/// Gets the HTTP status code for the response from the server.
		/// </summary>
		public System.Net.HttpStatusCode StatusCode { get; }

		/// <summary>
		/// Creates a new instance of <see cref="ApiException"/>.
		/// </summary>
		/// <param name="statusCode">HTTP status code.</param>
		/// <param name="contentString">HTTP response content.</param>
		public ApiException(
			HttpMethod requestMethod,
			Uri requestUri,
			System.Net.HttpStatusCode statusCode,
			string reasonPhrase,
			HttpResponseHeaders headers,
			HttpContentHeaders contentHeaders,
			string contentString)
			: base(string.Format("{0} \"{1}\" failed because response status code does not indicate success: {2} ({3}).", requestMethod, requestUri, (int)statusCode, reasonPhrase))
		{
			RequestMethod = requestMethod;
			// Exception.Data repeats the request and status details for consumers that read only
			// Data; the method is stored as its name string.
			Data["RequestMethod"] = requestMethod.Method;

			RequestUri = requestUri;
			Data["RequestUri"] = requestUri;

			StatusCode = statusCode;
			Data["StatusCode"] = statusCode;

			ReasonPhrase = reasonPhrase;
			Data["ReasonPhrase"] = reasonPhrase;

			// Headers and the response body are exposed only through properties, not through Data.
			Headers = headers;

			ContentHeaders = contentHeaders;

			Content = contentString;
		}

		/// <summary>
		/// Used when no response arrived; StatusCode then stays 0, and Headers, ContentHeaders and
		/// Content stay null.
		/// </summary>
		public ApiException(
			HttpMethod requestMethod,
			Uri requestUri,
			Exception inner) : base(string.Format("{0} \"{1}\" failed because server didn't return any response.", requestMethod, requestUri), inner)
		{
			RequestMethod = requestMethod;
			Data["RequestMethod"] = requestMethod.Method;

			RequestUri = requestUri;
			Data["RequestUri"] = requestUri;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ApiException"/>.
		/// </summary>
		public static async Task<ApiException> CreateAsync(HttpRequestMessage request, HttpResponseMessage response)
		{
			if (response.Content == null)
			{
				// Without response content there is no body to read, so Content stays null.
				return new ApiException(request.Method, request.RequestUri, response.StatusCode, response.ReasonPhrase, response.Headers, response.Content?.Headers, null);
			}

			string contentString = null;
			try
			{
				// Reading the body disposes the response content; SendAsync disposes the response
				// again later.
				using (var content = response.Content)
				{
					contentString = await content.ReadAsStringAsync().ConfigureAwait(false);
				}
			}
			catch
			{ }

			return new ApiException(request.Method, request.RequestUri, response.StatusCode, response.ReasonPhrase, response.Headers, response.Content?.Headers, contentString);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ApiException"/>.
		/// </summary>
		public static ApiException Create(HttpRequestMessage request, Exception inner)
		{
			return new ApiException(request.Method, request.RequestUri, inner);
		}
	}
}
