/*
 * Base for typed HTTP API clients. Subclasses call the public or protected helpers, which turn a
 * body into request content through CreateContent and send every request through one of two
 * SendAsync cores. Both cores add the Accept and version headers and send with the HttpClient from
 * ApiClientOptions. Both turn non-success status codes and transport errors into ApiException, and
 * both record each call as a dependency operation in telemetry. The Task<TResponse> core also
 * buffers the response body and deserializes it with the same serializer settings used for
 * requests.
 */
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Newtonsoft.Json;
using DriverApp.Services.ErrorTracking;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reactive;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DriverApp.Services.Api
{
	public abstract class ApiClientBase
	{
		/// <summary>
		/// Sent as the X-AO-ApiVersion header on each request; it stays 0 unless a subclass sets
		/// it.
		/// </summary>
		public int ApiVersion { get; protected set; }
		protected HttpClient Client => _options.HttpClient;
		/// <summary>
		/// UTF-8 without a byte order mark, so serialized bodies don't begin with BOM bytes.
		/// </summary>
		private static readonly UTF8Encoding _utf8EncodingNoBom = new UTF8Encoding(false);
		private readonly ApiClientOptions _options;
		private readonly IDriverAppTelemetryClient _telemetryClient;
		private readonly JsonSerializer _serializer;

		protected ApiClientBase(ApiClientOptions options, IDriverAppTelemetryClient telemetryClient)
		{
			_options = options;
			_telemetryClient = telemetryClient;
			// Built once from the options' settings, so replacing options.JsonSettings after
			// construction does not affect this client.
			_serializer = JsonSerializer.CreateDefault(_options.JsonSettings);
		}

		/// <summary>
		/// Passes no body; the Task&lt;T&gt; return type selects the core that deserializes the
		/// response.
		/// </summary>
		protected Task<T> GetAsJsonAsync<T>(string url)
		{
			return SendAsync<T>(HttpMethod.Get, url, default(HttpContent));
		}

		/// <summary>
		/// Resolves to the SendAsync&lt;T&gt; overload that runs the body through CreateContent and
		/// then discards the response body.
		/// </summary>
		public Task PostAsJsonAsync<T>(string url, T bodyJsonParameter, CancellationToken ct = default)
		{
			return SendAsync<T>(HttpMethod.Post, url, bodyJsonParameter, ct);
		}

		public Task PostAsMultipartFormDataAsync(string url, MultipartFormDataContent bodyMultipartFormDataParameter, CancellationToken ct = default)
		{
			return SendAsync<MultipartFormDataContent>(HttpMethod.Post, url, bodyMultipartFormDataParameter, ct);
		}

		public Task PostAsync(string url)
		{
			return SendAsync(HttpMethod.Post, url, default(HttpContent));
		}

		public Task PutAsJsonAsync<T>(string url, T bodyJsonParameter)
		{
			return SendAsync<T>(HttpMethod.Put, url, bodyJsonParameter);
		}

		public Task<TResponse> PutAsJsonAsync<TRequest, TResponse>(string url, TRequest bodyJsonParameter)
		{
			return SendAsync<TResponse>(HttpMethod.Put, url, CreateContent(bodyJsonParameter));
		}

		protected Task<TResponse> PostAsync<TRequest, TResponse>(string url, TRequest content)
		{
			return SendAsync<TResponse>(HttpMethod.Post, url, CreateContent(content));
		}

		protected Task<TResponse> DeleteAsync<TRequest, TResponse>(string url, TRequest content)
		{
			return SendAsync<TResponse>(HttpMethod.Delete, url, CreateContent(content));
		}

		/// <summary>
		/// Returns null for a null body or for Rx Unit, so Unit can stand for an empty body.
		/// HttpContent is passed through unchanged, and any other value is serialized to a JSON
		/// stream.
		/// </summary>
		private HttpContent CreateContent<T>(T body)
		{
			if (body == null) return null;
			if (typeof(T) == typeof(Unit)) return null;

			// We allow to pass an actual content.
			if (body is HttpContent c) return c;

			// Otherwise, just try to format it as JSON
			var mem = new NonDisposingStreamWrapper(new MemoryStream());
			// leaveOpen keeps the memory stream usable after the writers are disposed, because
			// StreamContent reads from it later.
			using (var sw = new StreamWriter(mem, _utf8EncodingNoBom, 1024, leaveOpen: true))
			using (var tw = new JsonTextWriter(sw))
			{
				_serializer.Serialize(tw, body);
				// Pushes the JSON text out of the JsonTextWriter and StreamWriter buffers into the
				// stream before it is rewound.
				tw.Flush();

				// Rewinds the stream so StreamContent sends the body from its first byte rather
				// than from the end.
				mem.Position = 0;
			}
			var content = new StreamContent(mem);
			content.Headers.Add("Content-Type", "application/json");

			return content;
		}

		/// <summary>
		/// Serializes any body with CreateContent and uses the core that ignores the response body.
		/// </summary>
		protected Task SendAsync<T>(HttpMethod method, string url, T content, CancellationToken ct = default)
		{
			return SendAsync(method, url, CreateContent(content), ct);
		}

		protected async Task SendAsync(HttpMethod method, string url, HttpContent content, CancellationToken ct = default)
		{
			// The operation name is the concrete client type, the HTTP method and the URL. The
			// finally block fills in the operation's details and stops it.
			using (var telemetryOperation = _telemetryClient.StartOperation<DependencyTelemetry>($"{GetType().Name} {method.Method} {url}"))
			using (var request = new HttpRequestMessage(method, url))
			{
				string serializedContent = default;

				// JSON content is read into a string, which is kept for exception telemetry, and
				// resent as StringContent with the same media type. Any other content is sent as
				// given.
				if (content != null && content.Headers.ContentType.MediaType == "application/json")
				{
					serializedContent = await content.ReadAsStringAsync().ConfigureAwait(false);

					request.Content = new StringContent(serializedContent, _utf8EncodingNoBom, content.Headers.ContentType.MediaType);
				}
				else
				{
					request.Content = content;
				}

				AddRequestHeaders(request);

				HttpResponseMessage response = null;
				try
				{
					// ResponseHeadersRead returns once the headers arrive, without buffering the
					// body; this overload never reads the body on success.
					response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						// CreateAsync reads the error body into the exception, and throwing it
						// here routes it to the catch below.
						throw await ApiException.CreateAsync(request, response).ConfigureAwait(false);
					}
				}
				catch (ApiException e)
				{
					_telemetryClient.TrackException(e, new Dictionary<string, string>
					{
						["requestHeaders"] = e.Headers.ToString(),
						["requestContent"] = serializedContent,
						["responseHeaders"] = e.ContentHeaders?.ToString(),
						["responseContent"] = e.Content,
					});

					// A bare throw keeps the original stack trace.
					throw;
				}
				catch (Exception exc) when (!(exc is ApiException))
				{
					// Will wrap timeouts as well
					_telemetryClient.TrackException(exc);
					// Any other failure, including timeouts and cancellation, reaches callers as
					// an ApiException with the original exception as its inner exception.
					throw ApiException.Create(request, exc);
				}
				finally
				{
					telemetryOperation.Telemetry.Type = "HTTP";
					telemetryOperation.Telemetry.Data = request.RequestUri.ToString();
					telemetryOperation.Telemetry.Target = request.RequestUri.Host;

					// Without a response, Success is false and the result code stays null.
					// Otherwise the status is recorded as a number, e.g. NotFound becomes "404".
					if (response?.Content != null)
					{
						telemetryOperation.Telemetry.ResultCode = response.StatusCode.ToString("D");
						telemetryOperation.Telemetry.Success = response.IsSuccessStatusCode;
					}
					else
					{
						telemetryOperation.Telemetry.Success = false;
						telemetryOperation.Telemetry.ResultCode = response?.StatusCode.ToString("D");
					}

					// Disposed only after telemetry has read the status code.
					response?.Dispose();

					_telemetryClient.StopOperation(telemetryOperation);
				}
			}
		}

		protected Task<TResponse> PostAsJsonAsync<TRequest, TResponse>(string url, TRequest body)
		{
			return SendAsync<TResponse>(HttpMethod.Post, url, CreateContent(body));
		}

		/// <summary>
		/// Follows the same flow as the untyped core, but leaves the request without content when
		/// none is given and deserializes a successful body.
		/// </summary>
		private async Task<TResponse> SendAsync<TResponse>(HttpMethod method, string url, HttpContent content = default, CancellationToken ct = default)
		{
			using (var telemetryOperation = _telemetryClient.StartOperation<DependencyTelemetry>($"{GetType().Name} {method.Method} {url}"))
			using (var request = new HttpRequestMessage(method, url))
			{
				string serializedContent = default;

				if (content != null && content.Headers.ContentType.MediaType == "application/json")
				{
					serializedContent = await content.ReadAsStringAsync().ConfigureAwait(false);

					request.Content = new StringContent(serializedContent, _utf8EncodingNoBom, content.Headers.ContentType.MediaType);
				}
				else if (content != null)
				{
					request.Content = content;
				}

				AddRequestHeaders(request);

				HttpResponseMessage response = null;
				try
				{
					response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
					if (response.IsSuccessStatusCode)
					{
						// Needed because ResponseHeadersRead left the body unread.
						await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);

						using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
						{
							// The result is computed before finally disposes the response. A JSON
							// parse error here falls into the general catch and is wrapped as an
							// ApiException.
							return DeserializeJson<TResponse>(stream);
						}
					}
					else
					{
						throw await ApiException.CreateAsync(request, response).ConfigureAwait(false);
					}
				}
				catch (ApiException e)
				{
					_telemetryClient.TrackException(e, new Dictionary<string, string>
					{
						["requestHeaders"] = e.Headers.ToString(),
						["requestContent"] = serializedContent,
						["responseHeaders"] = e.ContentHeaders?.ToString(),
						["responseContent"] = e.Content,
					});

					throw;
				}
				catch (Exception exc) when (!(exc is ApiException))
				{
					_telemetryClient.TrackException(exc);
					throw ApiException.Create(request, exc);
				}
				finally
				{
					telemetryOperation.Telemetry.Type = "HTTP";
					telemetryOperation.Telemetry.Data = request.RequestUri.ToString();
					telemetryOperation.Telemetry.Target = request.RequestUri.Host;

					if (response?.Content != null)
					{
						telemetryOperation.Telemetry.ResultCode = response.StatusCode.ToString("D");
						telemetryOperation.Telemetry.Success = response.IsSuccessStatusCode;
					}
					else
					{
						telemetryOperation.Telemetry.Success = false;
						telemetryOperation.Telemetry.ResultCode = response?.StatusCode.ToString("D");
					}

					response?.Dispose();

					_telemetryClient.StopOperation(telemetryOperation);
				}
			}
		}

		/// <summary>
		/// Called after the content is set and before sending, so each request carries Accept:
		/// application/json and the current ApiVersion.
		/// </summary>
		private void AddRequestHeaders(HttpRequestMessage request)
		{
			request.Headers.Add("Accept", "application/json");
			request.Headers.Add("X-AO-ApiVersion", ApiVersion.ToString());
		}

		private T DeserializeJson<T>(Stream stream)
		{
			// detectEncodingFromByteOrderMarks lets a BOM in the response override UTF-8, and
			// leaveOpen leaves disposal of the stream to the caller's using.
			using (var sr = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen: true))
			using (var jr = new JsonTextReader(sr))
			{
				return _serializer.Deserialize<T>(jr);
			}
		}
	}
}
