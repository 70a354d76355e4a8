using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using SelriZo.App.Models;
using SelriZo.Shared;

namespace SelriZo.App.Services;

/// <summary>What one platform's copier last reported in its status file.</summary>
public sealed class PlatformStatus
{
    public bool IsRunning { get; init; }

    /// <summary>The status file has not been rewritten for a while: its copier stopped or hangs.</summary>
    public bool IsStale { get; init; }

    public List<AccountRow> Accounts { get; init; } = new();
    public List<PositionRow> Positions { get; init; } = new();
    public List<OrderRow> Orders { get; init; } = new();
}

/// <summary>
/// Reads the status, alert and command-acknowledgement files that the NT8 add-on and the Quantower plug-in rewrite
/// every second, turns them into dashboard rows and raises OnStatusUpdated (on a timer thread).
/// </summary>
public sealed class StatusService
{
    private static readonly long StaleAfterTicks = TimeSpan.FromSeconds(5).Ticks;

    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        Converters = { new JsonStringEnumConverter() }
    };

    private readonly Timer _timer;
    private int _refreshing;

    public event Action? OnStatusUpdated;

    public PlatformStatus Nt8Status { get; private set; } = new();
    public PlatformStatus QuantowerStatus { get; private set; } = new();
    public IReadOnlyList<AlertRow> Alerts { get; private set; } = Array.Empty<AlertRow>();
    public IReadOnlyList<CommandAckRow> CommandAcks { get; private set; } = Array.Empty<CommandAckRow>();

    public StatusService()
    {
        _timer = new Timer(_ => Refresh(), null, 0, 1000);
    }

    private void Refresh()
    {
        if (Interlocked.Exchange(ref _refreshing, 1) == 1) return;
        try
        {
            var nowTicks = DateTime.UtcNow.Ticks;
            Nt8Status = ReadPlatform(SelriZoPaths.Nt8StatusPath, "NT8", nowTicks, Nt8Status);
            QuantowerStatus = ReadPlatform(SelriZoPaths.QuantowerStatusPath, "Quantower", nowTicks, QuantowerStatus);

            Alerts = ReadAlerts(SelriZoPaths.Nt8AlertsPath, "NT8")
                .Concat(ReadAlerts(SelriZoPaths.QuantowerAlertsPath, "Quantower"))
                .OrderByDescending(alert => alert.TimestampUtcTicks)
                .Select(ToAlertRow)
                .ToList();

            // Each command is acknowledged more than once (Accepted, then Completed or Failed): keep its latest state.
            CommandAcks = ReadAcks(SelriZoPaths.Nt8CommandAckPath)
                .Concat(ReadAcks(SelriZoPaths.QuantowerCommandAckPath))
                .GroupBy(ack => ack.CommandId, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.OrderByDescending(ack => ack.AcknowledgedUtcTicks).First())
                .OrderByDescending(ack => ack.AcknowledgedUtcTicks)
                .Select(ToCommandAckRow)
                .ToList();
        }
        catch (Exception ex)
        {
            AppLog.Write("StatusService refresh failed: " + ex.Message);
        }
        finally
        {
            Volatile.Write(ref _refreshing, 0);
        }

        OnStatusUpdated?.Invoke();
    }

    private static PlatformStatus ReadPlatform(string path, string platform, long nowTicks, PlatformStatus previous)
    {
        if (!File.Exists(path)) return new PlatformStatus();

        // The file is replaced atomically; a read that still fails keeps what was shown last.
        var snapshot = ReadSnapshot<RuntimeStatusSnapshot>(path);
        if (snapshot is null) return previous;

        var isStale = nowTicks - snapshot.TimestampUtcTicks > StaleAfterTicks;
        var accounts = snapshot.Accounts ?? new List<AccountRuntimeStatus>();
        return new PlatformStatus
        {
            IsRunning = snapshot.IsRunning && !isStale,
            IsStale = isStale,
            Accounts = accounts.Select(account => ToAccountRow(account, platform, snapshot)).ToList(),
            Positions = accounts.SelectMany(account => (account.Positions ?? new()).Select(position => new PositionRow
            {
                Platform = platform,
                AccountID = account.AccountID,
                Instrument = position.Instrument,
                Side = position.Side,
                Quantity = position.Quantity,
                AveragePrice = position.AveragePrice,
                UnrealizedPnl = position.UnrealizedPnl
            })).ToList(),
            Orders = accounts.SelectMany(account => (account.Orders ?? new()).Select(order => new OrderRow
            {
                Platform = platform,
                AccountID = account.AccountID,
                OrderID = order.OrderID,
                Instrument = order.Instrument,
                Side = order.Side,
                Quantity = order.Quantity,
                Type = order.OrderType,
                State = order.State,
                LimitPrice = order.LimitPrice,
                StopPrice = order.StopPrice
            })).ToList()
        };
    }

    private static AccountRow ToAccountRow(AccountRuntimeStatus account, string platform, RuntimeStatusSnapshot snapshot)
    {
        return new AccountRow
        {
            Platform = platform,
            AccountID = account.AccountID,
            DisplayName = string.IsNullOrWhiteSpace(account.DisplayName) ? account.AccountID : account.DisplayName,
            IsFollower = account.IsConfiguredFollower,
            IsLeader = string.Equals(snapshot.LeaderPlatform.ToString(), platform, StringComparison.OrdinalIgnoreCase)
                       && string.Equals(snapshot.LeaderAccount, account.AccountID, StringComparison.OrdinalIgnoreCase),
            CopyEnabled = account.IsCopyEnabled,
            Disabled = account.IsDisabled,
            Balance = account.Balance,
            CashValue = account.CashValue,
            NetLiquidation = account.NetLiquidation,
            DailyPnl = account.DailyPnl,
            ProfitTarget = account.DailyProfitTarget,
            MaxLoss = account.DailyMaxLoss,
            RiskStatus = account.RiskStatus,
            RiskReason = string.IsNullOrWhiteSpace(account.RiskReason) ? account.DisableReason : account.RiskReason,
            TrailingDrawdownLimit = account.TrailingDrawdownLimit,
            AccountBalanceFloor = account.AccountBalanceFloor,
            TrailingDrawdownFloor = account.TrailingDrawdownFloor,
            StopDrawdownBalance = account.StopDrawdownBalance,
            IntradayStopDrawdownBalance = account.IntradayStopDrawdownBalance,
            DistanceToRiskLimit = account.DistanceToRiskLimit,
            DailyLossResetTime = account.DailyLossResetTime,
            RiskWarningBuffer = account.RiskWarningBuffer,
            ContractLimit = account.ContractLimit,
            ContractWarningBuffer = account.ContractWarningBuffer,
            CurrentMiniContracts = account.CurrentMiniContracts,
            MaxOpenPositions = account.MaxOpenPositions,
            MaxOpenContracts = account.MaxOpenContracts,
            AutoDisableNearLimit = account.AutoDisableNearLimit,
            NearLimitAction = account.NearLimitAction,
            HardLimitAction = account.HardLimitAction,
            Positions = account.Positions?.Count(position => Math.Abs(position.Quantity) > 0.000001) ?? 0,
            Orders = account.Orders?.Count ?? 0
        };
    }

    private static IEnumerable<BridgeAlert> ReadAlerts(string path, string platform)
    {
        var alerts = ReadSnapshot<BridgeAlertSnapshot>(path)?.Alerts ?? new List<BridgeAlert>();
        foreach (var alert in alerts)
        {
            if (string.IsNullOrWhiteSpace(alert.Source)) alert.Source = platform;
        }
        return alerts;
    }

    private static IEnumerable<ControlCommandAck> ReadAcks(string path)
    {
        return ReadSnapshot<ControlCommandAckSnapshot>(path)?.Acknowledgements ?? new List<ControlCommandAck>();
    }

    private static T? ReadSnapshot<T>(string path) where T : class
    {
        if (!File.Exists(path)) return null;
        try
        {
            return JsonSerializer.Deserialize<T>(SharedFileReader.ReadAllText(path), JsonOptions);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static AlertRow ToAlertRow(BridgeAlert alert)
    {
        return new AlertRow
        {
            AlertId = alert.AlertId,
            Time = FormatLocalTime(alert.TimestampUtcTicks),
            Severity = alert.Severity.ToString(),
            Source = alert.Source,
            AccountID = alert.AccountID,
            Instrument = alert.Instrument,
            Code = alert.Code,
            Message = alert.Message
        };
    }

    private static CommandAckRow ToCommandAckRow(ControlCommandAck ack)
    {
        return new CommandAckRow
        {
            CommandId = ack.CommandId,
            Time = FormatLocalTime(ack.AcknowledgedUtcTicks),
            Platform = ack.Platform.ToString(),
            Action = ack.Action.ToString(),
            AccountID = ack.AccountID,
            Status = ack.Status.ToString(),
            Message = ack.Message
        };
    }

    private static string FormatLocalTime(long utcTicks)
    {
        return utcTicks <= 0
            ? string.Empty
            : new DateTime(utcTicks, DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
