// STAND-IN for the SelriZo vendor's web API and the economic-calendar feed (see VendorApiServer.cs).
// Usage: dotnet run --project stubs/VendorApi -- <port> <folder>
using SelriZo.Stubs.VendorApi;

if (args.Length < 2 || !int.TryParse(args[0], out var port))
{
    Console.Error.WriteLine("Usage: VendorApi <port> <folder>   (serves downloads/version.json and " + VendorApiServer.CalendarPath + " from <folder>)");
    return 2;
}

using var server = new VendorApiServer(port, args[1]);
Console.WriteLine($"Vendor API stand-in on {server.BaseUrl}, files from {server.Folder}; Ctrl+C stops it.");

var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
stop.Wait();
return 0;
