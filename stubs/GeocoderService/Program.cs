// Stand-in for the map reverse-geocoding web service: starts GeocoderServer on 127.0.0.1.
// Usage: mono GeocoderService.exe [prefix] [connection string]   (defaults from GeocoderService.exe.config)
using System;
using System.Configuration;
using System.Threading;

namespace GeocoderService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Prefix"];
            var conn = args.Length > 1 ? args[1] : ConfigurationManager.ConnectionStrings["AgriAdmin"].ConnectionString;
            var server = new GeocoderServer(prefix, conn);
            server.Start();
            Console.WriteLine("geocoder stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
