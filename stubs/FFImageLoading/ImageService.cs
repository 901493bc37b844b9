// Stand-in for FFImageLoading's ImageService / IImageService: holds the configuration image loading runs with.
using System;
using System.Net.Http;
using FFImageLoading.Config;

namespace FFImageLoading
{
    public interface IImageService
    {
        Configuration Config { get; }

        void Initialize(Configuration configuration);
    }

    public class ImageService : IImageService
    {
        private Configuration _config;

        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config => _config ??= new Configuration { HttpClient = new HttpClient() };

        public void Initialize(Configuration configuration)
        {
            _config = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _config.HttpClient ??= new HttpClient();
        }
    }
}
