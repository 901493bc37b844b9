// Stand-in for the company's back end, started from the command line: --port 5080 [--token-lifetime 3600] [--refresh-lifetime 86400] [--data seed.json]
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Backend
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var port = 5080;
            var options = new BackendOptions();
            for (var i = 0; i < args.Length; i += 2)
            {
                var value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException($"Option {args[i]} needs a value.");
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--token-lifetime":
                        options.TokenLifetime = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--refresh-lifetime":
                        options.RefreshLifetime = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--data":
                        options.DataPath = Path.GetFullPath(value);
                        break;
                    default:
                        throw new ArgumentException($"Unknown option {args[i]}.");
                }
            }

            await using var server = await BackendServer.StartAsync(port, options);
            Console.WriteLine($"Back-end stand-in listening on {server.BaseUrl}");
            await server.WaitForShutdownAsync();
        }
    }
}
