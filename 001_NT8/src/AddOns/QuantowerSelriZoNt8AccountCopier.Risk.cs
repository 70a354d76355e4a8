/*
 * Enforces per-follower risk limits and runs the copier's periodic control work. The leader-flat
 * checks wait until the leader has stayed flat for a grace period, then clean up followers once
 * per flat episode, using Interlocked flags that are shared with TrackExternalLeaderExposure. Each
 * follower's risk state takes a net-liquidation baseline and is rebased when the reset period
 * rolls over. UpdateRiskStatus then tests the limits in a fixed order and sends any breach through
 * LockOrWarn to DisableAndApplyRiskAction, which locks the state and cancels or flattens on the UI
 * dispatcher. ControlTick runs the heartbeat check, leader refresh, mismatch check, status
 * snapshot and command-file processing, in that order.
 */
#region Using declarations
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using SelriZo.Shared;
using NinjaTrader.Cbi;
using NinjaTrader.Custom.AddOns;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.NinjaScript;
using NinjaTrader.Gui.Settings;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

//This namespace holds AddOns in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.AddOns
{
	public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
	{
		/// <summary>
		/// Debounces a flat NT8 leader. The first flat observation only records a timestamp, and
		/// cleanup fires on a later call once the grace period has passed. For example, with a
		/// configured grace of 100 ms, Math.Max raises it to 250: flat at T arms, T+200 ms returns,
		/// and T+300 ms fires.
		/// </summary>
		private void LeaderFlatCleanupCheck()
		{
			try
			{
				if (Volatile.Read(ref isActive) == 0 || config == null || !config.CleanupFollowersWhenLeaderFlat)
					return;
				// Non-NT8 leaders go to the external check, so the suppression and
				// account-resolution steps below apply only to an NT8 leader.
				if (config.LeaderPlatform != BridgeLeaderPlatform.NT8)
				{
					ExternalLeaderFlatCleanupCheck();
					return;
				}
				if (IsLeaderCopySuppressed())
					return;
				Account leader = ResolveAccount(config.LeaderAccount);
				if (leader == null)
					return;

				// Any non-flat snapshot rearms the check: clearing both the sent flag and the
				// start time makes the next flat episode start a fresh grace window.
				if (!IsAccountFlatSnapshot(leader))
				{
					Interlocked.Exchange(ref leaderFlatCleanupSent, 0);
					Interlocked.Exchange(ref leaderFlatSinceTicks, 0);
					return;
				}

				long now = DateTime.UtcNow.Ticks;
				long since = Interlocked.Read(ref leaderFlatSinceTicks);
				if (since == 0)
				{
					// CompareExchange stores the start time only if it is still zero, so a racing
					// caller cannot push the start forward. The arming call itself never fires
					// cleanup.
					Interlocked.CompareExchange(ref leaderFlatSinceTicks, now, 0);
					return;
				}

				long elapsedMs = (now - since) / TimeSpan.TicksPerMillisecond;
				if (elapsedMs < Math.Max(250, config.LeaderFlatCleanupGraceMs))
					return;

				// Exchange returns the previous value, so only the caller that flips the flag from
				// 0 to 1 proceeds. The flag stays 1 until the leader is seen non-flat again.
				if (Interlocked.Exchange(ref leaderFlatCleanupSent, 1) == 1)
					return;

				Audit("LEADER_FLAT_CLEANUP leader=" + leader.Name + " elapsedMs=" + elapsedMs);
				FlattenFollowers("Leader flat cleanup.");
				// The bridge queue is cleared before the flatten message is enqueued, so the clear
				// cannot drop that message.
				ClearBridgeQueue();
				BridgeEnqueue(CreateFlattenBridgeMessage());
			}
			catch (Exception ex)
			{
				Audit("LEADER_FLAT_CLEANUP_ERROR " + ex.Message);
			}
		}

		/// <summary>
		/// Unlike the NT8 path, cleanup here also requires externalLeaderHadExposure, so a leader
		/// that has been flat ever since the last cleanup, or since start, never triggers a
		/// flatten. This path also cancels follower orders and discards deferred bracket legs, and
		/// it sends nothing to the bridge.
		/// </summary>
		private void ExternalLeaderFlatCleanupCheck()
		{
			try
			{
				if (config == null || config.LeaderPlatform != BridgeLeaderPlatform.Quantower)
					return;
				// A non-flat leader marks exposure and rearms, matching what
				// TrackExternalLeaderExposure does for a nonzero position update.
				if (!IsExternalLeaderFlat())
				{
					Interlocked.Exchange(ref externalLeaderHadExposure, 1);
					Interlocked.Exchange(ref externalLeaderFlatCleanupSent, 0);
					Interlocked.Exchange(ref externalLeaderFlatSinceTicks, 0);
					return;
				}
				// CompareExchange with equal value and comparand is used as an atomic read: no
				// recorded exposure means there is nothing to clean up.
				if (Interlocked.CompareExchange(ref externalLeaderHadExposure, 0, 0) == 0)
					return;

				long now = DateTime.UtcNow.Ticks;
				long since = Interlocked.Read(ref externalLeaderFlatSinceTicks);
				if (since == 0)
				{
					// The arm message is audited only by the caller whose CompareExchange actually
					// stored the start time.
					if (Interlocked.CompareExchange(ref externalLeaderFlatSinceTicks, now, 0) == 0)
						Audit("EXTERNAL_LEADER_FLAT_CLEANUP_ARM graceMs=" + Math.Max(250, config.LeaderFlatCleanupGraceMs).ToString(CultureInfo.InvariantCulture));
					return;
				}
				long elapsedMs = (now - since) / TimeSpan.TicksPerMillisecond;
				if (elapsedMs < Math.Max(250, config.LeaderFlatCleanupGraceMs))
					return;
				if (Interlocked.Exchange(ref externalLeaderFlatCleanupSent, 1) == 1)
					return;

				Audit("EXTERNAL_LEADER_FLAT_CLEANUP_START elapsedMs=" + elapsedMs.ToString(CultureInfo.InvariantCulture));
				// Deferred bracket legs are discarded under deferredLock first, then working
				// follower orders are cancelled, and only then are positions flattened.
				lock (deferredLock) { deferredBracketLegs.Clear(); }
				CancelFollowerOrders("External leader flat cleanup.");
				FlattenFollowers("External leader flat cleanup.");
				// Clearing the exposure flag means another cleanup needs fresh exposure to be seen
				// first, either here or in TrackExternalLeaderExposure.
				Interlocked.Exchange(ref externalLeaderHadExposure, 0);
				Audit("EXTERNAL_LEADER_FLAT_CLEANUP_DONE elapsedMs=" + elapsedMs.ToString(CultureInfo.InvariantCulture));
			}
			catch (Exception ex)
			{
				Audit("EXTERNAL_LEADER_FLAT_CLEANUP_ERROR " + ex.Message);
			}
		}

		/// <summary>
		/// Any position beyond the 1e-7 tolerance marks exposure and rearms the flat timer. A zero
		/// position changes nothing, so flat updates do not disturb a grace window that is already
		/// armed.
		/// </summary>
		private void TrackExternalLeaderExposure(double netPosition)
		{
			if (Math.Abs(netPosition) > 0.0000001)
			{
				Interlocked.Exchange(ref externalLeaderHadExposure, 1);
				Interlocked.Exchange(ref externalLeaderFlatCleanupSent, 0);
				Interlocked.Exchange(ref externalLeaderFlatSinceTicks, 0);
			}
		}

		/// <summary>
		/// The leader counts as flat only if both the aggregate net position and every
		/// per-instrument entry lie within 1e-7 of zero. The loop iterates a ToArray snapshot of
		/// the per-instrument map.
		/// </summary>
		private bool IsExternalLeaderFlat()
		{
			if (Math.Abs(leaderNetPosition) > 0.0000001)
				return false;
			foreach (var entry in externalLeaderNetPositionsByInstrument.ToArray())
			{
				if (Math.Abs(entry.Value) > 0.0000001)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a fresh baseline from current net liquidation, which also becomes the high
		/// watermark. The trailing floor is net liquidation minus the limit (50,000 with a 2,000
		/// limit gives 48,000), or 0 when no limit is set. Unlike a daily reset, the trade count is
		/// rebuilt from the journal.
		/// </summary>
		private AccountRiskState CreateRiskState(Account account, Nt8FollowerAccountConfig follower)
		{
			double currentNetLiq = GetAccountNetLiquidation(account);
			AccountRiskState state = new AccountRiskState();
			state.TradingDay = DateTime.Now.Date;
			state.RiskPeriodStart = GetRiskPeriodStart(DateTime.Now, follower.DailyLossResetTime);
			state.BaselineRealizedPnl = GetAccountValue(account, AccountItem.RealizedProfitLoss);
			state.BaselineNetLiquidation = currentNetLiq;
			state.HighWatermark = currentNetLiq;
			state.TrailingDrawdownFloor = follower.TrailingDrawdownLimit > 0 ? currentNetLiq - follower.TrailingDrawdownLimit : 0;
			state.Disabled = false;
			state.RiskStatus = "Safe";
			state.DailyTradesCount = GetDailyTradesCountFromJournal(follower.AccountID, state.RiskPeriodStart);
			Audit("RISK_BASELINE follower=" + follower.AccountID + " realized=" + state.BaselineRealizedPnl.ToString("0.00") + " netLiq=" + currentNetLiq.ToString("0.00") + " reset=" + follower.DailyLossResetTime + " dailyTrades=" + state.DailyTradesCount.ToString());
			return state;
		}

		/// <summary>
		/// Pulls one field from a single JSONL line by text search. The key match ignores case and
		/// expects no space after the colon. A quoted value runs to the next quote; an unquoted one
		/// runs to the next comma or brace and is trimmed. For {"AccountID":"Sim101","Qty":2},
		/// AccountID gives Sim101 and Qty gives 2. A missing or unterminated value gives an empty
		/// string.
		/// </summary>
		private static string ExtractJsonField(string line, string fieldName)
		{
			string searchStr = "\"" + fieldName + "\":";
			int idx = line.IndexOf(searchStr, StringComparison.OrdinalIgnoreCase);
			if (idx == -1) return string.Empty;
			int startIdx = idx + searchStr.Length;
			if (startIdx >= line.Length) return string.Empty;
			if (line[startIdx] == '\"')
			{
				startIdx++;
				int endIdx = line.IndexOf('\"', startIdx);
				if (endIdx == -1) return string.Empty;
				return line.Substring(startIdx, endIdx - startIdx);
			}
			else
			{
				int endIdx = line.IndexOfAny(new char[] { ',', '}' }, startIdx);
				if (endIdx == -1) return string.Empty;
				return line.Substring(startIdx, endIdx - startIdx).Trim();
			}
		}

		/// <summary>
		/// Counts distinct trades for the account since the period start. The key is entry tick
		/// plus instrument, so several execution lines that share one entry count once. Any
		/// exception is audited and yields 0.
		/// </summary>
		private int GetDailyTradesCountFromJournal(string accountId, DateTime periodStart)
		{
			try
			{
				long utcTicksStart = periodStart.ToUniversalTime().Ticks;

				List<DateTime> monthDates = new List<DateTime>();
				monthDates.Add(periodStart);
				// Only the month numbers are compared. A period starting 31 Jan with now on 1 Feb
				// reads both the January and February files.
				if (DateTime.Now.Month != periodStart.Month)
				{
					monthDates.Add(DateTime.Now);
				}

				HashSet<string> uniqueEntryKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (DateTime dt in monthDates)
				{
					string fileName = "executions-" + dt.ToString("yyyy-MM") + ".jsonl";
					string jsonlPath = Path.Combine(SelriZoPaths.JournalDirectory, fileName);
					if (File.Exists(jsonlPath))
					{
						string[] lines = SharedFileReader.ReadAllLines(jsonlPath);
						foreach (string line in lines)
						{
							if (string.IsNullOrWhiteSpace(line))
								continue;
							string journalAcc = ExtractJsonField(line, "AccountID");
							if (!string.Equals(journalAcc, accountId, StringComparison.OrdinalIgnoreCase))
								continue;
							string entryTimeStr = ExtractJsonField(line, "EntryTimestampUtcTicks");
							string instrName = ExtractJsonField(line, "Instrument");
							long entryTicks;
							// Lines with an unparsable entry timestamp, an entry before the period
							// start (compared in UTC ticks) or no instrument are skipped.
							if (long.TryParse(entryTimeStr, out entryTicks) && entryTicks >= utcTicksStart)
							{
								if (!string.IsNullOrEmpty(instrName))
								{
									string entryKey = entryTicks.ToString() + "_" + instrName;
									uniqueEntryKeys.Add(entryKey);
								}
							}
						}
					}
				}
				return uniqueEntryKeys.Count;
			}
			catch (Exception ex)
			{
				Audit("RISK_TRADE_COUNT_ERROR follower=" + accountId + " " + ex.Message);
				return 0;
			}
		}

		/// <summary>
		/// Double-checked reset: a cheap unlocked comparison, then a recheck under state.Sync, so
		/// only one thread rebases the state. The reset also clears the lock, the manual unlock and
		/// the news flag, and sets the trade count to 0.
		/// </summary>
		private void ResetRiskStateIfNeeded(Account account, Nt8FollowerAccountConfig follower, AccountRiskState state)
		{
			DateTime nextStart = GetRiskPeriodStart(DateTime.Now, follower.DailyLossResetTime);
			if (state.RiskPeriodStart == nextStart)
				return;
			lock (state.Sync)
			{
				if (state.RiskPeriodStart == nextStart)
					return;
				double currentNetLiq = GetAccountNetLiquidation(account);
				state.TradingDay = DateTime.Now.Date;
				state.RiskPeriodStart = nextStart;
				state.BaselineRealizedPnl = GetAccountValue(account, AccountItem.RealizedProfitLoss);
				state.BaselineNetLiquidation = currentNetLiq;
				state.HighWatermark = currentNetLiq;
				state.TrailingDrawdownFloor = follower.TrailingDrawdownLimit > 0 ? currentNetLiq - follower.TrailingDrawdownLimit : 0;
				state.Disabled = false;
				state.DisableReason = string.Empty;
				state.RiskStatus = "Safe";
				state.RiskReason = string.Empty;
				state.IsManuallyUnlocked = false;
				state.DailyTradesCount = 0;
				state.WasNewsDisabled = false;
				Audit("RISK_DAILY_RESET follower=" + follower.AccountID + " realized=" + state.BaselineRealizedPnl.ToString("0.00") + " netLiq=" + currentNetLiq.ToString("0.00") + " periodStart=" + nextStart.ToString("s"));
			}
		}

		private void DisableAndFlatten(Account account, Nt8FollowerAccountConfig follower, AccountRiskState state, string reason)
		{
			// Hard breaches routed here use the follower's HardLimitAction.
			DisableAndApplyRiskAction(account, follower, state, reason, follower.HardLimitAction);
		}

		/// <summary>
		/// The state is marked Locked under state.Sync. The method returns early when the state is
		/// already disabled, so the action runs once per lock, or when the account was manually
		/// unlocked. After the lock, WarnOnly and DisableOnly stop.
		/// </summary>
		private void DisableAndApplyRiskAction(Account account, Nt8FollowerAccountConfig follower, AccountRiskState state, string reason, string action)
		{
			lock (state.Sync)
			{
				if (state.Disabled)
					return;

				if (state.IsManuallyUnlocked)
				{
					Audit("SKIP_AUTO_RELOCK manually_unlocked_account=" + follower.AccountID + " reason=" + reason);
					return;
				}

				state.Disabled = true;
				state.DisableReason = reason;
				state.RiskStatus = "Locked";
				state.RiskReason = reason;
			}
			Audit("ACCOUNT_DISABLED follower=" + follower.AccountID + " reason=" + reason);
			if (string.Equals(action, "WarnOnly", StringComparison.OrdinalIgnoreCase) || string.Equals(action, "DisableOnly", StringComparison.OrdinalIgnoreCase))
				return;
			// Order work is queued asynchronously on the WPF dispatcher. Cancelling runs for
			// CancelOrders, FlattenAndDisable or a blank action. Flattening runs for every action
			// except CancelOrders, including names not listed here.
			System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
			{
				try
				{
					if (string.Equals(action, "CancelOrders", StringComparison.OrdinalIgnoreCase) || string.Equals(action, "FlattenAndDisable", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(action))
					{
						// Profit/daily-loss breaches must cancel ALL working orders on the
						// follower account (not just stops) so pending entries/targets cannot
						// fill the account back up.
						Order[] activeOrders = account.Orders.Where(o => IsWorkingState(o.OrderState)).ToArray();
						if (activeOrders.Length > 0)
						{
							account.Cancel(activeOrders);
						}
					}
				}
				catch (Exception exCancel)
				{
					Audit("ACCOUNT_CANCEL_ERROR follower=" + follower.AccountID + " error=" + exCancel.Message);
				}

				// CancelOrders stops after cancelling and leaves positions open.
				if (string.Equals(action, "CancelOrders", StringComparison.OrdinalIgnoreCase))
					return;

				try
				{
					// Collects distinct instruments that have a non-flat, nonzero position, so
					// each instrument is flattened once.
					var instruments = account.Positions
						.Where(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0)
						.Select(p => p.Instrument)
						.Distinct()
						.ToArray();
					if (instruments.Length > 0)
					{
						// In NT8, Flatten submits closing market orders to close existing positions.
						account.Flatten(instruments);
					}
				}
				catch (Exception exFlat)
				{
					Audit("ACCOUNT_FLATTEN_ERROR follower=" + follower.AccountID + " error=" + exFlat.Message);
				}
			});
		}

		/// <summary>
		/// Limits are tested in this order: daily loss, profit target, trailing drawdown, account
		/// floor, contract limit, open positions. The first breach goes to LockOrWarn and returns,
		/// so later checks are skipped on that call. Among warnings, the last one sets the reason,
		/// and distanceToLimit keeps the smallest remaining distance.
		/// </summary>
		private void UpdateRiskStatus(Account account, Nt8FollowerAccountConfig follower, AccountRiskState state, double dailyPnl, double netLiquidation, bool allowNearLimitAction, string instrument)
		{
			string status = "Safe";
			string reason = string.Empty;
			double distanceToLimit = double.MaxValue;

			if (follower.DailyMaxLoss > 0)
			{
				// Remaining loss room. With DailyMaxLoss 1,000 and pnl -800, the room is 200,
				// which is a Warning under a 250 buffer. A pnl of -1,000 is a breach.
				double dailyLossDist = Math.Abs(follower.DailyMaxLoss) + dailyPnl;
				distanceToLimit = Math.Min(distanceToLimit, dailyLossDist);
				if (dailyPnl <= -Math.Abs(follower.DailyMaxLoss))
				{
					LockOrWarn(account, follower, state, "DAILY_LOSS_BREACH", "daily max loss hit pnl=" + dailyPnl.ToString("0.00"), follower.HardLimitAction, false);
					return;
				}
				if (follower.RiskWarningBuffer > 0 && dailyLossDist <= follower.RiskWarningBuffer)
				{
					status = "Warning";
					reason = "daily loss near limit remaining=" + dailyLossDist.ToString("0.00");
				}
			}

			if (follower.DailyProfitTarget > 0 && dailyPnl >= follower.DailyProfitTarget)
			{
				LockOrWarn(account, follower, state, "DAILY_PROFIT_TARGET", "daily profit target hit pnl=" + dailyPnl.ToString("0.00"), follower.HardLimitAction, false);
				return;
			}

			// The high watermark only rises, and the floor ratchets up with it. With a watermark
			// of 51,000 and a 2,000 limit the floor is 49,000, and a net liquidation of 49,000
			// gives distance 0, which is a breach.
			if (follower.TrailingDrawdownLimit > 0)
			{
				if (netLiquidation > state.HighWatermark)
				{
					state.HighWatermark = netLiquidation;
					state.TrailingDrawdownFloor = state.HighWatermark - follower.TrailingDrawdownLimit;
				}
				double drawdownDist = netLiquidation - state.TrailingDrawdownFloor;
				distanceToLimit = Math.Min(distanceToLimit, drawdownDist);
				if (drawdownDist <= 0)
				{
					LockOrWarn(account, follower, state, "TRAILING_DRAWDOWN_BREACH", "trailing drawdown hit netLiq=" + netLiquidation.ToString("0.00") + " floor=" + state.TrailingDrawdownFloor.ToString("0.00"), follower.HardLimitAction, false);
					return;
				}
				if (follower.RiskWarningBuffer > 0 && drawdownDist <= follower.RiskWarningBuffer)
				{
					status = "Warning";
					reason = "trailing drawdown near floor remaining=" + drawdownDist.ToString("0.00");
				}
			}

			if (follower.AccountBalanceFloor > 0)
			{
				double floorDist = netLiquidation - follower.AccountBalanceFloor;
				distanceToLimit = Math.Min(distanceToLimit, floorDist);
				if (floorDist <= 0)
				{
					LockOrWarn(account, follower, state, "ACCOUNT_FLOOR_BREACH", "account floor hit netLiq=" + netLiquidation.ToString("0.00") + " floor=" + follower.AccountBalanceFloor.ToString("0.00"), follower.HardLimitAction, false);
					return;
				}
				if (follower.RiskWarningBuffer > 0 && floorDist <= follower.RiskWarningBuffer)
				{
					status = "Warning";
					reason = "account floor near limit remaining=" + floorDist.ToString("0.00");
				}
			}

			if (follower.ContractLimit > 0)
			{
				double currentMiniContracts = GetAccountMiniContracts(account);
				// The 1e-7 tolerance absorbs floating error in mini units; for example, 5 MES
				// counts as 0.5.
				if (currentMiniContracts > follower.ContractLimit + 0.0000001)
				{
					LockOrWarn(account, follower, state, "CONTRACT_LIMIT_BREACH", "contract limit breached currentMini=" + currentMiniContracts.ToString("0.########") + " limitMini=" + follower.ContractLimit.ToString("0.########"), follower.HardLimitAction, false);
					return;
				}
			}

			if (follower.MaxOpenPositions > 0)
			{
				int openPositions = account.Positions.Count(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0);
				if (openPositions > follower.MaxOpenPositions)
				{
					LockOrWarn(account, follower, state, "MAX_POSITION_BREACH", "max open positions breached current=" + openPositions.ToString() + " limit=" + follower.MaxOpenPositions.ToString(), follower.HardLimitAction, false);
					return;
				}
			}

			// The near-limit action applies only when the caller allows it and
			// AutoDisableNearLimit is set. It uses NearLimitAction rather than the hard action.
			if (status == "Warning" && allowNearLimitAction && follower.AutoDisableNearLimit)
			{
				LockOrWarn(account, follower, state, "RISK_WARNING_ZONE", reason, follower.NearLimitAction, true);
				return;
			}

			// Status is published only while not disabled, so a locked account keeps Locked. The
			// distance is 0 when no distance-based limit is configured.
			lock (state.Sync)
			{
				if (!state.Disabled)
				{
					state.RiskStatus = status;
					state.RiskReason = reason;
					state.DistanceToRiskLimit = distanceToLimit == double.MaxValue ? 0 : distanceToLimit;
				}
			}
		}

		/// <summary>
		/// A hard breach on an already disabled state only refreshes Locked and keeps the original
		/// disable reason, without a new audit. WarnOnly sets Warning. Any other action goes to
		/// DisableAndApplyRiskAction.
		/// </summary>
		private void LockOrWarn(Account account, Nt8FollowerAccountConfig follower, AccountRiskState state, string code, string reason, string action, bool nearLimit)
		{
			lock (state.Sync)
			{
				if (state.Disabled && !nearLimit)
				{
					state.RiskStatus = "Locked";
					state.RiskReason = string.IsNullOrWhiteSpace(state.DisableReason) ? reason : state.DisableReason;
					return;
				}
			}
			Audit("RISK_ALERT code=" + code + " follower=" + follower.AccountID + " reason=" + reason + " action=" + action);
			if (string.Equals(action, "WarnOnly", StringComparison.OrdinalIgnoreCase))
			{
				lock (state.Sync)
				{
					if (!state.Disabled)
					{
						state.RiskStatus = "Warning";
						state.RiskReason = reason;
					}
				}
				return;
			}
			DisableAndApplyRiskAction(account, follower, state, reason, action);
		}

		/// <summary>
		/// Daily PnL is the change in net liquidation from the baseline; a baseline of 50,000 and a
		/// current 49,400 give -600. The platform's realized plus unrealized PnL is used when there
		/// is no state or the baseline is not positive.
		/// </summary>
		private double GetDailyPnl(Account account, AccountRiskState state)
		{
			double netLiq = GetAccountNetLiquidation(account);
			if (state != null && state.BaselineNetLiquidation > 0)
				return netLiq - state.BaselineNetLiquidation;
			return GetPlatformDailyPnl(account);
		}

		private static double GetPlatformDailyPnl(Account account)
		{
			return GetAccountValue(account, AccountItem.RealizedProfitLoss) + GetAccountValue(account, AccountItem.UnrealizedProfitLoss);
		}

		/// <summary>
		/// When NetLiquidation is not positive, the value is rebuilt as cash plus unrealized PnL.
		/// </summary>
		private double GetAccountNetLiquidation(Account account)
		{
			double netLiq = GetAccountValue(account, AccountItem.NetLiquidation);
			if (netLiq > 0)
				return netLiq;
			double cash = GetAccountValue(account, AccountItem.CashValue);
			double unrealized = GetAccountValue(account, AccountItem.UnrealizedProfitLoss);
			return cash + unrealized;
		}

		// The reset time is New York's (as the Control Center's settings say); the start is returned in local time.
		private static DateTime GetRiskPeriodStart(DateTime now, string resetTime)
		{
			// The time is converted to UTC before it goes to RiskPeriodClock.
			return RiskPeriodClock.GetPeriodStartLocal(now.ToUniversalTime(), resetTime);
		}

		private double GetAccountMiniContracts(Account account)
		{
			// Absolute position sizes in mini units; 10 MES plus 1 ES gives 2.0.
			return account.Positions
				.Where(p => p.MarketPosition != MarketPosition.Flat && p.Quantity != 0)
				.Sum(p => ToMiniContracts(p.Instrument, Math.Abs((double)p.Quantity)));
		}

		private double GetNetPosition(Account account, Instrument instrument)
		{
			// Returns the first position on the same instrument as a signed size, or 0 when there
			// is none.
			Position position = account.Positions.FirstOrDefault(p => SameInstrument(p.Instrument, instrument));
			if (position != null)
				return SignedPositionSize(position.MarketPosition, position.Quantity);
			return 0;
		}

		// Family-aware NT8 net position measured in mini-equivalent units.
		// Needed for opposite-side detection on Quantower streams with
		// optimizeMiniMicroContracts=true, where MES/ES signals must be measured
		// on the same unit scale (1 MES = 0.1 ES). Falls back to plain net
		// position when the optimization is off or the instrument family is
		// not in the lookup table.
		private double GetFamilyNetPositionInMini(Account account, Instrument instrument)
		{
			if (account == null || instrument == null)
				return 0;

			string baseName = instrument.MasterInstrument != null ? instrument.MasterInstrument.Name ?? string.Empty : string.Empty;
			ContractFamily family;
			bool incomingIsMicro;
			if (!config.OptimizeMiniMicroContracts || !TryGetContractFamily(baseName, out family, out incomingIsMicro))
				return GetNetPosition(account, instrument);

			// Micro positions are divided by the incoming instrument's family MicroPerMini ratio.
			// A long of 1 ES and a short of 5 MES with a ratio of 10 gives 1 - 0.5 = 0.5.
			double signedMini = 0;
			foreach (Position p in account.Positions)
			{
				if (p == null || p.Instrument == null)
					continue;
				if (p.MarketPosition == MarketPosition.Flat || p.Quantity <= 0)
					continue;
				if (!SameContractFamily(p.Instrument, instrument))
					continue;

				bool positionIsMicro;
				ContractFamily positionFamily;
				TryGetContractFamily(
					p.Instrument.MasterInstrument != null ? p.Instrument.MasterInstrument.Name ?? string.Empty : string.Empty,
					out positionFamily,
					out positionIsMicro);

				double microPerMini = family.MicroPerMini;
				double miniQty = positionIsMicro ? (p.Quantity / microPerMini) : p.Quantity;

				if (p.MarketPosition == MarketPosition.Long)
					signedMini += miniQty;
				else if (p.MarketPosition == MarketPosition.Short)
					signedMini -= miniQty;
			}
			return signedMini;
		}

		// Convert raw contract quantity to mini-equivalent units using the
		// instrument's own family. Falls back to raw quantity for any
		// instrument that is not part of a known mini/micro pair.
		private static double ToMiniContracts(Instrument instrument, double quantity)
		{
			string master = instrument != null && instrument.MasterInstrument != null ? instrument.MasterInstrument.Name ?? string.Empty : string.Empty;
			string symbol = master.ToUpperInvariant();
			if (symbol == "MES" || symbol == "MNQ" || symbol == "MYM" || symbol == "M2K")
				return Math.Abs(quantity) / 10.0;
			return Math.Abs(quantity);
		}

		// Inverse of ToMiniContracts. Converts a mini-equivalent quantity back
		// to the unit that NT8 understands for the given instrument (1 mini =
		// 10 micros for MES/MNQ/MYM/M2K; 1 ES = 1 ES for ES/NQ/etc).
		private static double FromMiniContracts(Instrument instrument, double miniQuantity)
		{
			string master = (instrument != null && instrument.MasterInstrument != null ? instrument.MasterInstrument.Name : string.Empty);
			string symbol = master != null ? master.ToUpperInvariant() : string.Empty;
			if (symbol == "MES" || symbol == "MNQ" || symbol == "MYM" || symbol == "M2K")
				return Math.Abs(miniQuantity) * 10.0;
			return Math.Abs(miniQuantity);
		}

		/// <summary>
		/// The stream shares ReadWrite and Delete, so the file can be read while another process
		/// still has it open for writing or deletion.
		/// </summary>
		private static string SafeReadAllText(string path)
		{
			using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			using (var sr = new StreamReader(fs, System.Text.Encoding.UTF8))
			{
				return sr.ReadToEnd();
			}
		}

		/// <summary>
		/// Copying is active only when the heartbeat file exists, parses, is at most 5 s old and
		/// reports IsActive; any other outcome suspends it. A heartbeat 7.2 s old gives "Heartbeat
		/// stale (age: 7.2s)". The audit is written only when the state changes.
		/// </summary>
		private void CheckControlCenterHeartbeat()
		{
			string hbPath = SelriZoPaths.HeartbeatPath;
			bool newState = false;
			string stateReason = "Missing heartbeat file";

			try
			{
				if (File.Exists(hbPath))
				{
					string json = SafeReadAllText(hbPath);
					var hb = ControlCenterSimpleJson.DeserializeHeartbeat(json);
					if (hb != null)
					{
						long nowTicks = DateTime.UtcNow.Ticks;
						double ageSeconds = TimeSpan.FromTicks(nowTicks - hb.TimestampUtcTicks).TotalSeconds;
						
						if (ageSeconds > 5.0) // 5 second stale threshold
						{
							stateReason = string.Format(CultureInfo.InvariantCulture, "Heartbeat stale (age: {0:F1}s)", ageSeconds);
						}
						else if (!hb.IsActive)
						{
							stateReason = "Copying stopped by Control Center";
						}
						else
						{
							newState = true;
						}
					}
					else
					{
						stateReason = "Failed to deserialize heartbeat";
					}
				}
			}
			catch (Exception ex)
			{
				stateReason = "Error reading heartbeat: " + ex.Message;
			}

			// The flag is overwritten on every call, so a read error or missing file switches
			// copying off until a good heartbeat is read.
			isControlCenterActive = newState;

			if (newState != lastCcActiveState)
			{
				if (newState)
					Audit("CONTROL_CENTER_STATUS: Active. Copying is enabled.");
				else
					Audit("CONTROL_CENTER_STATUS: Inactive. Copying is suspended. (Reason: " + stateReason + ")");
				
				lastCcActiveState = newState;
			}
		}

		/// <summary>
		/// The heartbeat runs first so later steps see the current flag. An exception skips the
		/// remaining steps until the next tick.
		/// </summary>
		private void ControlTick()
		{
			try
			{
				CheckControlCenterHeartbeat();
				RefreshNt8LeaderPositionState();
				CheckPositionMismatches();
				WriteStatusSnapshot();
				ProcessControlCommands();
			}
			catch (Exception ex)
			{
				Audit("CONTROL_ERROR " + ex.Message);
			}
		}

		/// <summary>
		/// Command files are sorted by full path. Expired commands are acknowledged as Expired and
		/// moved to processed without running. Other commands get an Accepted ack before execution
		/// and a Completed ack after. Any exception gives a Failed ack if the command was parsed,
		/// and the file goes to failed.
		/// </summary>
		private void ProcessControlCommands()
		{
			string commandDir = GetCommandDirectory();
			if (string.IsNullOrWhiteSpace(commandDir) || !Directory.Exists(commandDir))
				return;
			string processedDir = Path.Combine(commandDir, "processed");
			string failedDir = Path.Combine(commandDir, "failed");
			Directory.CreateDirectory(processedDir);
			Directory.CreateDirectory(failedDir);
			string[] files = Directory.GetFiles(commandDir, "*.json").OrderBy(x => x).ToArray();
			foreach (string file in files)
			{
				ControlCommand command = null;
				try
				{
					string json = SafeReadAllText(file);
					command = ControlCenterSimpleJson.DeserializeCommand(json);
					if (command == null)
						throw new InvalidOperationException("Command deserialized to null.");
					if (ControlCommandSafety.IsExpired(command, DateTime.UtcNow.Ticks))
					{
						Audit("COMMAND_EXPIRED file=" + Path.GetFileName(file) + " action=" + command.Action.ToString() + " createdUtcTicks=" + command.CreatedUtcTicks.ToString());
						WriteCommandAck(command, ControlCommandAckStatus.Expired, "Command was older than " + ControlCommandSafety.MaxCommandAgeMs.ToString() + " ms and was ignored.");
						MoveCommandFile(file, processedDir);
						continue;
					}
					WriteCommandAck(command, ControlCommandAckStatus.Accepted, "Command file was accepted by NT8 runtime.");
					ExecuteControlCommand(command);
					WriteCommandAck(command, ControlCommandAckStatus.Completed, "Command processing completed by NT8 runtime.");
					MoveCommandFile(file, processedDir);
				}
				catch (Exception ex)
				{
					Audit("COMMAND_ERROR file=" + Path.GetFileName(file) + " error=" + ex.Message);
					if (command != null)
						WriteCommandAck(command, ControlCommandAckStatus.Failed, ex.Message);
					MoveCommandFile(file, failedDir);
				}
			}
		}

	}
}
