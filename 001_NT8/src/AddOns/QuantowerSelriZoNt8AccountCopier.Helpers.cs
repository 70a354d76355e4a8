/*
 * Helper logic for an NT8 account copier. It decides whether orders, executions and positions come
 * from the configured leader account, and it gates each follower submission through risk checks
 * that can block it or shrink its quantity. It tracks which follower orders were copied from each
 * leader order, loads the config, and writes the audit log, status and acknowledgement files. Most
 * checks read the shared `config` field that `LoadConfig` replaces. `riskStates` and `orderMap`
 * are shared across calls. The static `auditQueue` and `isAuditWriting` flag let any thread log
 * through a single background writer.
 */
#nullable disable
#pragma warning disable 1591

namespace NinjaTrader.NinjaScript.AddOns
{
	using System;
	using System.Collections;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Threading;
	using System.Threading.Tasks;

	public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
	{
		/// <summary>
		/// Drops null accounts and duplicates while keeping input order and the first occurrence.
		/// Duplicates are keyed case-insensitively by the Id string, falling back to Name or
		/// ToString when that string is blank. A null sequence yields an empty array.
		/// </summary>
		private static NinjaTrader.Cbi.Account[] NormalizeAccountFanout(IEnumerable<NinjaTrader.Cbi.Account> accounts)
		{
			var normalized = new System.Collections.Generic.List<NinjaTrader.Cbi.Account>();
			var seen = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
			foreach (var account in accounts ?? System.Linq.Enumerable.Empty<NinjaTrader.Cbi.Account>())
			{
				if (account == null)
					continue;
				var id = account.Id.ToString();
				if (string.IsNullOrWhiteSpace(id))
					id = account.Name ?? account.ToString();
				// HashSet.Add returns false for a key already seen, so a later account with the
				// same id is skipped.
				if (seen.Add(id))
					normalized.Add(account);
			}

			return normalized.ToArray();
		}

		/// <summary>
		/// True only when copying is enabled, the leader platform is NT8, the order's account
		/// matches LeaderAccount by name or id, and the order is not tagged with CopyTag. The tag
		/// check keeps this copier's own orders from being treated as leader activity.
		/// </summary>
		private bool IsLeaderOrder(NinjaTrader.Cbi.Order order)
		{
			if (order == null || order.Account == null || config == null || !config.Enabled || config.LeaderPlatform != SelriZo.Shared.BridgeLeaderPlatform.NT8)
				return false;
			if (IsCopyOrder(order))
				return false;
			return AccountMatches(order.Account, config.LeaderAccount);
		}

		/// <summary>
		/// Repeats the config checks and rejects an execution without an order, then defers to
		/// IsLeaderOrder, so the copy-tag exclusion also applies to fills.
		/// </summary>
		private bool IsLeaderExecution(NinjaTrader.Cbi.ExecutionEventArgs e)
		{
			if (config == null || !config.Enabled || config.LeaderPlatform != SelriZo.Shared.BridgeLeaderPlatform.NT8 || e.Execution == null || e.Execution.Order == null)
				return false;
			return IsLeaderOrder(e.Execution.Order);
		}

		/// <summary>
		/// Positions carry no order name, so only the account match and config checks apply here.
		/// </summary>
		private bool IsLeaderPosition(NinjaTrader.Cbi.Position position)
		{
			if (config == null || !config.Enabled || config.LeaderPlatform != SelriZo.Shared.BridgeLeaderPlatform.NT8 || position == null || position.Account == null)
				return false;
			return AccountMatches(position.Account, config.LeaderAccount);
		}

		/// <summary>
		/// Reads `config` once into a local so a concurrent reload cannot swap it between the null
		/// check and the property read. A missing config counts as journaling on, while parallel
		/// submit below defaults to off.
		/// </summary>
		private bool IsJournalEnabled()
		{
			var cfg = config;
			return cfg == null || cfg.JournalEnabled;
		}

		private bool IsParallelSubmitEnabled()
		{
			var cfg = config;
			return cfg != null && cfg.ParallelSubmitEnabled;
		}

		/// <summary>
		/// Missing config or a non-positive value gives 1000 ms; anything else is clamped to
		/// 100..10000, e.g. 50 becomes 100, 25000 becomes 10000 and 3000 stays 3000.
		/// </summary>
		private int GetParallelSubmitTimeoutMs()
		{
			var cfg = config;
			if (cfg == null || cfg.ParallelSubmitTimeoutMs <= 0)
				return 1000;
			return System.Math.Max(100, System.Math.Min(cfg.ParallelSubmitTimeoutMs, 10000));
		}

		/// <summary>
		/// Ordinal, case-sensitive prefix test on the order name; blank names never count as
		/// copies.
		/// </summary>
		private bool IsCopyOrder(NinjaTrader.Cbi.Order order)
		{
			return order != null && !string.IsNullOrWhiteSpace(order.Name) && order.Name.StartsWith(CopyTag, System.StringComparison.Ordinal);
		}

		/// <summary>
		/// A follower with no recorded risk state yet is treated as not disabled.
		/// </summary>
		private bool IsRiskDisabled(Nt8FollowerAccountConfig follower)
		{
			AccountRiskState state;
			return riskStates.TryGetValue(follower.AccountID, out state) && state.Disabled;
		}

		/// <summary>
		/// Returns whether a follower order may be sent, and may lower `adjustedQuantity`, which
		/// starts equal to `quantity` and changes only when the contract limit is exceeded.
		/// `cumulativePendingMini` is added on top of the projected mini-contract exposure. A null
		/// follower, account or instrument blocks the order.
		/// </summary>
		private bool CanSubmitByRisk(Nt8FollowerAccountConfig follower, NinjaTrader.Cbi.Account account, NinjaTrader.Cbi.Instrument instrument, string side, int quantity, string leaderOrderId, out int adjustedQuantity, double cumulativePendingMini = 0)
		{
			adjustedQuantity = quantity;
			if (follower == null || account == null || instrument == null)
				return false;

			// State is created lazily per follower AccountID, then reset and refreshed with the
			// current daily PnL and net liquidation, so the Disabled test below sees the status as
			// of this call.
			var state = riskStates.GetOrAdd(follower.AccountID, _ => CreateRiskState(account, follower));
			ResetRiskStateIfNeeded(account, follower, state);
			var dailyPnl = GetDailyPnl(account, state);
			var netLiquidation = GetAccountNetLiquidation(account);
			UpdateRiskStatus(account, follower, state, dailyPnl, netLiquidation, true, instrument.FullName);

			if (state.Disabled)
			{
				Audit("RISK_SUBMIT_BLOCKED follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " reason=" + state.DisableReason);
				return false;
			}

			var currentPosition = GetNetPosition(account, instrument);
			// Direction comes only from `side`; the sign of `quantity` is ignored. Example:
			// current -2 and sell 1 give delta -1 and projected -3.
			var positionDelta = IsBuySide(side) ? System.Math.Abs(quantity) : -System.Math.Abs(quantity);
			var projectedPosition = currentPosition + positionDelta;
			var openPositions = account.Positions.Count(p => p.MarketPosition != NinjaTrader.Cbi.MarketPosition.Flat && p.Quantity != 0);
			// A 1e-7 tolerance treats near-zero doubles as flat; true only when going from flat to
			// non-flat.
			var opensPosition = System.Math.Abs(currentPosition) < 0.0000001 && System.Math.Abs(projectedPosition) > 0.0000001;
			// True when the delta points the same way as the position or starts from flat. With
			// long 2, selling 1 or selling 5 (a flip to -3) both give false, so the daily-trade,
			// time-lock and news checks below are skipped for them.
			var opensOrIncreases = currentPosition >= 0 && positionDelta > 0 || currentPosition <= 0 && positionDelta < 0;

			if (opensOrIncreases)
			{
				// A MaxDailyTrades of zero or less means no limit.
				if (follower.MaxDailyTrades > 0 && state.DailyTradesCount >= follower.MaxDailyTrades)
				{
					Audit("RISK_DAILY_TRADES_BLOCK follower=" + follower.AccountID + " count=" + state.DailyTradesCount.ToString() + " limit=" + follower.MaxDailyTrades.ToString());
					return false;
				}

				TimeSpan start, end;
				// The lock applies only when both bounds parse. The start is inclusive and the end
				// exclusive, in New York time of day. When start > end the window wraps midnight:
				// 18:00-16:00 allows 20:00 and 10:00 but blocks 17:00.
				if (follower.TimeLockEnabled && System.TimeSpan.TryParse(follower.TimeLockStart, out start) && System.TimeSpan.TryParse(follower.TimeLockEnd, out end))
				{
					var nowEt = GetNewYorkTime();
					var time = nowEt.TimeOfDay;
					var allowed = start <= end ? time >= start && time < end : time >= start || time < end;
					if (!allowed)
					{
						Audit("RISK_TIME_LOCK_BLOCK follower=" + follower.AccountID + " time=" + time.ToString("hh\\:mm") + " window=" + follower.TimeLockStart + "-" + follower.TimeLockEnd);
						return false;
					}
				}

				string newsName;
				DateTime newsUtc;
				if (follower.NewsFilterEnabled && IsNearEconomicNews(follower.NewsFilterImpact, follower.NewsFilterBufferMin, out newsName, out newsUtc))
				{
					Audit("RISK_NEWS_FILTER_BLOCK follower=" + follower.AccountID + " news=" + newsName + " time=" + newsUtc.ToString("s"));
					return false;
				}
			}

			// A new position is counted only when this order opens from flat. Example: limit 2
			// with 2 open blocks a new instrument but lets an existing position grow. This check
			// runs for every order, not just increases.
			if (follower.MaxOpenPositions > 0 && openPositions + (opensPosition ? 1 : 0) > follower.MaxOpenPositions)
			{
				LockOrWarn(account, follower, state, "MAX_POSITION_BLOCK", "max open positions would be exceeded current=" + openPositions.ToString() + " limit=" + follower.MaxOpenPositions.ToString(), follower.HardLimitAction, false);
				return false;
			}

			// Exposure is compared in mini-contract units. The projection takes the account total,
			// removes this instrument's current size and adds its projected size plus pending.
			// Example: account 3, instrument now 1, projected 3 gives 3 - 1 + 3 = 5.
			var limit = follower.ContractLimit;
			var currentMini = GetAccountMiniContracts(account);
			var currentInstrumentMini = ToMiniContracts(instrument, System.Math.Abs(currentPosition));
			var projectedInstrumentMini = ToMiniContracts(instrument, System.Math.Abs(projectedPosition));
			var orderMini = ToMiniContracts(instrument, quantity);
			var projectedMini = System.Math.Max(0, currentMini - currentInstrumentMini + projectedInstrumentMini) + cumulativePendingMini;
			// The 1e-7 margin keeps floating rounding from tripping a limit that is met exactly.
			if (limit > 0 && projectedMini > limit + 0.0000001)
			{
				// Capacity left for this instrument is the limit minus pending minus exposure
				// elsewhere. That is converted back to contracts and signed like the projected
				// position. Example: limit 4, elsewhere 2, pending 0 gives 2. If that converts to
				// 2 contracts, then long 1 buying 2 gives floor(min(2, (2 - 1) * 1)) = 1.
				var maxProjectedMini = limit - cumulativePendingMini - System.Math.Max(0, currentMini - currentInstrumentMini);
				var normalizedQuantity = FromMiniContracts(instrument, System.Math.Max(0, maxProjectedMini));
				var normalizedSignedQuantity = projectedPosition >= 0 ? normalizedQuantity : -normalizedQuantity;
				adjustedQuantity = (int)System.Math.Floor(System.Math.Min(System.Math.Abs(quantity), (normalizedSignedQuantity - currentPosition) * System.Math.Sign(positionDelta)));
				// A result of zero or less means no room at all. The order is audited and refused
				// here, without calling LockOrWarn.
				if (adjustedQuantity <= 0)
				{
					var reason = "contract limit leaves no additional capacity currentMini=" + currentMini.ToString("0.########") + " orderMini=" + orderMini.ToString("0.########") + " projectedMini=" + projectedMini.ToString("0.########") + " limitMini=" + limit.ToString("0.########");
					Audit("RISK_ORDER_BLOCK code=CONTRACT_LIMIT_BLOCK follower=" + follower.AccountID + " leaderOrder=" + leaderOrderId + " reason=" + reason);
					return false;
				}
			}

			var warn = follower.ContractWarningBuffer;
			// Only active when AutoDisableNearLimit is set, and it uses the unadjusted projection.
			// Example: limit 10 with buffer 2 triggers at a projection of 8 or more. Whether the
			// order proceeds depends on whether LockOrWarn left the state disabled.
			if (limit > 0 && warn > 0 && projectedMini >= limit - warn && follower.AutoDisableNearLimit)
			{
				LockOrWarn(account, follower, state, "CONTRACT_LIMIT_NEAR", "contract limit warning zone currentMini=" + currentMini.ToString("0.########") + " orderMini=" + orderMini.ToString("0.########") + " projectedMini=" + projectedMini.ToString("0.########") + " limitMini=" + limit.ToString("0.########"), follower.NearLimitAction, true);
				return !state.Disabled;
			}

			return true;
		}

		/// <summary>
		/// Callers get an empty list instead of null when there is no config or follower list.
		/// </summary>
		private IReadOnlyList<Nt8FollowerAccountConfig> GetFollowers()
		{
			if (config == null || config.Followers == null)
				return Array.Empty<Nt8FollowerAccountConfig>();
			return config.Followers;
		}

		/// <summary>
		/// Searches only the accounts from GetStatusAccounts and returns the first match by name or
		/// id, or null.
		/// </summary>
		private NinjaTrader.Cbi.Account ResolveAccount(string accountNameOrId)
		{
			return GetStatusAccounts().FirstOrDefault(a => AccountMatches(a, accountNameOrId));
		}

		/// <summary>
		/// Matches the account name or its Id string, both case-insensitively; a blank key never
		/// matches.
		/// </summary>
		private static bool AccountMatches(NinjaTrader.Cbi.Account account, string accountNameOrId)
		{
			if (account == null || string.IsNullOrWhiteSpace(accountNameOrId))
				return false;
			return account.Name.Equals(accountNameOrId, StringComparison.OrdinalIgnoreCase) || account.Id.ToString().Equals(accountNameOrId, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Both ids must be non-blank, so two blank ids do not match.
		/// </summary>
		private static bool AccountIdMatches(string left, string right)
		{
			return !string.IsNullOrWhiteSpace(left) && !string.IsNullOrWhiteSpace(right) && left.Equals(right, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Visible means named, not Deactivated or HidePositions, and connected either directly or
		/// through its Connection. Any exception while reading these properties yields false.
		/// </summary>
		private static bool IsRuntimeVisibleAccount(NinjaTrader.Cbi.Account account)
		{
			if (account == null || string.IsNullOrWhiteSpace(account.Name))
				return false;

			try
			{
				if (account.AccountStatus == NinjaTrader.Cbi.AccountStatus.Deactivated || account.AccountStatus == NinjaTrader.Cbi.AccountStatus.HidePositions)
					return false;
				if (account.ConnectionStatus == NinjaTrader.Cbi.ConnectionStatus.Connected)
					return true;
				return account.Connection != null && account.Connection.Status == NinjaTrader.Cbi.ConnectionStatus.Connected;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// One list per MapKey of the leader id. The dictionary's GetOrAdd does not protect the
		/// List itself, so every add, read and removal locks the list. The same follower may be
		/// added more than once.
		/// </summary>
		private void StoreMapping(string leaderOrderId, string followerAccountId, NinjaTrader.Cbi.Order copiedOrder)
		{
			var key = MapKey(leaderOrderId);
			var list = orderMap.GetOrAdd(key, _ => new List<FollowerOrderRef>());
			lock (list)
			{
				list.Add(new FollowerOrderRef(followerAccountId, copiedOrder));
			}
		}

		/// <summary>
		/// Returns a copy taken under the lock so callers can iterate without holding it; an
		/// unknown leader id gives an empty list.
		/// </summary>
		private IReadOnlyList<FollowerOrderRef> ResolveMappedOrders(string leaderOrderId)
		{
			List<FollowerOrderRef> list;
			if (!orderMap.TryGetValue(MapKey(leaderOrderId), out list))
				return Array.Empty<FollowerOrderRef>();
			lock (list)
			{
				return list.ToArray();
			}
		}

		private IReadOnlyList<FollowerOrderRef> ResolveMappedOrders(string leaderOrderId, string followerAccountId)
		{
			return ResolveMappedOrders(leaderOrderId).Where(x => x.FollowerAccountId.Equals(followerAccountId, StringComparison.OrdinalIgnoreCase)).ToArray();
		}

		/// <summary>
		/// Removes only that follower's entries; the key stays in the map even if its list becomes
		/// empty.
		/// </summary>
		private void RemoveMappings(string leaderOrderId, string followerAccountId)
		{
			List<FollowerOrderRef> list;
			if (!orderMap.TryGetValue(MapKey(leaderOrderId), out list))
				return;
			lock (list)
			{
				list.RemoveAll(x => x.FollowerAccountId.Equals(followerAccountId, StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// Asks for a rebuild only when all of these hold: copies existed but none are working now,
		/// the leader order is still working and has an OCO id, legs are desired, and the follower
		/// holds a non-flat position in the contract family of some desired leg.
		/// </summary>
		private bool ShouldRebuildMissingWorkingBracketOrder(NinjaTrader.Cbi.Account followerAccount, IReadOnlyList<FollowerOrderRef> allRefs, IReadOnlyList<FollowerOrderRef> workingRefs, IReadOnlyList<ScaledNt8Leg> desiredLegs, NinjaTrader.Cbi.Order leaderOrder, OrderSnapshot snapshot)
		{
			if (followerAccount == null || leaderOrder == null || snapshot == null)
				return false;
			if (allRefs.Count == 0 || workingRefs.Count > 0 || desiredLegs.Count == 0 || !IsWorkingState(snapshot.State))
				return false;
			if (string.IsNullOrWhiteSpace(leaderOrder.Oco))
				return false;

			foreach (var leg in desiredLegs)
			{
				if (HasPositionInContractFamily(followerAccount, leg.Instrument))
					return true;
			}

			return false;
		}

		private bool HasPositionInContractFamily(NinjaTrader.Cbi.Account account, NinjaTrader.Cbi.Instrument instrument)
		{
			if (account == null || instrument == null)
				return false;
			return account.Positions.Any(position => position != null && position.MarketPosition != NinjaTrader.Cbi.MarketPosition.Flat && position.Quantity != 0 && SameContractFamily(position.Instrument, instrument));
		}

		/// <summary>
		/// A count mismatch forces a rebuild unless nothing is desired. With equal counts, each leg
		/// must find an existing order on the same instrument with equal quantity. Only the first
		/// such order is compared, so two legs on one instrument check against the same order.
		/// </summary>
		private static bool RequiresNt8OrderSetRebuild(IReadOnlyList<FollowerOrderRef> existingRefs, IReadOnlyList<ScaledNt8Leg> desiredLegs)
		{
			if (existingRefs.Count != desiredLegs.Count)
				return desiredLegs.Count > 0;

			foreach (var leg in desiredLegs)
			{
				var existing = existingRefs.FirstOrDefault(x => x.Order != null && SameInstrument(x.Order.Instrument, leg.Instrument));
				if (existing == null || existing.Order.Quantity != leg.Quantity)
					return true;
			}

			return false;
		}

		private static bool SameInstrument(NinjaTrader.Cbi.Instrument left, NinjaTrader.Cbi.Instrument right)
		{
			if (left == null || right == null)
				return false;
			return left.FullName.Equals(right.FullName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Accepts either the instrument's full name or its master instrument name,
		/// case-insensitively.
		/// </summary>
		private static bool InstrumentNameMatches(NinjaTrader.Cbi.Instrument instrument, string name)
		{
			if (instrument == null || string.IsNullOrWhiteSpace(name))
				return false;
			return instrument.FullName.Equals(name, StringComparison.OrdinalIgnoreCase) || (instrument.MasterInstrument != null && instrument.MasterInstrument.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Contracts match when they are the same instrument, or when both master names map to a
		/// known family with the same mini symbol. For example, MES and ES both map to ES. Unknown
		/// symbols never match unless the full names are equal.
		/// </summary>
		private static bool SameContractFamily(NinjaTrader.Cbi.Instrument left, NinjaTrader.Cbi.Instrument right)
		{
			if (SameInstrument(left, right))
				return true;

			var leftSymbol = left == null || left.MasterInstrument == null ? string.Empty : left.MasterInstrument.Name;
			var rightSymbol = right == null || right.MasterInstrument == null ? string.Empty : right.MasterInstrument.Name;
			ContractFamily leftFamily;
			ContractFamily rightFamily;
			bool ignoredMicro;
			return TryGetContractFamily(leftSymbol, out leftFamily, out ignoredMicro) && TryGetContractFamily(rightSymbol, out rightFamily, out ignoredMicro) && leftFamily.MiniSymbol.Equals(rightFamily.MiniSymbol, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Produces text like "FullNamexQty" per leg joined by "+", for log lines.
		/// </summary>
		private static string DescribeLegs(IEnumerable<ScaledNt8Leg> legs)
		{
			return string.Join("+", legs.Select(leg => leg.Instrument.FullName + "x" + leg.Quantity.ToString()));
		}

		/// <summary>
		/// A missing file gives a disabled config with leader Sim101 and skips lock reconciliation.
		/// Any read, parse or normalize error gives a disabled config with no leader account. Only
		/// a successful load normalizes and then reconciles risk locks.
		/// </summary>
		private void LoadConfig()
		{
			var path = DefaultConfigPath();
			try
			{
				if (!File.Exists(path))
				{
					config = new Nt8AccountCopierConfig { Enabled = false, LeaderAccount = "Sim101" };
					Audit("CONFIG_MISSING path=" + path);
					return;
				}

				var text = File.ReadAllText(path);
				config = ParseConfig(text);
				config.Normalize();
				Audit("CONFIG loaded path=" + path);
				ReconcileRiskLocksAfterConfigLoad();
			}
			catch (Exception ex)
			{
				config = new Nt8AccountCopierConfig { Enabled = false };
				Audit("CONFIG_ERROR " + ex.Message);
				Print("NT8 account copier config error: " + ex.Message);
			}
		}

		/// <summary>
		/// Only followers whose existing risk state is disabled and whose account resolves are
		/// rechecked against the platform's current daily PnL.
		/// </summary>
		private void ReconcileRiskLocksAfterConfigLoad()
		{
			var cfg = config;
			if (cfg == null)
				return;

			foreach (var follower in cfg.Followers ?? new List<Nt8FollowerAccountConfig>())
			{
				AccountRiskState state;
				if (!riskStates.TryGetValue(follower.AccountID, out state) || !state.Disabled)
					continue;
				var account = ResolveAccount(follower.AccountID);
				if (account == null)
					continue;
				var currentPnl = GetPlatformDailyPnl(account);
				ReconcileRiskLock(account, follower, state, currentPnl);
			}
		}

		private static string DefaultConfigPath()
		{
			return SelriZo.Shared.SelriZoPaths.Nt8ConfigPath;
		}

		private string GetStatusOutputPath()
		{
			if (config == null || string.IsNullOrWhiteSpace(config.StatusOutputPath))
				return SelriZo.Shared.SelriZoPaths.Nt8StatusPath;
			return config.StatusOutputPath;
		}

		private string GetCommandDirectory()
		{
			if (config == null || string.IsNullOrWhiteSpace(config.CommandDirectory))
				return SelriZo.Shared.SelriZoPaths.Nt8CommandDirectory;
			return config.CommandDirectory;
		}

		/// <summary>
		/// Never blocks on disk. It stamps the line in local time, routes it to a daily file
		/// derived from the configured or default path, queues it, and makes sure a writer is
		/// running.
		/// </summary>
		private void Audit(string text)
		{
			var configuredPath = config != null && !string.IsNullOrWhiteSpace(config.AuditLogPath) ? config.AuditLogPath : SelriZo.Shared.SelriZoPaths.Nt8LogPath;
			var path = SelriZo.Shared.SelriZoPaths.DailyLogPath(configuredPath);
			var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " | " + text + Environment.NewLine;
			auditQueue.Enqueue(new AuditLogEntry { Path = path, Line = line });
			EnsureAuditWriterRunning();
		}

		/// <summary>
		/// Uses a fixed bootstrap log path rather than a per-day file and needs no config, so it
		/// works before LoadConfig.
		/// </summary>
		private void BootstrapAudit(string text)
		{
			var path = SelriZo.Shared.SelriZoPaths.Nt8BootstrapLogPath;
			var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " | " + text + Environment.NewLine;
			auditQueue.Enqueue(new AuditLogEntry { Path = path, Line = line });
			EnsureAuditWriterRunning();
		}
		
		/// <summary>
		/// CompareExchange moves the flag from 0 to 1 only once, so at most one writer task drains
		/// the queue at a time.
		/// </summary>
		private static void EnsureAuditWriterRunning()
		{
			if (Interlocked.CompareExchange(ref isAuditWriting, 1, 0) == 0)
			{
				Task.Run(() => ProcessAuditQueue());
			}
		}
		
		/// <summary>
		/// Drains entries in order, creating directories as needed. A failed write drops only that
		/// line and the loop continues.
		/// </summary>
		private static void ProcessAuditQueue()
		{
			try
			{
				while (auditQueue.TryDequeue(out AuditLogEntry entry))
				{
					try
					{
						var dir = Path.GetDirectoryName(entry.Path);
						if (!string.IsNullOrWhiteSpace(dir) && !Directory.Exists(dir))
						{
							Directory.CreateDirectory(dir);
						}
						File.AppendAllText(entry.Path, entry.Line, Encoding.UTF8);
					}
					catch
					{
						// Silently drop log error to prevent console/job disruption
					}
				}
			}
			finally
			{
				// The flag is cleared before re-checking the queue. This way an entry queued after
				// the last TryDequeue starts a new writer instead of waiting for the next Audit
				// call.
				Interlocked.Exchange(ref isAuditWriting, 0);
				// Check if more logs were added while we were exiting
				if (!auditQueue.IsEmpty)
				{
					EnsureAuditWriterRunning();
				}
			}
		}

		/// <summary>
		/// Writes to a uniquely named temp file beside the target, then moves it into place, so
		/// readers see either the old or the new full file. Values that are neither a status nor an
		/// alert snapshot produce an empty file.
		/// </summary>
		private static void AtomicWriteJson<T>(string path, T value)
		{
			var dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrWhiteSpace(dir))
				Directory.CreateDirectory(dir);
			var tmp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
			var status = value as SelriZo.Shared.RuntimeStatusSnapshot;
			if (status != null)
				File.WriteAllText(tmp, SelriZo.Shared.ControlCenterSimpleJson.SerializeStatus(status), Encoding.UTF8);
			else
			{
				var alert = value as SelriZo.Shared.BridgeAlertSnapshot;
				if (alert != null)
					File.WriteAllText(tmp, SelriZo.Shared.ControlCenterSimpleJson.SerializeAlertSnapshot(alert), Encoding.UTF8);
				else
					File.WriteAllText(tmp, string.Empty, Encoding.UTF8);
			}
			MoveFileWithRetry(tmp, path);
		}

		/// <summary>
		/// Keeps the file name and replaces any file with that name already in the target
		/// directory.
		/// </summary>
		private static void MoveCommandFile(string file, string targetDirectory)
		{
			Directory.CreateDirectory(targetDirectory);
			var target = Path.Combine(targetDirectory, Path.GetFileName(file));
			MoveFileWithRetry(file, target);
		}

		/// <summary>
		/// Keeps at most the 100 newest acks, newest first. Any earlier ack with the same CommandId
		/// is replaced. The whole set is rewritten through a temp file and a move. The lock
		/// serializes both the list changes and the file write. Failures are audited, not thrown.
		/// </summary>
		private void WriteCommandAck(SelriZo.Shared.ControlCommand command, SelriZo.Shared.ControlCommandAckStatus status, string message)
		{
			if (command == null)
				return;

			try
			{
				Directory.CreateDirectory(SelriZo.Shared.SelriZoPaths.StatusDirectory);
				lock (commandAckLock)
				{
					recentCommandAcks.RemoveAll(ack => string.Equals(ack.CommandId, command.CommandId, System.StringComparison.OrdinalIgnoreCase));
					recentCommandAcks.Insert(0, new SelriZo.Shared.ControlCommandAck
					{
						CommandId = command.CommandId,
						CreatedUtcTicks = command.CreatedUtcTicks,
						AcknowledgedUtcTicks = System.DateTime.UtcNow.Ticks,
						Platform = SelriZo.Shared.ControlPlatform.NT8,
						Action = command.Action,
						AccountID = command.AccountID ?? string.Empty,
						Status = status,
						Message = message ?? string.Empty
					});
					if (recentCommandAcks.Count > 100)
						recentCommandAcks.RemoveRange(100, recentCommandAcks.Count - 100);

					var snapshot = new SelriZo.Shared.ControlCommandAckSnapshot
					{
						TimestampUtcTicks = System.DateTime.UtcNow.Ticks,
						Acknowledgements = new System.Collections.Generic.List<SelriZo.Shared.ControlCommandAck>(recentCommandAcks)
					};
					var acknowledgementPath = SelriZo.Shared.SelriZoPaths.Nt8CommandAckPath;
					var temporaryAcknowledgementPath = acknowledgementPath + "." + System.Guid.NewGuid().ToString("N") + ".tmp";
					File.WriteAllText(temporaryAcknowledgementPath, SelriZo.Shared.ControlCenterSimpleJson.SerializeCommandAckSnapshot(snapshot), Encoding.UTF8);
					MoveFileWithRetry(temporaryAcknowledgementPath, acknowledgementPath);
				}
			}
			catch (Exception ex)
			{
				Audit("COMMAND_ACK_ERROR action=" + command.Action + " error=" + ex.Message);
			}
		}

		/// <summary>
		/// Up to five attempts, retrying only on IOException or UnauthorizedAccessException; other
		/// exceptions propagate at once. Waits grow 25, 50, 75, 100, 125 ms, 375 ms in total,
		/// before the final IOException wraps the last error. File.Replace is used when the target
		/// exists because File.Move fails on an existing destination.
		/// </summary>
		private static void MoveFileWithRetry(string source, string target)
		{
			Exception last = null;
			for (int i = 0; i < 5; i++)
			{
				try
				{
					if (File.Exists(target))
						File.Replace(source, target, null);
					else
						File.Move(source, target);
					return;
				}
				catch (IOException ex)
				{
					last = ex;
				}
				catch (UnauthorizedAccessException ex)
				{
					last = ex;
				}
				Thread.Sleep(25 * (i + 1));
			}
			throw new IOException("Failed to move file from " + source + " to " + target + ".", last);
		}

		/// <summary>
		/// The 1e-9 nudge keeps values like 2.9999999999999996 flooring to 3 instead of 2.
		/// </summary>
		private static int FloorContracts(double value)
		{
			return (int)Math.Floor(value + 0.000000001);
		}

		/// <summary>
		/// Case-insensitive lookup for the four listed pairs. Both members of a pair get the same
		/// family, and isMicro marks the second symbol. Null or unknown symbols return false with a
		/// null family.
		/// </summary>
		private static bool TryGetContractFamily(string symbol, out ContractFamily family, out bool isMicro)
		{
			switch ((symbol ?? string.Empty).ToUpperInvariant())
			{
				case "ES":
					family = new ContractFamily("ES", "MES", 10);
					isMicro = false;
					return true;
				case "MES":
					family = new ContractFamily("ES", "MES", 10);
					isMicro = true;
					return true;
				case "NQ":
					family = new ContractFamily("NQ", "MNQ", 10);
					isMicro = false;
					return true;
				case "MNQ":
					family = new ContractFamily("NQ", "MNQ", 10);
					isMicro = true;
					return true;
				case "YM":
					family = new ContractFamily("YM", "MYM", 10);
					isMicro = false;
					return true;
				case "MYM":
					family = new ContractFamily("YM", "MYM", 10);
					isMicro = true;
					return true;
				case "RTY":
					family = new ContractFamily("RTY", "M2K", 10);
					isMicro = false;
					return true;
				case "M2K":
					family = new ContractFamily("RTY", "M2K", 10);
					isMicro = true;
					return true;
				default:
					family = null;
					isMicro = false;
					return false;
			}
		}

		/// <summary>
		/// True when any numeric limit is positive or any of the time-lock, Friday-flatten or news
		/// flags is set.
		/// </summary>
		private static bool HasRiskLimit(Nt8FollowerAccountConfig follower)
		{
			return follower != null && (follower.DailyProfitTarget > 0 || follower.DailyMaxLoss > 0 || follower.TrailingDrawdownLimit > 0 || follower.AccountBalanceFloor > 0 || follower.ContractLimit > 0 || follower.MaxOpenPositions > 0 || follower.MaxDailyTrades > 0 || follower.TimeLockEnabled || follower.FridayAutoFlatten || follower.NewsFilterEnabled);
		}
	}
}

#pragma warning restore 1591
