using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Pipes;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.AddOns;
using SelriZo.Shared;
using Xunit;

namespace SelriZo.Tests.Nt8;

/// <summary>
/// Plays NinjaTrader's part for the add-on as the host example does: stand-in accounts and instruments, the add-on taken
/// through its states on the host thread, the Control Center's heartbeat and command files, and Quantower's pipe ends.
/// </summary>
internal sealed class Nt8Host : IDisposable
{
    /// <summary>
    /// Indented output with enums written as names; Command and WriteHeartbeat serialise with it.
    /// </summary>
    private static readonly JsonSerializerOptions AppJson = new() { WriteIndented = true, Converters = { new JsonStringEnumConverter() } };

    /// <summary>
    /// Writes a heartbeat every 500 ms on a thread-pool thread; StopHeartbeat pauses it and
    /// StartHeartbeat resumes it.
    /// </summary>
    private readonly Timer heartbeat;
    private readonly string heartbeatPath;
    private NamedPipeServerStream? quantowerPipe;
    private StreamWriter? reversePipe;
    /// <summary>
    /// The IsActive value each heartbeat carries; only StopHeartbeat changes it.
    /// </summary>
    private bool heartbeatActive = true;

    public Nt8Host(string? config, bool heartbeat = true)
    {
        // Account.All and the instrument registry are static, so every host resets them; each
        // account starts with 100000, the cash value the status test expects.
        Root = TestHome.Use();
        NinjaTrader.Cbi.Account.All.Clear();
        foreach (var name in new[] { "Sim101", "Sim102", "Sim103" })
            NinjaTrader.Cbi.Account.All.Add(new NinjaTrader.Cbi.Account(name, 100000));
        NinjaTrader.Cbi.Instrument.Register("ES 03-27", 50, 5000);
        NinjaTrader.Cbi.Instrument.Register("MES 03-27", 5, 5000);
        NinjaTrader.Cbi.Instrument.Register("CL 03-27", 1000, 70);
        // Single quotes become double quotes. {root} becomes the test root with forward slashes,
        // since a backslash would start a JSON escape.
        if (config != null)
            WriteFile(SelriZoPaths.Nt8ConfigPath, config.Replace('\'', '"').Replace("{root}", Root.Replace('\\', '/')));
        heartbeatPath = SelriZoPaths.HeartbeatPath;
        // A due time of 0 starts heartbeats at once; Infinite leaves the timer idle until
        // StartHeartbeat.
        this.heartbeat = new Timer(_ => WriteHeartbeat(), null, heartbeat ? 0 : Timeout.Infinite, 500);
        // This synchronous write means the heartbeat file exists before the constructor returns.
        if (heartbeat) WriteHeartbeat();
    }

    public string Root { get; }
    public QuantowerSelriZoNt8AccountCopier AddOn { get; } = new();
    public ConcurrentQueue<TradeMessage> QuantowerReceived { get; } = new();

    /// <summary>
    /// Today's daily file derived from the add-on's log path; empty until the add-on writes to it.
    /// </summary>
    public string AuditLog => ReadOrEmpty(SelriZoPaths.DailyLogPath(SelriZoPaths.Nt8LogPath));

    public void Start()
    {
        // Each state is entered in its own dispatcher call, in NinjaTrader's order, so one
        // transition completes before the next starts.
        OnHost(() => AddOn.SetState(State.SetDefaults));
        OnHost(() => AddOn.SetState(State.Configure));
        OnHost(() => AddOn.SetState(State.Active));
    }

    public void Stop()
    {
        OnHost(() => AddOn.SetState(State.Terminated));
        Thread.Sleep(300); // lets timer work already under way and the log writer finish
    }

    public void Dispose()
    {
        // The timer is disposed first, so no heartbeat is written during teardown; Stop runs only
        // if the test has not already terminated the add-on.
        heartbeat.Dispose();
        if (AddOn.State != State.Terminated) Stop();
        reversePipe?.Dispose();
        quantowerPipe?.Dispose();
    }

    /// <summary>
    /// Dispatcher.Invoke blocks until the action has run on the host thread and passes its
    /// exceptions back to the caller.
    /// </summary>
    public static void OnHost(Action action) => System.Windows.Application.Current.Dispatcher.Invoke(action);

    public static Account Account(string name) => NinjaTrader.Cbi.Account.All.Single(a => a.Name == name);

    public static Instrument Instrument(string name) => NinjaTrader.Cbi.Instrument.GetInstrument(name, false);

    public static Order Place(string account, NinjaTrader.Cbi.OrderAction action, int quantity, string instrument, OrderType type = OrderType.Market, double price = 0)
    {
        // Assigned inside the lambda; Invoke returns only after the lambda has run, so the order
        // is set by the return.
        Order order = null!;
        OnHost(() =>
        {
            // The price serves as the limit only for Limit orders and as the stop only for
            // StopMarket orders; market orders carry neither.
            order = Account(account).CreateOrder(Instrument(instrument), action, type, TimeInForce.Day, quantity,
                type == OrderType.Limit ? price : 0, type == OrderType.StopMarket ? price : 0, string.Empty, "Entry", null);
            Account(account).Submit(new[] { order });
        });
        return order;
    }

