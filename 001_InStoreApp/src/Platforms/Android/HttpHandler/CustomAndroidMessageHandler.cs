using Xamarin.Android.Net;

namespace InStoreApp.Platforms.Android.HttpHandler;

// https://github.com/dotnet/maui/issues/5234
// https://social.msdn.microsoft.com/Forums/en-US/1bf7150d-f1dd-45f7-aa2b-309f028a777a/cannot-access-a-disposed-object-systemnethttpstreamcontent?forum=wpdevelop
// Fix for: Cannot access a disposed object
// Object name: 'System.Net.Http.StreamContent'.
// when download update from server
internal class CustomAndroidMessageHandler : AndroidMessageHandler
{
    protected override async Task WriteRequestContentToOutput(
        HttpRequestMessage request,
        Java.Net.HttpURLConnection httpConnection,
        CancellationToken cancellationToken)
    {
        // With no body, the connection's output stream is never touched.
        if (request.Content == null)
        {
            return;
        }

        // .ConfigureAwait(false) is important because if we don't use it CopyToAsync
        // will return exception when used inside WorkManager.

        var stream = await request.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        // The content is copied in 4096-byte chunks.
        await stream.CopyToAsync(httpConnection.OutputStream, 4096, cancellationToken).ConfigureAwait(false);

        // Seekable content is rewound so it can be read again from the start; non-seekable streams
        // are left at the end.
        if (stream.CanSeek)
            stream.Seek(0L, SeekOrigin.Begin);
    }
}
