/*
 * Holds the copier's shared state and the helpers that turn configuration and platform order data
 * into the values the rest of the class works with. The concurrent maps are keyed by leader order
 * key, account name or instrument name, and are shared by the other members of the class.
 * ParseConfig builds the settings from JSON text through keyed regex lookups, filling defaults for
 * absent or blank values and then building one settings object per follower entry.
 * IsNearEconomicNews scans a news events file for USD events inside a time window around now.
 * CheckDeferredBracketLegs sorts the deferred bracket legs under a lock, then submits or expires
 * them after the lock is released.
 */
namespace NinjaTrader.NinjaScript.AddOns
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using NinjaTrader.Cbi;
    using NinjaTrader.NinjaScript;
    using SelriZo.Shared;
    using OrderAction = NinjaTrader.Cbi.OrderAction;

    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Keyed by MapKey of a leader order id; each value is a list of follower order references,
        /// so one leader order can map to several follower orders.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<FollowerOrderRef>> orderMap =
            new ConcurrentDictionary<string, List<FollowerOrderRef>>();
        /// <summary>
        /// One OrderSnapshot per leader order key, holding the type, prices, quantity and state
        /// recorded when the snapshot was built.
        /// </summary>
        private readonly ConcurrentDictionary<string, OrderSnapshot> leaderSnapshots =
            new ConcurrentDictionary<string, OrderSnapshot>();
        /// <summary>
        /// The byte values carry no meaning; this map and the next serve as concurrent sets where
        /// only the presence of a key is checked.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> submittedLeaderOrders =
            new ConcurrentDictionary<string, byte>();
        private readonly ConcurrentDictionary<string, byte> suppressedFlatBracketCancels =
            new ConcurrentDictionary<string, byte>();
        /// <summary>
        /// Case-insensitive keys, so account names that differ only in letter case share one risk
        /// entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, AccountRiskState> riskStates =
            new ConcurrentDictionary<string, AccountRiskState>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, Account> subscribedAccounts =
            new ConcurrentDictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentQueue<TradeMessage> bridgeQueue = new ConcurrentQueue<TradeMessage>();
        private readonly object commandAckLock = new object();
        private readonly object alertLock = new object();
        /// <summary>
        /// These two lists are ordinary List instances, not concurrent collections, so they are not
        /// thread-safe on their own, unlike the maps around them.
        /// </summary>
        private readonly List<ControlCommandAck> recentCommandAcks = new List<ControlCommandAck>();
        private readonly List<BridgeAlert> recentAlerts = new List<BridgeAlert>();
        private readonly ConcurrentDictionary<string, string> ocoIdMap = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Keyed by instrument name, compared case-insensitively, with one double value per
        /// instrument; this map and the next keep the external and the NT8 leader figures apart.
        /// </summary>
        private readonly ConcurrentDictionary<string, double> externalLeaderNetPositionsByInstrument =
            new ConcurrentDictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, double> nt8LeaderNetPositionsByInstrument =
            new ConcurrentDictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, double> ignoredMismatches =
            new ConcurrentDictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// This map and the next hold timestamps keyed case-insensitively, so lookups with
        /// differently cased keys land on the same entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> pendingMismatchAlerts =
            new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, DateTime> mismatchFirstSeen =
            new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, byte> activeFlattenVerifications =
            new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, AccountPositionState> accountPositions =
            new ConcurrentDictionary<string, AccountPositionState>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, double> localSubmitMsByOrderId =
            new ConcurrentDictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Generated once, when the instance is constructed, and fixed for its lifetime.
        /// </summary>
        private readonly string instanceTag = GenerateRandomTag();

        private class AccountPositionState
        {
            public int Quantity { get; set; }
            public double AveragePrice { get; set; }
            public long OpenTimestampTicks { get; set; }
            public string SignalId { get; set; } = string.Empty;
        }
        /// <summary>
        /// Asks for the item in the account's own denomination first. A null result or a value of
        /// exactly zero counts as missing and triggers a second lookup in US dollars, whose value
        /// is returned even if it is zero. Any exception yields 0, so callers cannot tell a failed
        /// lookup from a real zero balance.
        /// </summary>
        private static double GetAccountValue(Account account, AccountItem item)
        {
            try
            {
                var args = account.GetAccountItem(item, account.Denomination);
                if (args != null && args.Value != 0) return args.Value;

                args = account.GetAccountItem(item, Currency.UsDollar);
                if (args != null) return args.Value;

                return 0;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Unlike IsWorkingState, this set includes ChangeSubmitted but leaves out PartFilled and
        /// TriggerPending, so a partly filled order is working but not in a submit state.
        /// </summary>
        private static bool IsSubmitState(OrderState state)
        {
            return state == OrderState.Initialized ||
                state == OrderState.Submitted ||
                state == OrderState.Accepted ||
                state == OrderState.ChangePending ||
                state == OrderState.ChangeSubmitted;
        }

        private static bool IsWorkingState(OrderState state)
        {
            return state == OrderState.Initialized ||
                state == OrderState.Submitted ||
                state == OrderState.Accepted ||
                state == OrderState.ChangePending ||
                state == OrderState.PartFilled ||
                state == OrderState.TriggerPending;
        }

        /// <summary>
        /// Only Buy and BuyToCover give "BUY"; every other action, including Sell and SellShort,
        /// gives "SELL".
        /// </summary>
        private static string SideFromOrder(OrderAction action)
        {
            return action == OrderAction.Buy || action == OrderAction.BuyToCover
                ? "BUY"
                : "SELL";
        }

        /// <summary>
        /// Matching ignores case, and "LONG" is accepted next to the order verbs, so position side
        /// strings work here too; null, "SELL", "FLAT" and anything else return false.
        /// </summary>
        private static bool IsBuySide(string side)
        {
            return side != null && (
                side.Equals("BUY", StringComparison.OrdinalIgnoreCase)
                || side.Equals("BUYTOCOVER", StringComparison.OrdinalIgnoreCase)
                || side.Equals("LONG", StringComparison.OrdinalIgnoreCase));
        }

        private static string SideFromMarketPosition(MarketPosition position)
        {
            if (position == MarketPosition.Long) return "BUY";
            if (position == MarketPosition.Short) return "SELL";
            return "FLAT";
        }

        /// <summary>
        /// Turns a direction and an unsigned size into one signed number: Long with 3 gives 3,
        /// Short with 3 gives -3, and Flat gives 0 whatever the quantity.
        /// </summary>
        private static double SignedPositionSize(MarketPosition position, int quantity)
        {
            if (position == MarketPosition.Long) return quantity;
            if (position == MarketPosition.Short) return -quantity;
            return 0;
        }

        /// <summary>
        /// Both stop kinds map to STOP, and any type other than Limit or the two stop kinds, Market
        /// included, falls through to MARKET.
        /// </summary>
        private static TargetOrderType MapBridgeOrderType(OrderType orderType)
        {
            if (orderType == OrderType.Limit) return TargetOrderType.LIMIT;
            if (orderType == OrderType.StopMarket || orderType == OrderType.StopLimit)
                return TargetOrderType.STOP;

            return TargetOrderType.MARKET;
        }

        /// <summary>
        /// A null order gives an empty string instead of throwing.
        /// </summary>
        private static string LeaderOrderId(Order order)
        {
            return order != null ? order.Id.ToString() : string.Empty;
        }

        /// <summary>
        /// Pulls the leader order id out of a copied order's name of the form CopyTag|id|..., with
        /// an optional EXT| segment after the tag. For a tag T, "T|EXT|123|A" gives "123" and
        /// "T|456" gives "456". "T|RECONCILE" or "T|RECONCILE|x" gives an empty string, and so does
        /// any name not starting with the tag. The tag prefix check is case-sensitive, while the
        /// RECONCILE check ignores case.
        /// </summary>
        private static string CopyParentLeaderOrderId(string orderName)
        {
            if (string.IsNullOrWhiteSpace(orderName)) return string.Empty;
            const string marker = CopyTag + "|";
            if (!orderName.StartsWith(marker, StringComparison.Ordinal)) return string.Empty;
            string payload = orderName.Substring(marker.Length);
            if (payload.StartsWith("EXT|", System.StringComparison.Ordinal)) payload = payload.Substring(4);
            if (payload.Equals("RECONCILE", StringComparison.OrdinalIgnoreCase)
                || payload.StartsWith("RECONCILE|", StringComparison.OrdinalIgnoreCase)) return string.Empty;
            int closeIndex = payload.IndexOf('|');
            return closeIndex < 0 ? payload : payload.Substring(0, closeIndex);
        }

        /// <summary>
        /// A ConcurrentDictionary throws on a null key, so null ids are turned into the empty
        /// string before they are used as map keys.
        /// </summary>
        private static string MapKey(string leaderOrderId)
        {
            return leaderOrderId ?? string.Empty;
        }

        /// <summary>
        /// Settings written as !HasJsonBool || GetBool default to true only when the key is missing
        /// or lacks a literal true/false value. If "JournalEnabled" is absent the result is true,
        /// and if it is false the result is false. This method does not call Normalize, so the
        /// timeout range and the follower filtering that Normalize applies are not applied here.
        /// </summary>
        private static Nt8AccountCopierConfig ParseConfig(string json)
        {
            Nt8AccountCopierConfig config = new Nt8AccountCopierConfig
            {
                Enabled = TradeMessageJson.GetBool(json, "Enabled"),
                LeaderPlatform = TradeMessageJson.ParseEnum<BridgeLeaderPlatform>(
                    TradeMessageJson.GetString(json, "LeaderPlatform"),
                    BridgeLeaderPlatform.NT8),
                LeaderAccount = TradeMessageJson.GetString(json, "LeaderAccount"),
                AuditLogPath = TradeMessageJson.GetString(json, "AuditLogPath"),
                StatusOutputPath = TradeMessageJson.GetString(json, "StatusOutputPath"),
                CommandDirectory = TradeMessageJson.GetString(json, "CommandDirectory"),
                JournalEnabled = !HasJsonBool(json, "JournalEnabled") || TradeMessageJson.GetBool(json, "JournalEnabled"),
                ParallelSubmitEnabled = !HasJsonBool(json, "ParallelSubmitEnabled") || TradeMessageJson.GetBool(json, "ParallelSubmitEnabled"),
                ParallelSubmitTimeoutMs = (int)TradeMessageJson.GetDouble(json, "ParallelSubmitTimeoutMs"),
                OptimizeMiniMicroContracts = !HasJsonBool(json, "OptimizeMiniMicroContracts") || TradeMessageJson.GetBool(json, "OptimizeMiniMicroContracts"),
                CleanupFollowersWhenLeaderFlat = !HasJsonBool(json, "CleanupFollowersWhenLeaderFlat") || TradeMessageJson.GetBool(json, "CleanupFollowersWhenLeaderFlat"),
                LeaderFlatCleanupGraceMs = (int)TradeMessageJson.GetDouble(json, "LeaderFlatCleanupGraceMs")
            };

            // A missing or blank path falls back to the shared default location for that output.
            if (string.IsNullOrWhiteSpace(config.AuditLogPath))
            {
                config.AuditLogPath = SelriZoPaths.Nt8LogPath;
            }
            if (string.IsNullOrWhiteSpace(config.StatusOutputPath))
            {
                config.StatusOutputPath = SelriZoPaths.Nt8StatusPath;
            }
            if (string.IsNullOrWhiteSpace(config.CommandDirectory))
            {
                config.CommandDirectory = SelriZoPaths.Nt8CommandDirectory;
            }
            // A grace period of zero or less, which includes a missing value read as zero, is
            // replaced by MaxBridgeMessageAgeMs.
            if (config.LeaderFlatCleanupGraceMs <= 0)
            {
                config.LeaderFlatCleanupGraceMs = MaxBridgeMessageAgeMs;
            }

            // The greedy (.*) with Singleline captures everything from the first '[' after
            // "Followers" to the last ']' in the whole text, not just up to the matching bracket.
            Match followersMatch = Regex.Match(json, "\"Followers\"\\s*:\\s*\\[(.*)\\]", RegexOptions.Singleline);
            if (followersMatch.Success)
            {
                // The lazy match ends each follower at its first '}', so a follower entry splits
                // correctly only when it contains no nested object.
                foreach (Match followerMatch in Regex.Matches(followersMatch.Groups[1].Value, @"\{(.*?)\}", RegexOptions.Singleline))
                {
                    // The braces are stripped by the capture, so they are added back and the
                    // TradeMessageJson helpers can read the fragment as an object.
                    string followerJson = "{" + followerMatch.Groups[1].Value + "}";
                    string accountId = TradeMessageJson.GetString(followerJson, "AccountID");
                    // A follower without an AccountID is skipped entirely and never reaches the
                    // list.
                    if (string.IsNullOrWhiteSpace(accountId)) continue;

                    double multiplier = TradeMessageJson.GetDouble(followerJson, "Multiplier");
                    string resetTimeStr = TradeMessageJson.GetString(followerJson, "DailyLossResetTime");
                    string nearAction = TradeMessageJson.GetString(followerJson, "NearLimitAction");
                    string hardAction = TradeMessageJson.GetString(followerJson, "HardLimitAction");
                    string timeLockStart = TradeMessageJson.GetString(followerJson, "TimeLockStart");
                    string timeLockEnd = TradeMessageJson.GetString(followerJson, "TimeLockEnd");
                    string fridayFlattenTime = TradeMessageJson.GetString(followerJson, "FridayAutoFlattenTime");
                    string newsImpact = TradeMessageJson.GetString(followerJson, "NewsFilterImpact");
                    int newsBuffer = (int)TradeMessageJson.GetDouble(followerJson, "NewsFilterBufferMin");

                    // The defaults here differ from the class initializers. A multiplier of zero
                    // or less becomes 1. ContractLimit takes the larger of two keys, so
                    // ContractLimit 3 with MaxOpenContracts 5 gives 5. NoMixedContracts is true if
                    // either it or RoundMicroToMini is explicitly true.
                    // RequireManualApprovalForMismatches and AutoDisableNearLimit default to true
                    // when absent, while the time lock, Friday flatten and news flags stay false
                    // unless explicitly true. ExternalBracketDeferMaxMs of zero or less becomes
                    // MaxBridgeMessageAgeMs rather than the class default of 5000.
                    config.Followers.Add(new Nt8FollowerAccountConfig
                    {
                        AccountID = accountId,
                        Enabled = TradeMessageJson.GetBool(followerJson, "Enabled"),
                        Multiplier = multiplier <= 0 ? 1 : multiplier,
                        
                        DailyProfitTarget = TradeMessageJson.GetDouble(followerJson, "DailyProfitTarget"),
                        DailyMaxLoss = TradeMessageJson.GetDouble(followerJson, "DailyMaxLoss"),
                        CloseAndDisableOnDailyProfit = TradeMessageJson.GetBool(followerJson, "CloseAndDisableOnDailyProfit"),
                        CloseAndDisableOnDailyLoss = TradeMessageJson.GetBool(followerJson, "CloseAndDisableOnDailyLoss"),
                        TrailingDrawdownLimit = TradeMessageJson.GetDouble(followerJson, "TrailingDrawdownLimit"),
                        AccountBalanceFloor = TradeMessageJson.GetDouble(followerJson, "AccountBalanceFloor"),
                        DailyLossResetTime = string.IsNullOrWhiteSpace(resetTimeStr) ? "17:00" : resetTimeStr,
                        RiskWarningBuffer = TradeMessageJson.GetDouble(followerJson, "RiskWarningBuffer"),
                        ContractLimit = Math.Max(TradeMessageJson.GetDouble(followerJson, "ContractLimit"), TradeMessageJson.GetDouble(followerJson, "MaxOpenContracts")),
                        ContractWarningBuffer = TradeMessageJson.GetDouble(followerJson, "ContractWarningBuffer"),
                        MaxOpenPositions = (int)TradeMessageJson.GetDouble(followerJson, "MaxOpenPositions"),
                        AutoDisableNearLimit = !HasJsonBool(followerJson, "AutoDisableNearLimit") || TradeMessageJson.GetBool(followerJson, "AutoDisableNearLimit"),
                        NearLimitAction = string.IsNullOrWhiteSpace(nearAction) ? "DisableOnly" : nearAction,
                        HardLimitAction = string.IsNullOrWhiteSpace(hardAction) ? "FlattenAndDisable" : hardAction,
                        NoMixedContracts = (HasJsonBool(followerJson, "NoMixedContracts") && TradeMessageJson.GetBool(followerJson, "NoMixedContracts"))
                                        || (HasJsonBool(followerJson, "RoundMicroToMini") && TradeMessageJson.GetBool(followerJson, "RoundMicroToMini")),
                        MaxReconciliationDelta = TradeMessageJson.GetDouble(followerJson, "MaxReconciliationDelta"),
                        RequireManualApprovalForMismatches = !HasJsonBool(followerJson, "RequireManualApprovalForMismatches") || TradeMessageJson.GetBool(followerJson, "RequireManualApprovalForMismatches"),
                        ExternalBracketDeferMaxMs = TradeMessageJson.GetDouble(followerJson, "ExternalBracketDeferMaxMs") <= 0 ? MaxBridgeMessageAgeMs : (int)TradeMessageJson.GetDouble(followerJson, "ExternalBracketDeferMaxMs"),
                        MaxDailyTrades = (int)TradeMessageJson.GetDouble(followerJson, "MaxDailyTrades"),
                        
                        TimeLockEnabled = HasJsonBool(followerJson, "TimeLockEnabled") && TradeMessageJson.GetBool(followerJson, "TimeLockEnabled"),
                        TimeLockStart = string.IsNullOrWhiteSpace(timeLockStart) ? "09:30" : timeLockStart,
                        TimeLockEnd = string.IsNullOrWhiteSpace(timeLockEnd) ? "16:00" : timeLockEnd,
                        FridayAutoFlatten = HasJsonBool(followerJson, "FridayAutoFlatten") && TradeMessageJson.GetBool(followerJson, "FridayAutoFlatten"),
                        FridayAutoFlattenTime = string.IsNullOrWhiteSpace(fridayFlattenTime) ? "16:55" : fridayFlattenTime,
                        NewsFilterEnabled = HasJsonBool(followerJson, "NewsFilterEnabled") && TradeMessageJson.GetBool(followerJson, "NewsFilterEnabled"),
                        NewsFilterImpact = string.IsNullOrWhiteSpace(newsImpact) ? "HighOnly" : newsImpact,
                        NewsFilterBufferMin = newsBuffer <= 0 ? 2 : newsBuffer,
                        NewsFilterFlattenBefore = HasJsonBool(followerJson, "NewsFilterFlattenBefore") && TradeMessageJson.GetBool(followerJson, "NewsFilterFlattenBefore")
                    });
                }
            }

            return config;
        }

        /// <summary>
        /// Uses the Windows zone id, which applies daylight saving rules. If the zone cannot be
        /// found, a fixed UTC-4 offset is used, which equals Eastern daylight time in every season.
        /// </summary>
        private static DateTime GetNewYorkTime()
        {
            try
            {
                TimeZoneInfo tz = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                return TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.Utc, tz);
            }
            catch
            {
                return DateTime.UtcNow.AddHours(-4);
            }
        }

        /// <summary>
        /// Reads the events file on every call and returns the first qualifying event in file
        /// order, or false if none qualifies. A missing or blank file returns false without an
        /// audit line, while parse and IO exceptions are audited and also give false.
        /// </summary>
        private bool IsNearEconomicNews(string impactThreshold, int bufferMin, out string newsTitle, out DateTime newsTime)
        {
            newsTitle = string.Empty;
            newsTime = DateTime.MinValue;

            try
            {
                string eventsPath = SelriZoPaths.NewsEventsPath;
                if (!File.Exists(eventsPath)) return false;

                string json = File.ReadAllText(eventsPath);
                if (string.IsNullOrWhiteSpace(json)) return false;

                // Matches only brace-free objects, so each nested object is matched on its own and
                // an enclosing object with nested parts is not matched.
                MatchCollection eventMatches = Regex.Matches(json, @"\{[^{}]+\}");
                DateTime nowUtc = DateTime.UtcNow;
                TimeSpan bufferSpan = TimeSpan.FromMinutes(bufferMin);

                foreach (Match match in eventMatches)
                {
                    string eventStr = match.Value;
                    Match currMatch = Regex.Match(eventStr, @"""Currency""\s*:\s*""([^""]+)""");
                    string currency = currMatch.Success ? currMatch.Groups[1].Value : string.Empty;
                    // Events in any currency other than USD, and events with no Currency field,
                    // are ignored.
                    if (!string.Equals(currency, "USD", StringComparison.OrdinalIgnoreCase)) continue;

                    Match impactMatch = Regex.Match(eventStr, @"""Impact""\s*:\s*""([^""]+)""");
                    string impact = impactMatch.Success ? impactMatch.Groups[1].Value : string.Empty;

                    bool highMatch = string.Equals(impact, "High", StringComparison.OrdinalIgnoreCase);
                    // High always qualifies. Medium qualifies whenever the threshold is anything
                    // other than "HighOnly" (case-insensitive), so "HighAndMedium" or even an
                    // empty threshold lets Medium through.
                    bool medMatch = string.Equals(impactThreshold, "HighOnly", StringComparison.OrdinalIgnoreCase) == false &&
                                    string.Equals(impact, "Medium", StringComparison.OrdinalIgnoreCase);

                    if (!highMatch && !medMatch) continue;

                    Match timeMatch = Regex.Match(eventStr, @"""Time""\s*:\s*""([^""]+)""");
                    if (!timeMatch.Success) continue;

                    DateTimeOffset eventOffset;
                    // An event whose Time field is missing or unparseable is skipped. A time with
                    // no offset is read by DateTimeOffset.TryParse using the local machine's
                    // offset.
                    if (!DateTimeOffset.TryParse(timeMatch.Groups[1].Value, out eventOffset)) continue;

                    DateTime eventUtc = eventOffset.UtcDateTime;
                    // The window is inclusive on both ends: with a 2-minute buffer and an event at
                    // 14:30 UTC, any time from 14:28:00 through 14:32:00 matches.
                    if (nowUtc >= eventUtc - bufferSpan && nowUtc <= eventUtc + bufferSpan)
                    {
                        Match titleMatch = Regex.Match(eventStr, @"""Title""\s*:\s*""([^""]+)""");
                        newsTitle = titleMatch.Success ? titleMatch.Groups[1].Value : "USD Economic News";
                        newsTime = eventUtc;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Audit("RISK_NEWS_FILTER_ERROR error=" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Only a literal true or false counts, so a quoted "true" or a number is treated as
        /// absent. IgnoreCase applies to the key name too, and the search covers the whole text,
        /// including nested objects.
        /// </summary>
        private static bool HasJsonBool(string json, string name)
        {
            return Regex.IsMatch(json ?? string.Empty, "\"" + Regex.Escape(name) + "\"\\s*:\\s*(true|false)", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Recognizes disable reasons by their fixed text prefix, ignoring case; null or blank
        /// reasons are not news reasons.
        /// </summary>
        private static bool IsNewsDisableReason(string reason)
        {
            return !string.IsNullOrWhiteSpace(reason) &&
                (reason.StartsWith("News filter active:", StringComparison.OrdinalIgnoreCase) ||
                 reason.StartsWith("Auto-flatten before news:", StringComparison.OrdinalIgnoreCase));
        }

        private sealed class Nt8AccountCopierConfig
        {
            public bool Enabled { get; set; }
            public BridgeLeaderPlatform LeaderPlatform { get; set; }
            public string LeaderAccount { get; set; } = string.Empty;
            public string AuditLogPath { get; set; } = SelriZoPaths.Nt8LogPath;
            public string StatusOutputPath { get; set; } = SelriZoPaths.Nt8StatusPath;
            public string CommandDirectory { get; set; } = SelriZoPaths.Nt8CommandDirectory;
            public bool JournalEnabled { get; set; } = true;
            public bool ParallelSubmitEnabled { get; set; } = true;
            public int ParallelSubmitTimeoutMs { get; set; } = 1000;
            public bool OptimizeMiniMicroContracts { get; set; } = true;
            public bool CleanupFollowersWhenLeaderFlat { get; set; } = true;
            public int LeaderFlatCleanupGraceMs { get; set; } = MaxBridgeMessageAgeMs;
            public List<Nt8FollowerAccountConfig> Followers { get; set; } = new List<Nt8FollowerAccountConfig>();

            /// <summary>
            /// Puts the timeout in the range 100 to 10000 ms: 0 or negative becomes 1000, 50
            /// becomes 100, and 20000 becomes 10000. It also drops null followers, blank account
            /// ids and non-positive multipliers.
            /// </summary>
            public void Normalize()
            {
                if (ParallelSubmitTimeoutMs <= 0) ParallelSubmitTimeoutMs = 1000;
                if (ParallelSubmitTimeoutMs < 100) ParallelSubmitTimeoutMs = 100;
                if (ParallelSubmitTimeoutMs > 10000) ParallelSubmitTimeoutMs = 10000;

                if (Followers == null)
                {
                    Followers = new List<Nt8FollowerAccountConfig>();
                }

                Followers = Followers
                    .Where(f => f != null && !string.IsNullOrWhiteSpace(f.AccountID) && f.Multiplier > 0)
                    .ToList();
            }
        }

        /// <summary>
        /// These initializers apply only when a follower is built without ParseConfig. ParseConfig
        /// reads CloseAndDisableOnDailyProfit and CloseAndDisableOnDailyLoss straight from GetBool,
        /// ignoring the true defaults here, and ExternalBracketDeferMaxMs falls back to
        /// MaxBridgeMessageAgeMs instead of 5000.
        /// </summary>
        private sealed class Nt8FollowerAccountConfig
        {
            public string AccountID { get; set; } = string.Empty;
            public bool Enabled { get; set; }
            public double Multiplier { get; set; } = 1;
            public double DailyProfitTarget { get; set; }
            public double DailyMaxLoss { get; set; }
            public bool CloseAndDisableOnDailyProfit { get; set; } = true;
            public bool CloseAndDisableOnDailyLoss { get; set; } = true;
            public double TrailingDrawdownLimit { get; set; }
            public double AccountBalanceFloor { get; set; }
            public string DailyLossResetTime { get; set; } = "17:00";
            public double RiskWarningBuffer { get; set; }
            public double ContractLimit { get; set; }
            public double ContractWarningBuffer { get; set; }
            public int MaxOpenPositions { get; set; }
            public bool AutoDisableNearLimit { get; set; } = true;
            public string NearLimitAction { get; set; } = "DisableOnly";
            public string HardLimitAction { get; set; } = "FlattenAndDisable";
            public bool NoMixedContracts { get; set; }
            public double MaxReconciliationDelta { get; set; }
            public int ExternalBracketDeferMaxMs { get; set; } = 5000;
            public bool RequireManualApprovalForMismatches { get; set; } = true;
            public int MaxDailyTrades { get; set; }
            public bool TimeLockEnabled { get; set; }
            public string TimeLockStart { get; set; } = "09:30";
            public string TimeLockEnd { get; set; } = "16:00";
            public bool FridayAutoFlatten { get; set; }
            public string FridayAutoFlattenTime { get; set; } = "16:55";
            public bool NewsFilterEnabled { get; set; }
            public string NewsFilterImpact { get; set; } = "HighOnly";
            public int NewsFilterBufferMin { get; set; } = 2;
            public bool NewsFilterFlattenBefore { get; set; }
        }

        private sealed partial class OrderSnapshot
        {
            /// <summary>
            /// Only the order type is read from the order itself; prices, quantity and state come
            /// from the arguments, so a snapshot can hold values other than the order's current
            /// ones. A null order throws here.
            /// </summary>
            public OrderSnapshot(Order order, double limitPrice, double stopPrice, int quantity, OrderState state)
            {
                OrderType = order.OrderType;
                LimitPrice = limitPrice;
                StopPrice = stopPrice;
                Quantity = quantity;
                State = state;
            }

            public OrderType OrderType { get; }
            public double LimitPrice { get; }
            public double StopPrice { get; }
            public int Quantity { get; }
            public OrderState State { get; }
        }

        private sealed class AuditLogEntry
        {
            public string Path { get; set; }
            public string Line { get; set; }
        }

        /// <summary>
        /// Static, so every instance of the add-on in the process shares this queue and the flag
        /// below.
        /// </summary>
        private static readonly ConcurrentQueue<AuditLogEntry> auditQueue = new ConcurrentQueue<AuditLogEntry>();
        private static int isAuditWriting = 0;

        /// <summary>
        /// Runs only while isActive is nonzero; CompareExchange with equal arguments serves as an
        /// atomic read.
        /// </summary>
        private void CheckDeferredBracketLegs()
        {
            if (Interlocked.CompareExchange(ref isActive, 0, 0) == 0) return;

            List<DeferredBracketLeg> toSubmit = new List<DeferredBracketLeg>();
            List<DeferredBracketLeg> toExpire = new List<DeferredBracketLeg>();

            // Each leg is sorted under the lock. If the follower has a nonzero net position on the
            // leg's instrument (beyond a 1e-7 tolerance), the leg is submitted whatever its age.
            // If the follower is flat and the leg is older than its limit, it expires. Otherwise
            // it stays queued. For example, a flat leg created 6000 ms ago with a 5000 ms limit
            // expires, while the same leg with a one-lot position is submitted.
            lock (deferredLock)
            {
                if (deferredBracketLegs.Count == 0) return;
                long nowTicks = DateTime.UtcNow.Ticks;

                foreach (var deferred in deferredBracketLegs)
                {
                    if (Math.Abs(GetNetPosition(deferred.FollowerAccount, deferred.Leg.Instrument)) > 0.0000001)
                    {
                        toSubmit.Add(deferred);
                        continue;
                    }

                    double ageMs = TimeSpan.FromTicks(nowTicks - deferred.CreatedTicks).TotalMilliseconds;
                    // A limit of zero or less falls back to MaxBridgeMessageAgeMs.
                    int deferredMax = deferred.Follower.ExternalBracketDeferMaxMs <= 0 ? MaxBridgeMessageAgeMs : deferred.Follower.ExternalBracketDeferMaxMs;
                    if (ageMs > deferredMax)
                    {
                        toExpire.Add(deferred);
                    }
                }

                // Removal runs after the loop because changing a List while a foreach walks it
                // throws InvalidOperationException.
                foreach (var deferred in toSubmit)
                {
                    deferredBracketLegs.Remove(deferred);
                }
                foreach (var deferred in toExpire)
                {
                    deferredBracketLegs.Remove(deferred);
                }
            }

            // Submission and audit run after the lock is released, so SubmitExternalLeg never
            // executes while deferredLock is held.
            foreach (var deferred in toSubmit)
            {
                Audit("DEFERRED_BRACKET_SUBMIT follower=" + deferred.Follower.AccountID + " leaderOrder=" + deferred.Message.LeaderOrderID + " instrument=" + deferred.Leg.Instrument.FullName);
                SubmitExternalLeg(deferred.Message, deferred.Follower, deferred.FollowerAccount, deferred.Leg);
            }

            // Expired legs are only audited and dropped; nothing is submitted for them.
            foreach (var deferred in toExpire)
            {
                Audit("DEFERRED_BRACKET_TIMEOUT follower=" + deferred.Follower.AccountID + " leaderOrder=" + deferred.Message.LeaderOrderID + " instrument=" + deferred.Leg.Instrument.FullName);
            }
        }
        /// <summary>
        /// CheckDeferredBracketLegs reads and changes this list only while holding deferredLock.
        /// </summary>
        private readonly List<DeferredBracketLeg> deferredBracketLegs = new List<DeferredBracketLeg>();
        private readonly object deferredLock = new object();
    }
}