    public static void Change(Order order, int quantity, double limitPrice) => OnHost(() =>
    {
        // The new quantity and price are staged on the order and take effect through
        // Account.Change.
        order.QuantityChanged = quantity;
        order.LimitPriceChanged = limitPrice;
        order.Account.Change(new[] { order });
    });

    public static void Cancel(Order order) => OnHost(() => order.Account.Cancel(new[] { order }));

    /// <summary>Signed position of an account in an instrument.</summary>
    public static int Position(string account, string instrument)
    {
        var position = Account(account).Positions.FirstOrDefault(p => p.Instrument.FullName == instrument);
        // Shorts come back negative; an account with no position in the instrument reads as 0.
        return position == null ? 0 : position.MarketPosition == MarketPosition.Long ? position.Quantity : -position.Quantity;
    }

    public static Order[] Working(string account) =>
        Account(account).Orders.Where(o => o.OrderState != OrderState.Filled && o.OrderState != OrderState.Cancelled).ToArray();

    /// <summary>An account's working orders as "INSTRUMENT xQTY @LIMIT".</summary>
    public static string[] Describe(string account) =>
        Working(account).OrderBy(o => o.Instrument.FullName).Select(o => o.Instrument.FullName + " x" + o.Quantity + " @" + o.LimitPrice).ToArray();

