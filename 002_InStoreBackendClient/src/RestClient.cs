/*
 * Sends JSON requests to one base address and wraps every answer in an InStoreApiResponse instead
 * of throwing on HTTP error statuses. Each public verb method goes through SendAndWrapAsync, which
 * has BuildAndSendRequest serialize any body and send it. It then passes the still-open response
 * to GetInStoreApiResponse, which reads the correlation id header. That method either deserializes
 * a success body into TResult or builds InStoreApiErrorData from the status and an optional
 * problem-details body. The base address is fixed at construction from the HttpClient's base
 * address plus an optional relative path.
 */
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Api;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;


namespace InStoreBackend.Client;

public sealed class RestClient
{
	/// <summary>
	/// Used for request bodies and success bodies only; error bodies are always parsed with
	/// JsonConstants.Options.
	/// </summary>
	private JsonSerializerOptions _jsonSerializerOptions;
	public const int ApiCallTimeoutInSeconds = 100;
	private readonly Uri _baseAddress;

	private readonly MediaTypeWithQualityHeaderValue _mediaTypeApplicationJson;

	public RestClient(HttpClient httpClient, JsonSerializerOptions jsonSerializerOptions)
	{
		_jsonSerializerOptions = jsonSerializerOptions;
		// Copied once, so later changes to HttpClient.BaseAddress do not reach this client. A null
		// base address makes the Uri combinations below throw.
		_baseAddress = httpClient.BaseAddress;
		_mediaTypeApplicationJson = new MediaTypeWithQualityHeaderValue("application/json");
		HttpClient = httpClient;
	}

	private HttpClient HttpClient { get; }

	public RestClient(HttpClient httpClient) : this(httpClient, JsonConstants.Options) { }

	public RestClient(HttpClient httpClient, string relativeUri) : this(httpClient)
	{
		_baseAddress = new Uri(_baseAddress, relativeUri);
	}

	public RestClient(HttpClient httpClient, string relativeUri,
		JsonSerializerOptions jsonSerializerOptions) : this(httpClient, jsonSerializerOptions)
	{
		_baseAddress = new Uri(_baseAddress, relativeUri);
	}

	public Task<InStoreApiResponse<TResult>> PostAsJsonAsync<TResult>(object content,
		CancellationToken cancellationToken = default) =>
		PostAsJsonAsync<TResult>(string.Empty, content, cancellationToken);

	public Task<InStoreApiResponse<TResult>> PostAsJsonAsync<TResult>(string requestUrl, object content,
		CancellationToken cancellationToken = default) =>
		SendAndWrapAsync<TResult>(HttpMethod.Post, requestUrl, content, cancellationToken);

	public Task<InStoreApiResponse<TResult>> PutAsJsonAsync<TResult>(string requestUrl, object content,
		CancellationToken cancellationToken = default) =>
		SendAndWrapAsync<TResult>(HttpMethod.Put, requestUrl, content, cancellationToken);

	public Task<InStoreApiResponse<TResult>> PatchAsJsonAsync<TResult>(string requestUrl, object content = null,
		CancellationToken cancellationToken = default) =>
		SendAndWrapAsync<TResult>(HttpMethod.Patch, requestUrl, content, cancellationToken);

	public Task<InStoreApiResponse<TResult>> GetAsJsonAsync<TResult>(string requestUrl,
		CancellationToken cancellationToken = default) =>
		SendAndWrapAsync<TResult>(HttpMethod.Get, requestUrl, null, cancellationToken);

	public Task<InStoreApiResponse<TResult>> DeleteAsJsonAsync<TResult>(string requestUrl, object content = null,
		CancellationToken cancellationToken = default) =>
		SendAndWrapAsync<TResult>(HttpMethod.Delete, requestUrl, content, cancellationToken);

	private async Task<InStoreApiResponse<TResult>> SendAndWrapAsync<TResult>(HttpMethod httpMethod,
		string requestUrl,
		object content = null, CancellationToken cancellationToken = default)
	{
		// The response is disposed only after its body has been read, so the read has to happen
		// inside this method.
		using var response = await BuildAndSendRequest(httpMethod, requestUrl, content, cancellationToken);
		return await GetInStoreApiResponse<TResult>(response, cancellationToken);
	}

