/*
 * Carries the details of a failed HTTP exchange as an exception. The constructor folds the method,
 * URI, status code and reason phrase into the message. The request and response bodies stay in
 * read-only properties for whoever catches it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace InStoreBackend.Client;

public class HttpOperationException : Exception
{
	/// <summary>
	/// The reason phrase reaches only the message text; no property keeps it.
	/// </summary>
	public HttpOperationException(HttpMethod method, Uri uri, string requestContent, HttpStatusCode statusCode,
		string reasonPhrase, string responseContent) :
		base($"Method: {method}, Uri: {uri}, StatusCode: {statusCode}, ReasonPhrase: {reasonPhrase}")
	{
		Method = method;
		Uri = uri;
		RequestContent = requestContent;
		StatusCode = statusCode;
		ResponseContent = responseContent;
	}

	public HttpMethod Method { get; }
	public Uri Uri { get; }
	public string RequestContent { get; }
	public HttpStatusCode StatusCode { get; }
	public string ResponseContent { get; }


	private static string GetMessage(string request, string response)
	{
		var sb = new StringBuilder();
		sb.AppendLine("Invalid http response.");
		sb.AppendLine("Request:");
		sb.AppendLine(request);
		sb.AppendLine("Response:");
		sb.AppendLine(response);
		return sb.ToString();
	}
}