    /// <summary>Calls one of the add-on's own private methods on the host thread.</summary>
    public object? Call(string method, params object?[] args)
    {
        // A method matches on name, parameter count and each argument fitting its parameter's
        // type, with null fitting any; Single throws if none or several match.
        var target = typeof(QuantowerSelriZoNt8AccountCopier)
            .GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)
            .Single(m => m.Name == method && m.GetParameters().Length == args.Length &&
                m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(fits => fits));
        object? result = null;
        // Runs on the host thread; an exception from the method arrives wrapped in
        // TargetInvocationException.
        OnHost(() => result = target.Invoke(AddOn, args));
        return result;
    }

    /// <summary>The leader order's submit copied behind the licence gate, as the add-on does once the gate passes.</summary>
    public void CopySubmit(Order leaderOrder) =>
        Call("CopySubmit", leaderOrder, Call("BuildLeaderOrderSnapshot", leaderOrder, leaderOrder.LimitPrice, leaderOrder.StopPrice, leaderOrder.Quantity, leaderOrder.OrderState));

    /// <summary>A Quantower leader's submit sent on the reverse pipe and, once the licence gate has blocked it, copied to a
    /// follower leg by leg as the add-on does once the gate passes.</summary>
    public void CopyExternalSubmit(TradeMessage submit, string accountId)
    {
        SendAsQuantower(submit);
        // Waiting for the add-on's own block of the external submit ensures it has read and
        // handled the message before the test copies the legs itself.
        Until(() => AuditLog.Contains("LICENSE_BLOCK context=external_leader_submit instrument=" + submit.Instrument), "the licence gate");
        var follower = Follower(accountId);
        // BuildScaledLegs returns the add-on's own leg type, so the legs are walked untyped and
        // each is passed back unchanged.
        foreach (var leg in (System.Collections.IEnumerable)Call("BuildScaledLegs", submit, follower)!)
            Call("SubmitExternalLeg", submit, follower, Account(accountId), leg);
    }

    /// <summary>The add-on's follower config for an account.</summary>
    private object Follower(string accountId)
    {
        // Reads the private config field, so the result is the follower as the add-on loaded it,
        // not as the file says.
        var config = typeof(QuantowerSelriZoNt8AccountCopier).GetField("config", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(AddOn)!;
        var followers = (System.Collections.IEnumerable)config.GetType().GetProperty("Followers")!.GetValue(config)!;
        // Single throws when the account is not a configured follower or appears twice.
        return followers.Cast<object>().Single(f => (string)f.GetType().GetProperty("AccountID")!.GetValue(f)! == accountId);
    }

    public void StopHeartbeat(bool writeInactive)
    {
        // Set before the final write, so with writeInactive the last file says inactive; without
        // it, the file keeps its last content and simply stops being refreshed.
        heartbeatActive = !writeInactive;
        heartbeat.Change(Timeout.Infinite, Timeout.Infinite);
        if (writeInactive) WriteHeartbeat();
    }

    /// <summary>
    /// heartbeatActive is left as it is, so restarting after StopHeartbeat(true) keeps writing
    /// IsActive false.
    /// </summary>
    public void StartHeartbeat() => heartbeat.Change(0, 500);

    /// <summary>The Control Center's HeartbeatService: {IsActive, TimestampUtcTicks} every half second.</summary>
    private void WriteHeartbeat() =>
        WriteFile(heartbeatPath, JsonSerializer.Serialize(new ControlCenterHeartbeat { IsActive = heartbeatActive, TimestampUtcTicks = DateTime.UtcNow.Ticks }, AppJson));

    /// <summary>A command file as the Control Center's CommandService writes it.</summary>
    public void Command(string file, ControlCommandAction action, string accountId, string reason = "", long? createdUtcTicks = null)
    {
        var command = new ControlCommand
        {
            CommandId = file,
            CreatedUtcTicks = createdUtcTicks ?? DateTime.UtcNow.Ticks,
            Platform = ControlPlatform.NT8,
            Action = action,
            AccountID = accountId,
            Reason = reason
        };
        // The command id doubles as the file name; CreatedUtcTicks defaults to now, and passing an
        // older value lets a test make a command expire.
        WriteFile(Path.Combine(SelriZoPaths.Nt8CommandDirectory, file + ".json"), JsonSerializer.Serialize(command, AppJson));
    }

    /// <summary>
    /// Null while the acknowledgement file is missing or has no entry for the id.
    /// </summary>
    public string? AckStatus(string commandId) =>
        Json(SelriZoPaths.Nt8CommandAckPath)?.RootElement.GetProperty("Acknowledgements").EnumerateArray()
            .Where(a => a.GetProperty("CommandId").GetString() == commandId)
            .Select(a => a.GetProperty("Status").GetString()).FirstOrDefault();

    public JsonElement[] Alerts() =>
        Json(SelriZoPaths.Nt8AlertsPath)?.RootElement.GetProperty("Alerts").EnumerateArray().ToArray() ?? Array.Empty<JsonElement>();

    public static JsonDocument? Json(string path)
    {
        string text = ReadOrEmpty(path);
        // A missing or empty file gives null; a half-written one throws JsonException, which Until
        // absorbs.
        return text.Length == 0 ? null : JsonDocument.Parse(text);
    }

    /// <summary>Quantower's end of QuantowerSelriZoPipe: collects the add-on's lines.</summary>
    public void ListenAsQuantower()
    {
        // One instance only, under the pipe name the add-on connects to.
        quantowerPipe = new NamedPipeServerStream("QuantowerSelriZoPipe", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        // Captured so the reader task keeps this stream even if the field is later replaced.
        var pipe = quantowerPipe;
        Task.Run(async () =>
        {
            await pipe.WaitForConnectionAsync();
            using var reader = new StreamReader(pipe, new UTF8Encoding(false));
            string? line;
            // Reads until the add-on closes its end; each line is one serialised TradeMessage.
            while ((line = await reader.ReadLineAsync()) != null)
                QuantowerReceived.Enqueue(TradeMessageJson.Deserialize(line));
        });
    }

    /// <summary>Quantower's end of QuantowerSelriZoReversePipe: sends one message line.</summary>
    public void SendAsQuantower(TradeMessage message)
    {
        if (reversePipe == null)
        {
            var client = new NamedPipeClientStream(".", "QuantowerSelriZoReversePipe", PipeDirection.Out);
            // Connects on first use and throws if the add-on's end is not there within 5 s; the
            // writer is reused for later messages.
            client.Connect(5000);
            // AutoFlush sends each line down the pipe at once rather than when the buffer fills.
            reversePipe = new StreamWriter(client, new UTF8Encoding(false)) { AutoFlush = true };
        }

        // Every send overwrites the caller's timestamp with the current time.
        message.TimestampTicks = DateTime.UtcNow.Ticks;
        reversePipe.WriteLine(TradeMessageJson.Serialize(message));
    }

    public void Until(Func<bool> done, string what, int timeoutMs = 10000)
    {
        var watch = Stopwatch.StartNew();
        while (true)
        {
            try
            {
                // Treats IO, JSON and missing-key errors as a file caught mid-write and polls
                // again; any other exception fails the test at once.
                if (done()) return;
            }
            catch (Exception ex) when (ex is IOException or JsonException or KeyNotFoundException)
            {
            }

            // Checked after the condition, so a condition met at the deadline still passes; the
            // failure message carries the whole audit log.
            if (watch.ElapsedMilliseconds > timeoutMs)
                Assert.Fail("Timed out waiting for " + what + ". Audit log:\n" + AuditLog);
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// A missing file reads as empty, which Json and the audit checks treat as nothing written yet.
    /// </summary>
    public static string ReadOrEmpty(string path) => File.Exists(path) ? SharedFileReader.ReadAllText(path) : string.Empty;

    private static void WriteFile(string path, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // The unique temporary name keeps concurrent writers apart, such as the heartbeat timer
        // and the test thread; the move then replaces the target in one rename, so readers never
        // see a partly written file.
        string temporary = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
        File.WriteAllText(temporary, text);
        File.Move(temporary, path, true);
    }
}