	private async Task<HttpResponseMessage> BuildAndSendRequest(HttpMethod httpMethod, string requestUrl,
		object content = null, CancellationToken cancellationToken = default)
	{
		using var request = new HttpRequestMessage();
		request.Method = httpMethod;
		request.RequestUri = new Uri(_baseAddress, requestUrl);
		request.Headers.Accept.Add(_mediaTypeApplicationJson);
		if (content != null)
		{
			// The stream lives until the end of this block, so the send has to complete inside it;
			// sending after the block would hand over a disposed stream.
			await using var ms = new MemoryStream();
			await JsonSerializer.SerializeAsync(ms, content, _jsonSerializerOptions, cancellationToken);
			// Serializing leaves the position at the end; without rewinding, the request body
			// would be empty.
			ms.Seek(0, SeekOrigin.Begin);
			request.Content = new StreamContent(ms);
			request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
			return await SendHttpRequestMessage(request, cancellationToken);
		}

		return await SendHttpRequestMessage(request, cancellationToken);
	}

	//Default scenario, use a 100 second timeout. 
	//If args passed for cancellation token, do not apply the default timeout, as the user may want to wait for a response. (e.g. In bulk shelf download)
	private async Task<HttpResponseMessage> SendHttpRequestMessage(HttpRequestMessage request,
		CancellationToken cancellationToken = default)
	{
		// Any token other than the default one turns the 100-second limit off, even a token that
		// can never be cancelled.
		if (cancellationToken != CancellationToken.None)
		{
			return await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
		}

		// This source is disposed once the headers have arrived, so the limit does not cover
		// reading the body afterwards.
		using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(ApiCallTimeoutInSeconds));
		return await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token);
	}

	private async Task<InStoreApiResponse<TResult>> GetInStoreApiResponse<TResult>(HttpResponseMessage response,
		CancellationToken cancellationToken = default)
	{
		// When the header is missing, values stays null and the correlation id becomes an empty
		// string.
		response.Headers.TryGetValues(InStoreApiConstants.CorrelationIdHeaderName, out var values);
		var correlationId = values?.FirstOrDefault() ?? string.Empty;
		if (response.IsSuccessStatusCode)
		{
			// Unlike the failure path, an exception while deserializing a success body is not
			// caught and reaches the caller.
			return new InStoreApiResponse<TResult>(correlationId,
				await DeserializeFromContent<TResult>(response.Content, cancellationToken));
		}

		// Defaults to GenericError, so a failure with no usable problem body still reports a code.
		var errorData = new InStoreApiErrorData
		{
			Code = InStoreApiErrorCode.GenericError,
			HttpStatusCode = response.StatusCode,
			HttpErrorMessage = response.ReasonPhrase
		};
		try
		{
			var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
			if (content != null)
			{
				var error = JsonSerializer.Deserialize<HttpProblemDetails>(content, JsonConstants.Options);
				// The indexer throws if the extension key is absent. The catch below turns that,
				// and malformed JSON, into the GenericError code.
				var extension = error?.Extensions[InStoreApiConstants.InStoreErrorCodeExtension];
				// Only a numeric JSON value is mapped. A string or any other kind keeps the
				// GenericError code.
				if (extension is JsonElement { ValueKind: JsonValueKind.Number } element)
				{
					// An extension value of 3 becomes code 3 even if the enum defines no such
					// member. A value like 3.5 makes GetInt32 throw, and the catch keeps
					// GenericError.
					errorData.Code = (InStoreApiErrorCode)element.GetInt32();
				}
			}
		}
		catch
		{
			// ignored
		}

		// HTTP error statuses come back as data rather than as exceptions.
		return new InStoreApiResponse<TResult>(correlationId, errorData);
	}

	private async Task<TResult> DeserializeFromContent<TResult>(HttpContent content,
		CancellationToken cancellationToken = default)
	{
		await using var contentStream = await content.ReadAsStreamAsync();
		return await JsonSerializer.DeserializeAsync<TResult>(contentStream, _jsonSerializerOptions,
			cancellationToken);
	}
}
