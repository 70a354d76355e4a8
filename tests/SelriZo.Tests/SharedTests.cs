/*
 * Checks shared parts outside NinjaTrader: trade-message JSON reading, licence validation, symbol
 * mapping and the execution journal. Tests that touch files call TestHome.Use first, which points
 * SelriZoPaths at a new empty folder.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using SelriZo.Shared;
using Xunit;

namespace SelriZo.Tests;

public class SharedTests
{
    [Fact]
    public void PipeTradeMessage_ReadsIndentedStringEnumsAndRejectsNonObjects()
    {
        // Indented output with enum names as strings checks that the reader accepts more than
        // compact JSON and numeric enums.
        var json = JsonSerializer.Serialize(
            new TradeMessage { Action = OrderAction.CANCEL, Instrument = "NQ 03-27", Quantity = 1.5, OrderType = TargetOrderType.LIMIT, LimitPrice = 21000.5 },
            new JsonSerializerOptions { WriteIndented = true, Converters = { new JsonStringEnumConverter() } });

        var back = TradeMessageJson.Deserialize(json);

        Assert.Equal(OrderAction.CANCEL, back.Action);
        Assert.Equal(TargetOrderType.LIMIT, back.OrderType);
        Assert.Equal("NQ 03-27", back.Instrument);
        Assert.Equal(1.5, back.Quantity);
        Assert.Equal(21000.5, back.LimitPrice);
        // Text that is not a JSON object must fail with FormatException.
        Assert.Throws<FormatException>(() => TradeMessageJson.Deserialize("not json"));
    }

    [Fact]
    public void License_ForgedFiles_AreRefused()
    {
        TestHome.Use();
        Directory.CreateDirectory(SelriZoPaths.LicenseDirectory);

        // This machine's hash with a made-up signature must fail on the signature.
        WriteLicense(SelriZoLicense.GetMachineHash(), "Zm9yZ2Vk");
        var badSignature = SelriZoLicense.Validate();
        // The signature is just as bad here, yet the state is MACHINE_MISMATCH, so the machine
        // check is reported ahead of the signature check.
        WriteLicense("0000OTHERMACHINE", "Zm9yZ2Vk");
        var otherMachine = SelriZoLicense.Validate();

        Assert.False(badSignature.IsValid);
        Assert.Equal(SelriZoLicenseState.SIGNATURE_INVALID, badSignature.State);
        Assert.False(otherMachine.IsValid);
        Assert.Equal(SelriZoLicenseState.MACHINE_MISMATCH, otherMachine.State);
    }

    /// <summary>
    /// The plan and an expiry a year ahead look valid, so only the machine id and the signature
    /// decide the result.
    /// </summary>
    private static void WriteLicense(string machineId, string signature)
    {
        var license = new
        {
            customerName = "Forger",
            email = "forger@example.invalid",
            plan = "Pro",
            expiresAt = DateTime.UtcNow.AddYears(1).ToString("o"),
            machineId,
            signature
        };
        File.WriteAllText(SelriZoPaths.LicensePath, JsonSerializer.Serialize(license, new JsonSerializerOptions { WriteIndented = true }));
    }

    [Fact]
    public void SymbolMap_ResolvesMappedSymbolAndPassesOthersThrough()
    {
        TestHome.Use();
        Directory.CreateDirectory(SelriZoPaths.ConfigDirectory);
        var map = new
        {
            Mappings = new[]
            {
                new { FromPlatform = "Quantower", FromConnection = "CQG", From = "ENQ", ToPlatform = "NT8", To = "NQ 03-27" },
                new { FromPlatform = "NT8", FromConnection = "", From = "EP", ToPlatform = "Quantower", To = "ES" }
            }
        };
        File.WriteAllText(SelriZoPaths.SymbolMapPath, JsonSerializer.Serialize(map, new JsonSerializerOptions { WriteIndented = true }));

        // A lower-case symbol with no connection still finds the CQG entry, so matching ignores
        // case and an empty connection matches.
        Assert.Equal("NQ 03-27", SelriZoSymbolMaps.Resolve("Quantower", "", "NT8", "enq"));
        // The only EP entry maps NT8 to Quantower, so this lookup returns EP unchanged.
        Assert.Equal("EP", SelriZoSymbolMaps.Resolve("Quantower", "", "NT8", "EP"));
    }
}

public class ExecutionJournalTests
{
    [Fact]
    public void Journal_FlushWhileTheWriterRuns_WritesEveryExecution()
    {
        TestHome.Use();
        // All entries share one timestamp, so they land in one file named for its year and month.
        var month = new DateTime(2026, 11, 2, 15, 0, 0, DateTimeKind.Utc).Ticks;

        for (var i = 0; i < 2000; i++)
            ExecutionLogger.LogExecution(new TradeExecution { ExecutionId = "e" + i, AccountID = "Sim101", Side = "Buy", Quantity = 1, TimestampUtcTicks = month });
        // Flush must wait for every queued line, and 2000 lines with 2000 distinct ids show that
        // none was lost or written twice.
        ExecutionLogger.Flush();

        var lines = File.ReadAllLines(Path.Combine(SelriZoPaths.JournalDirectory, "executions-2026-11.jsonl"));
        Assert.Equal(2000, lines.Length);
        Assert.Equal(2000, lines.Select(l => TradeMessageJson.GetString(l, "ExecutionId")).Distinct().Count());
    }
}
