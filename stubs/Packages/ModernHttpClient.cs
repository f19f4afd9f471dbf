// Replaces the NuGet package "modernhttpclient" (namespace ModernHttpClient), which NuGet does not serve here.
// NativeMessageHandler hands every request on to .NET's own HttpClientHandler: real HTTP, nothing else.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
