// Stand-in for Mono.Android's Xamarin.Android.Net.AndroidClientHandler: the platform HTTP handler, here the managed one.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
