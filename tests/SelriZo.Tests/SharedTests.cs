using System.Text.Json;
using System.Text.Json.Serialization;
using SelriZo.Shared;
using Xunit;

namespace SelriZo.Tests;

public class SharedTests
{
    [Fact]
    public void PipeTradeMessage_RoundTripsThroughOneLine()
    {
        var message = new TradeMessage
        {
            MessageID = "m1",
            Action = OrderAction.MODIFY,
            LeaderOrderID = "L-7",
            Instrument = "ES 03-27",
            Side = "SELL",
            Quantity = 3,
            OrderType = TargetOrderType.STOP,
            LimitPrice = 0,
            StopPrice = 5012.25,
            ParentLeaderOrderID = "oco \"a\"\\b",
            PositionSizeSync = -2,
            TimestampTicks = 638700000000000000
        };

        var line = TradeMessageJson.Serialize(message);
        var back = TradeMessageJson.Deserialize(line);

        Assert.DoesNotContain('\n', line);
        Assert.Equal(JsonSerializer.Serialize(message), JsonSerializer.Serialize(back));
    }

    [Fact]
    public void PipeTradeMessage_ReadsIndentedStringEnumsAndRejectsNonObjects()
    {
        var json = JsonSerializer.Serialize(
            new TradeMessage { Action = OrderAction.CANCEL, Instrument = "NQ 03-27", Quantity = 1.5, OrderType = TargetOrderType.LIMIT, LimitPrice = 21000.5 },
            new JsonSerializerOptions { WriteIndented = true, Converters = { new JsonStringEnumConverter() } });

        var back = TradeMessageJson.Deserialize(json);

        Assert.Equal(OrderAction.CANCEL, back.Action);
        Assert.Equal(TargetOrderType.LIMIT, back.OrderType);
        Assert.Equal("NQ 03-27", back.Instrument);
        Assert.Equal(1.5, back.Quantity);
        Assert.Equal(21000.5, back.LimitPrice);
        Assert.Throws<FormatException>(() => TradeMessageJson.Deserialize("not json"));
    }

    [Fact]
    public void ControlCommand_WrittenLikeCommandService_IsReadByTheAddOnReader()
    {
        var command = new ControlCommand
        {
            CommandId = Guid.NewGuid().ToString("N"),
            CreatedUtcTicks = DateTime.UtcNow.Ticks,
            Platform = ControlPlatform.NT8,
            Action = ControlCommandAction.IgnoreMismatch,
            AccountID = "Sim102",
            Reason = "MES 03-27"
        };
        var json = JsonSerializer.Serialize(command, new JsonSerializerOptions { WriteIndented = true, Converters = { new JsonStringEnumConverter() } });

        var read = ControlCenterSimpleJson.DeserializeCommand(json);

        Assert.Equal(JsonSerializer.Serialize(command), JsonSerializer.Serialize(read));
        Assert.False(ControlCommandSafety.IsExpired(read, DateTime.UtcNow.Ticks));
    }

    [Fact]
    public void License_WithoutFile_IsInactive()
    {
        TestHome.Use();

        var status = SelriZoLicense.Validate();

        Assert.False(status.IsValid);
        Assert.Equal(SelriZoLicenseState.INACTIVE, status.State);
        Assert.Contains(SelriZoPaths.LicensePath, status.Reason);
    }

    [Fact]
    public void License_ForgedFiles_AreRefused()
    {
        TestHome.Use();
        Directory.CreateDirectory(SelriZoPaths.LicenseDirectory);

        WriteLicense(SelriZoLicense.GetMachineHash(), "Zm9yZ2Vk");
        var badSignature = SelriZoLicense.Validate();
        WriteLicense("0000OTHERMACHINE", "Zm9yZ2Vk");
        var otherMachine = SelriZoLicense.Validate();

        Assert.False(badSignature.IsValid);
        Assert.Equal(SelriZoLicenseState.SIGNATURE_INVALID, badSignature.State);
        Assert.Equal("Pro", badSignature.Plan);
        Assert.False(otherMachine.IsValid);
        Assert.Equal(SelriZoLicenseState.MACHINE_MISMATCH, otherMachine.State);
    }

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

        Assert.Equal("NQ 03-27", SelriZoSymbolMaps.Resolve("Quantower", "", "NT8", "ENQ"));
        Assert.Equal("NQ 03-27", SelriZoSymbolMaps.Resolve("Quantower", "CQG", "NT8", "enq"));
        Assert.Equal("ENQ", SelriZoSymbolMaps.Resolve("Quantower", "Rithmic", "NT8", "ENQ"));
        Assert.Equal("EP", SelriZoSymbolMaps.Resolve("Quantower", "", "NT8", "EP"));
        Assert.Equal("MNQ", SelriZoSymbolMaps.Resolve("Quantower", "", "NT8", "MNQ"));
    }
}

public class ExecutionJournalTests
{
    [Fact]
    public void Journal_FlushWhileTheWriterRuns_WritesEveryExecution()
    {
        TestHome.Use();
        var month = new DateTime(2026, 11, 2, 15, 0, 0, DateTimeKind.Utc).Ticks;

        for (var i = 0; i < 2000; i++)
            ExecutionLogger.LogExecution(new TradeExecution { ExecutionId = "e" + i, AccountID = "Sim101", Side = "Buy", Quantity = 1, TimestampUtcTicks = month });
        ExecutionLogger.Flush();

        var lines = File.ReadAllLines(Path.Combine(SelriZoPaths.JournalDirectory, "executions-2026-11.jsonl"));
        Assert.Equal(2000, lines.Length);
        Assert.Equal(2000, lines.Select(l => TradeMessageJson.GetString(l, "ExecutionId")).Distinct().Count());
    }
}
