// STAND-IN for the SelriZo vendor's web API (SelriZoPaths.ApiBaseUrl: licence validation, trial, support-bundle
// upload, update manifest) and for the public economic-calendar feed NewsService reads; neither can be reached here.
// It listens on 127.0.0.1 only. The licence endpoints always refuse: this stand-in never grants a licence or a trial.
// GET downloads/version.json and GET ff_calendar_thisweek.json serve the files of that name from the folder it is
// given; support bundles posted to api/submit-bug are stored in that folder's "bundles" subfolder.
using System.Net;
using System.Text;
using System.Text.Json;

namespace SelriZo.Stubs.VendorApi;

public sealed class VendorApiServer : IDisposable
{
    public const string CalendarPath = "ff_calendar_thisweek.json";
    public const string VersionPath = "downloads/version.json";

    private readonly HttpListener _listener = new();
    private int _lastTicket;

    public VendorApiServer(int port, string folder)
    {
        Folder = Path.GetFullPath(folder);
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    public string BaseUrl { get; }
    public string Folder { get; }
    public string BundleDirectory => Path.Combine(Folder, "bundles");

    public void Dispose() => _listener.Close();

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Handle(context));
        }
    }

    private void Handle(HttpListenerContext context)
    {
        var route = (context.Request.HttpMethod, context.Request.Url!.AbsolutePath.Trim('/'));
        (int status, string body) answer;
        try
        {
            answer = route switch
            {
                ("POST", "api/validate-license") => (200, Json(new { valid = false, reason = "License key was refused by the licence server." })),
                ("POST", "api/start-trial") => (403, Json(new { success = false, error = "Trials cannot be started on this server." })),
                ("POST", "api/submit-bug") => SubmitBug(ReadBody(context.Request)),
                ("GET", VersionPath) or ("GET", CalendarPath) => ServeFile(route.Item2),
                _ => (404, Json(new { error = "Not found." }))
            };
        }
        catch (Exception ex)
        {
            answer = (500, Json(new { error = ex.Message }));
        }

        var bytes = Encoding.UTF8.GetBytes(answer.body);
        context.Response.StatusCode = answer.status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    private (int, string) ServeFile(string relativePath)
    {
        var path = Path.Combine(Folder, relativePath);
        return File.Exists(path) ? (200, File.ReadAllText(path)) : (404, Json(new { error = relativePath + " is not published." }));
    }

    private (int, string) SubmitBug(string body)
    {
        JsonElement root;
        byte[] zip;
        try
        {
            root = JsonDocument.Parse(body).RootElement;
            zip = Convert.FromBase64String(root.GetProperty("zipBase64").GetString() ?? string.Empty);
        }
        catch (Exception ex) when (ex is JsonException or FormatException or KeyNotFoundException or InvalidOperationException)
        {
            return (400, Json(new { error = "Expected JSON with a base64 zipBase64: " + ex.Message }));
        }

        if (zip.Length == 0)
            return (400, Json(new { error = "The support bundle is empty." }));

        var ticketId = "SR-" + Interlocked.Increment(ref _lastTicket).ToString("D5");
        var fileName = Path.GetFileName(root.TryGetProperty("filename", out var name) ? name.GetString() ?? "bundle.zip" : "bundle.zip");
        Directory.CreateDirectory(BundleDirectory);
        File.WriteAllBytes(Path.Combine(BundleDirectory, ticketId + "-" + fileName), zip);

        // Everything but the ZIP itself, as the ticket's details.
        var details = root.EnumerateObject().Where(p => p.Name != "zipBase64").ToDictionary(p => p.Name, p => p.Value.ToString());
        File.WriteAllText(Path.Combine(BundleDirectory, ticketId + ".json"), Json(details));
        return (200, Json(new { ticketId }));
    }

    private static string ReadBody(HttpListenerRequest request)
    {
        using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
        return reader.ReadToEnd();
    }

    private static string Json(object value) => JsonSerializer.Serialize(value);
}
