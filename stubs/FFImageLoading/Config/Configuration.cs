// Stand-in for FFImageLoading.Config's Configuration: the HTTP settings image downloads use.
using System.Net.Http;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }

        public int HttpHeadersTimeout { get; set; } = 15;

        public int HttpReadTimeout { get; set; } = 30;
    }
}
