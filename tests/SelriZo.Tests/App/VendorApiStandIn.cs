using System.Net;
using System.Net.Sockets;
using SelriZo.Stubs.VendorApi;

namespace SelriZo.Tests.App;

/// <summary>
/// One vendor API stand-in for the whole test run, on a free loopback port, with SELRIZO_API_BASE_URL and
/// SELRIZO_NEWS_URL pointing at it (LicenseService and SupportBundleService keep the address of their first use).
/// </summary>
internal static class VendorApiStandIn
{
    /// <summary>
    /// The variables are set only when Server is first read, so it must be read before
    /// LicenseService or SupportBundleService is first used.
    /// </summary>
    private static readonly Lazy<VendorApiServer> Instance = new(() =>
    {
        var folder = Path.Combine(Path.GetTempPath(), "selrizo-tests", "vendor-api-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var server = new VendorApiServer(FreeLoopbackPort(), folder);
        Environment.SetEnvironmentVariable("SELRIZO_API_BASE_URL", server.BaseUrl);
        Environment.SetEnvironmentVariable("SELRIZO_NEWS_URL", server.BaseUrl + VendorApiServer.CalendarPath);
        return server;
    });

    public static VendorApiServer Server => Instance.Value;

    private static int FreeLoopbackPort()
    {
        // Port 0 asks the OS for an unused port. Stopping the listener releases it so
        // VendorApiServer can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
