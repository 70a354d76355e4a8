/*
 * Turns a leader order or an external trade message into follower order legs, submits and cancels
 * those legs, and runs a repeated risk check for each follower. Quantities are scaled by each
 * follower's multiplier. When mini/micro optimization is on and the contract family is known, the
 * quantity is also split into mini and micro legs on sibling instruments. External symbols are
 * normalized from futures month codes into the "ROOT MM-YY" name form before instrument lookup.
 * Orders are submitted in one batch per follower account, falling back to one order at a time, and
 * follower OCO ids come from ocoIdMap so related legs share one id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NinjaTrader.Cbi;
using SelriZo.Shared;
using OrderAction = NinjaTrader.Cbi.OrderAction;

namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Returns the number of orders whose Submit call did not throw, counting both batch
        /// successes and single-order fallback successes.
        /// </summary>
        private int SubmitPreparedFollowerLegsBatched(IEnumerable<FollowerSubmitPlan> plans, string auditPrefix)
        {
            // Plans with no account or no copied order are dropped here, so a null or empty input
            // returns 0 without calling any account.
            var safePlans = (plans ?? Enumerable.Empty<FollowerSubmitPlan>())
                .Where(plan => plan != null && plan.FollowerAccount != null && plan.CopiedOrder != null)
                .ToArray();
            if (safePlans.Length == 0)
            {
                return 0;
            }

            var submitted = 0;
            // Grouping sends each follower account a single Submit call for all its legs, rather
            // than one call per order.
            foreach (var byAccount in safePlans.GroupBy(plan => plan.FollowerAccount))
            {
                var account = byAccount.Key;
                var accountPlans = byAccount.ToArray();
                var copiedOrders = accountPlans.Select(plan => plan.CopiedOrder).ToArray();
                try
                {
                    var submitStopwatch = Stopwatch.StartNew();
                    // The elapsed time measured around this call covers the whole batch, so every
                    // order in the group is recorded with the same submit time.
                    account.Submit(copiedOrders);
                    submitStopwatch.Stop();

                    // The mapping is stored only after Submit returns, so leader orders map only
                    // to follower orders that were actually handed to the account.
                    foreach (var accountPlan in accountPlans)
                    {
                        RememberLocalSubmitMs(accountPlan.CopiedOrder, submitStopwatch.Elapsed.TotalMilliseconds);
                        StoreMapping(accountPlan.LeaderOrderId, accountPlan.FollowerAccountId, accountPlan.CopiedOrder);
                    }
                    submitted += accountPlans.Length;
                    Audit(auditPrefix + "_BATCH account=" + account.Name
                        + " orders=" + accountPlans.Length.ToString()
                        + " leaderOrders=" + string.Join(",", accountPlans.Select(plan => plan.LeaderOrderId).Distinct().ToArray())
                        + " submitMs=" + submitStopwatch.ElapsedMilliseconds.ToString());
                }
                catch (Exception ex)
                {
                    Audit(auditPrefix + "_BATCH_ERROR account=" + account.Name
                        + " orders=" + accountPlans.Length.ToString()
                        + " error=" + ex.Message
                        + " fallback=single_order");
                    // When the batch throws, every plan in the group is retried on its own, each
                    // with its own try/catch. One bad order then fails alone instead of blocking
                    // the others.
                    foreach (var accountPlan in accountPlans)
                    {
                        if (SubmitPreparedFollowerLeg(accountPlan, auditPrefix + "_FALLBACK")) submitted++;
                    }
                }
            }
            return submitted;
        }

        /// <summary>
        /// Submits one plan, records its submit time and leader mapping, and audits it. Returns
        /// false for an incomplete plan or a thrown exception, and true otherwise.
        /// </summary>
        private bool SubmitPreparedFollowerLeg(FollowerSubmitPlan plan, string auditPrefix)
        {
            if (plan == null || plan.FollowerAccount == null || plan.CopiedOrder == null) return false;
            try
            {
                var submitStopwatch = Stopwatch.StartNew();
                plan.FollowerAccount.Submit(new[] { plan.CopiedOrder });
                submitStopwatch.Stop();
                RememberLocalSubmitMs(plan.CopiedOrder, submitStopwatch.Elapsed.TotalMilliseconds);
                StoreMapping(plan.LeaderOrderId, plan.FollowerAccountId, plan.CopiedOrder);
                Audit(auditPrefix
                    + " follower=" + plan.FollowerAccountId
                    + " leaderOrder=" + plan.LeaderOrderId
                    + " copiedOrder=" + plan.CopiedOrder.Id
                    + " instrument=" + plan.InstrumentFullName
                    + " qty=" + plan.Quantity
                    + " type=" + plan.OrderType
                    + " submitMs=" + submitStopwatch.ElapsedMilliseconds);
                return true;
            }
            catch (Exception ex)
            {
                // The exception is caught and audited, not rethrown, so the batch fallback loop
                // moves on to the next plan.
                Audit(auditPrefix + "_ERROR follower=" + plan.FollowerAccountId
                    + " leaderOrder=" + plan.LeaderOrderId + " error=" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Records the submit time under both the broker OrderId string and the numeric Id as text,
        /// so GetLocalSubmitMs can find it by whichever id is set at lookup time.
        /// </summary>
        private void RememberLocalSubmitMs(Order order, double elapsedMs)
        {
            // Non-positive times are never stored, which lets GetLocalSubmitMs use 0 to mean "not
            // recorded".
            if (order == null || elapsedMs <= 0) return;
            if (!string.IsNullOrWhiteSpace(order.OrderId))
            {
                localSubmitMsByOrderId[order.OrderId] = elapsedMs;
            }
            if (order.Id != 0)
            {
                localSubmitMsByOrderId[order.Id.ToString()] = elapsedMs;
            }
        }

        /// <summary>
        /// Looks up the string OrderId first, then the numeric Id, and returns 0 when neither key
        /// was stored.
        /// </summary>
        private double GetLocalSubmitMs(Order order)
        {
            if (order == null) return 0;
            double value;
            if (!string.IsNullOrWhiteSpace(order.OrderId) && localSubmitMsByOrderId.TryGetValue(order.OrderId, out value))
            {
                return value;
            }
            if (order.Id != 0 && localSubmitMsByOrderId.TryGetValue(order.Id.ToString(), out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Cancels each referenced follower order that is still working, on that order's own
        /// account. A failure on one order is audited and does not stop the loop over the rest.
        /// </summary>
        private void CancelFollowerRefs(string leaderOrderId, IEnumerable<FollowerOrderRef> refs, string auditPrefix)
        {
            foreach (var item in refs)
            {
                var order = item.Order;
                // Orders that are null or no longer working (for example filled or already
                // cancelled) are skipped, so no cancel is sent for them.
                if (order == null || !IsWorkingState(order.OrderState)) continue;
                try
                {
                    order.Account.Cancel(new[] { order });
                    Audit(auditPrefix + " follower=" + item.FollowerAccountId + " leaderOrder=" + leaderOrderId + " copiedOrder=" + order.Id);
                }
                catch (Exception ex)
                {
                    Audit(auditPrefix + "_ERROR follower=" + item.FollowerAccountId + " leaderOrder=" + leaderOrderId + " error=" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds the follower legs for a leader order and audits the plan. The result is either
        /// one leg on the leader's instrument, or up to two legs split into mini and micro
        /// contracts of the same family.
        /// </summary>
        private IReadOnlyList<ScaledNt8Leg> BuildScaledLegs(Order leaderOrder, OrderSnapshot snapshot, Nt8FollowerAccountConfig follower)
        {
            var instrument = leaderOrder.Instrument;
            var master = instrument.MasterInstrument.Name;
            var fullName = instrument.FullName;
            ContractFamily contractFamily;
            bool isMicro;
            // With no config, optimization turned off, or a master name with no contract family,
            // the leader's instrument is kept and only the quantity is scaled.
            if (config == null || !config.OptimizeMiniMicroContracts || !TryGetContractFamily(master, out contractFamily, out isMicro))
            {
                // For example, a leader quantity of 3 with multiplier 0.5 gives 1.5 before
                // FloorContracts. A result of 0 produces no legs, but the plan is still audited.
                var qty = FloorContracts(snapshot.Quantity * follower.Multiplier);
                var legs = qty > 0 ? new[] { new ScaledNt8Leg(instrument, qty) } : Array.Empty<ScaledNt8Leg>();
                Audit("SCALING_PLAN follower=" + follower.AccountID
                    + " leaderOrder=" + LeaderOrderId(leaderOrder)
                    + " source=" + fullName + "x" + snapshot.Quantity
                    + " multiplier=" + follower.Multiplier.ToString("0.########", CultureInfo.InvariantCulture)
                    + " target=" + DescribeLegs(legs));
                return legs;
            }

            // The quantity is expressed in micro units: a micro source is used as is, and a mini
            // source is multiplied by MicroPerMini. For example, with MicroPerMini 10, 3 minis at
            // multiplier 0.5 give 15 micro units.
            var rawMicroQuantity = FloorContracts(snapshot.Quantity * follower.Multiplier * (isMicro ? 1d : contractFamily.MicroPerMini));
            // This return happens before the audit, so a plan that scales to zero here leaves no
            // SCALING_PLAN entry.
            if (rawMicroQuantity <= 0) return Array.Empty<ScaledNt8Leg>();

            // Splits the micro units into whole minis plus leftover micros. Continuing the
            // example, 15 units with MicroPerMini 10 give 1 mini and 5 micros.
            var scaledMinis = (int)Math.Floor(rawMicroQuantity / contractFamily.MicroPerMini);
            var scaledMicros = (int)(rawMicroQuantity - scaledMinis * contractFamily.MicroPerMini);
            var result = new List<ScaledNt8Leg>(2);
            // When the follower forbids mixed contracts, only one contract type is sent. Leftover
            // micros round the minis up or are dropped, and micros are used alone only when there
            // are no whole minis.
            if (follower.NoMixedContracts)
            {
                if (scaledMinis > 0)
                {
                    // Rounds half up. In the example, 5 leftover micros is at least 10/2, so the
                    // follower gets 2 minis. With 4 leftover micros it would get 1 mini.
                    if (scaledMicros >= contractFamily.MicroPerMini / 2d) scaledMinis++;
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MiniSymbol), scaledMinis));
                }
                else if (scaledMicros > 0)
                {
                    // Reached only when there are no whole minis. For example, 8 micro units with
                    // MicroPerMini 10 stay as 8 micros and are not rounded up to a mini.
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MicroSymbol), scaledMicros));
                }
            }
            else
            {
                // Mixed mode sends both legs. In the example, that is 1 mini plus 5 micros.
                if (scaledMinis > 0)
                {
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MiniSymbol), scaledMinis));
                }
                if (scaledMicros > 0)
                {
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MicroSymbol), scaledMicros));
                }
            }

            // Drops any leg whose sibling instrument could not be resolved, so the audit and the
            // caller see only legs that can be submitted.
            var legsForAudit = result.Where(x => x.Instrument != null && x.Quantity > 0).ToArray();
            Audit("SCALING_PLAN follower=" + follower.AccountID
                + " leaderOrder=" + LeaderOrderId(leaderOrder)
                + " source=" + fullName + "x" + snapshot.Quantity
                + " multiplier=" + follower.Multiplier.ToString("0.########", CultureInfo.InvariantCulture)
                + " target=" + DescribeLegs(legsForAudit));
            return legsForAudit;
        }

        /// <summary>
        /// Same scaling rules as the leader-order overload, but the input is an external
        /// TradeMessage. It also resolves the message's symbol first, and it audits only the symbol
        /// resolution, not the scaling plan.
        /// </summary>
        private IReadOnlyList<ScaledNt8Leg> BuildScaledLegs(TradeMessage message, Nt8FollowerAccountConfig follower)
        {
            var instrument = ResolveExternalNt8Instrument(message.Instrument);
            // An unresolved symbol is audited as a miss and yields no legs, so nothing is copied
            // for that message.
            if (instrument == null)
            {
                Audit("REVERSE_SYMBOL_MISS symbol=" + message.Instrument + " leaderOrder=" + message.LeaderOrderID);
                return Array.Empty<ScaledNt8Leg>();
            }
            var master = instrument.MasterInstrument.Name;
            var fullName = instrument.FullName;
            Audit("REVERSE_SYMBOL_RESOLVE raw=" + message.Instrument + " resolved=" + fullName + " master=" + master + " leaderOrder=" + message.LeaderOrderID);
            ContractFamily contractFamily;
            bool isMicro;
            if (config == null || !config.OptimizeMiniMicroContracts || !TryGetContractFamily(master, out contractFamily, out isMicro))
            {
                var qty = FloorContracts(message.Quantity * follower.Multiplier);
                if (qty <= 0) return Array.Empty<ScaledNt8Leg>();
                return new[] { new ScaledNt8Leg(instrument, qty) };
            }

            var rawMicroQuantity = FloorContracts(message.Quantity * follower.Multiplier * (isMicro ? 1d : contractFamily.MicroPerMini));
            if (rawMicroQuantity <= 0) return Array.Empty<ScaledNt8Leg>();

            var scaledMinis = (int)Math.Floor(rawMicroQuantity / contractFamily.MicroPerMini);
            var scaledMicros = (int)(rawMicroQuantity - scaledMinis * contractFamily.MicroPerMini);
            var result = new List<ScaledNt8Leg>(2);
            if (follower.NoMixedContracts)
            {
                if (scaledMinis > 0)
                {
                    if (scaledMicros >= contractFamily.MicroPerMini / 2d) scaledMinis++;
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MiniSymbol), scaledMinis));
                }
                else if (scaledMicros > 0)
                {
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MicroSymbol), scaledMicros));
                }
            }
            else
            {
                if (scaledMinis > 0)
                {
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MiniSymbol), scaledMinis));
                }
                if (scaledMicros > 0)
                {
                    result.Add(new ScaledNt8Leg(ResolveSiblingInstrument(fullName, master, contractFamily.MicroSymbol), scaledMicros));
                }
            }

            return result.Where(x => x.Instrument != null && x.Quantity > 0).ToArray();
        }

        /// <summary>
        /// Builds the sibling contract's name by replacing the source master prefix in the full
        /// name. For example, "ES 12-25" with target "MES" becomes "MES 12-25". This expects the
        /// full name to start with the source master.
        /// </summary>
        private Instrument ResolveSiblingInstrument(string sourceFullName, string sourceMaster, string targetMaster)
        {
            // When the target is the source's own family member, the original full name is looked
            // up directly.
            if (sourceMaster.Equals(targetMaster, StringComparison.OrdinalIgnoreCase))
            {
                return Instrument.GetInstrument(sourceFullName, true);
            }
            var expanded = targetMaster + sourceFullName.Substring(sourceMaster.Length);
            var instrument = Instrument.GetInstrument(expanded, true);
            if (instrument != null) return instrument;
            // Fuzzy lookup is tried only when the exact name lookup returns null.
            return Instrument.GetInstrumentFuzzy(expanded);
        }

        /// <summary>
        /// Resolves an external symbol to an instrument. It first applies the shared symbol map,
        /// then tries each name candidate with an exact lookup followed by a fuzzy one, and accepts
        /// only instruments that pass IsUsableNt8Instrument. Returns null when every candidate
        /// fails.
        /// </summary>
        private Instrument ResolveExternalNt8Instrument(string externalSymbol)
        {
            var mapped = SelriZoSymbolMaps.Resolve("Quantower", string.Empty, "NT8", externalSymbol);
            if (!mapped.Equals(externalSymbol ?? string.Empty, System.StringComparison.OrdinalIgnoreCase))
            {
                Audit("REVERSE_SYMBOL_MAP raw=" + externalSymbol + " mapped=" + mapped);
            }
            // Candidates are tried in the order they are yielded, so normalized futures names are
            // preferred over the raw text.
            foreach (var candidateRaw in BuildNt8InstrumentCandidates(mapped))
            {
                var instrument = Instrument.GetInstrument(candidateRaw, true);
                if (IsUsableNt8Instrument(instrument))
                {
                    return instrument;
                }

                var fuzzy = Instrument.GetInstrumentFuzzy(candidateRaw);
                if (IsUsableNt8Instrument(fuzzy))
                {
                    return fuzzy;
                }
            }

            // The unmapped symbol is tried only when the map changed it. Otherwise this would
            // repeat the same candidates.
            if (!mapped.Equals(externalSymbol ?? string.Empty, System.StringComparison.OrdinalIgnoreCase))
            {
                foreach (var candidateRaw in BuildNt8InstrumentCandidates(externalSymbol))
                {
                    var instrument = Instrument.GetInstrument(candidateRaw, true);
                    if (IsUsableNt8Instrument(instrument))
                    {
                        return instrument;
                    }

                    var fuzzy = Instrument.GetInstrumentFuzzy(candidateRaw);
                    if (IsUsableNt8Instrument(fuzzy))
                    {
                        return fuzzy;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily yields candidate instrument names in order: the normalized futures name, then a
        /// normalized exchange-stripped form if it differs, then the raw text unless it looks like
        /// a feed symbol.
        /// </summary>
        private static IEnumerable<string> BuildNt8InstrumentCandidates(string externalSymbol)
        {
            var raw = (externalSymbol ?? string.Empty).Trim();
            // A null, empty or blank symbol yields no candidates, which makes the caller return
            // null.
            if (string.IsNullOrWhiteSpace(raw)) yield break;

            string normalized;
            if (TryNormalizeExternalFuturesSymbol(raw, out normalized))
            {
                yield return normalized;
            }

            var stripped = StripExternalExchange(raw);
            string normalizedStripped;
            if (!stripped.Equals(raw, StringComparison.OrdinalIgnoreCase)
                && TryNormalizeExternalFuturesSymbol(stripped, out normalizedStripped)
                && !normalizedStripped.Equals(normalized, StringComparison.OrdinalIgnoreCase))
            {
                yield return normalizedStripped;
            }

            // Raw text containing ':' or starting with '/' is not offered as a name, because only
            // its normalized form is used.
            if (!LooksLikeExternalFeedSymbol(raw))
            {
                yield return raw;
            }
        }

        /// <summary>
        /// Converts a code such as "/ESZ5:XCME" into "ES 12-25": the exchange suffix and leading
        /// '/' are removed, whitespace is dropped, the text is upper-cased, and the root, month
        /// letter and year digits are split apart.
        /// </summary>
        private static bool TryNormalizeExternalFuturesSymbol(string externalSymbol, out string nt8FullName)
        {
            nt8FullName = string.Empty;
            var symbol = StripExternalExchange(externalSymbol).Trim();
            symbol = Regex.Replace(symbol.Trim().TrimStart('/'), @"\s+", string.Empty).ToUpperInvariant();
            // The root match is greedy but backtracks, so "MNQH25" splits into MNQ, H and 25, and
            // "M2KU5" into M2K, U and 5. Input without a trailing month letter and 1 to 4 digits
            // fails.
            var match = Regex.Match(symbol, @"^([A-Z0-9]+)([FGHJKMNQUVXZ])(\d{1,4})$");
            if (!match.Success) return false;

            var root = NormalizeExternalRootAlias(match.Groups[1].Value);
            if (string.IsNullOrWhiteSpace(root)) return false;

            var month = MonthCodeToNumber(match.Groups[2].Value[0]);
            if (month <= 0) return false;

            var monthYear = match.Groups[3].Value;
            // A single year digit is prefixed with "2" (so "5" becomes "25"). Longer digit runs
            // keep their last two digits, so "2025" also becomes "25".
            var yearSuffix = monthYear.Length == 1 ? "2" + monthYear : monthYear.Substring(monthYear.Length - 2);
            nt8FullName = root + " " + month.ToString("00", CultureInfo.InvariantCulture) + "-" + yearSuffix;
            return true;
        }

        /// <summary>
        /// Keeps only the text before the first colon, so "ESZ5:XCME" becomes "ESZ5". Text without
        /// a colon is just trimmed.
        /// </summary>
        private static string StripExternalExchange(string symbol)
        {
            var text = (symbol ?? string.Empty).Trim();
            var idx = text.IndexOf(':');
            if (idx >= 0)
            {
                text = text.Substring(0, idx);
            }
            return text.Trim();
        }

        private static bool LooksLikeExternalFeedSymbol(string symbol)
        {
            var text = symbol ?? string.Empty;
            return text.IndexOf(':') >= 0 || text.StartsWith("/", System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Maps the roots EP to ES and ENQ to NQ. Every other root, listed or not, is returned
        /// upper-cased.
        /// </summary>
        private static string NormalizeExternalRootAlias(string root)
        {
            switch ((root ?? string.Empty).ToUpperInvariant())
            {
                case "EP":
                    return "ES";
                case "ENQ":
                    return "NQ";
                case "ES":
                case "NQ":
                case "YM":
                case "MNQ":
                case "MES":
                case "MYM":
                case "RTY":
                case "M2K":
                    return root.ToUpperInvariant();
                default:
                    return root.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Position in the month-letter sequence plus one, so F is 1, H is 3 and Z is 12. Any other
        /// letter returns 0, which the caller treats as a failed match.
        /// </summary>
        private static int MonthCodeToNumber(char monthCode)
        {
            var codes = "FGHJKMNQUVXZ";
            var pos = codes.IndexOf(char.ToUpperInvariant(monthCode));
            return pos >= 0 ? pos + 1 : 0;
        }

        /// <summary>
        /// Rejects a missing instrument or master, a blank master name, and masters named by any of
        /// the four listed codes. This stops a fuzzy lookup from being accepted when it lands on
        /// one of those names.
        /// </summary>
        private static bool IsUsableNt8Instrument(Instrument instrument)
        {
            if (instrument == null || instrument.MasterInstrument == null)
            {
                return false;
            }

            var master = instrument.MasterInstrument.Name;
            return !string.IsNullOrWhiteSpace(master)
                && !master.Equals("XCME", StringComparison.OrdinalIgnoreCase)
                && !master.Equals("XCBT", StringComparison.OrdinalIgnoreCase)
                && !master.Equals("XNYM", StringComparison.OrdinalIgnoreCase)
                && !master.Equals("XCEC", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns an empty OCO when the leader order has none. Otherwise it returns a follower OCO
        /// id that is reused for every leg with the same follower, instrument master and leader
        /// OCO.
        /// </summary>
        private string BuildFollowerOco(Order leaderOrder, Nt8FollowerAccountConfig follower, Instrument instrument)
        {
            if (string.IsNullOrWhiteSpace(leaderOrder.Oco)) return string.Empty;
            // The master name is part of the key, so mini and micro legs copied from one leader
            // OCO group get different follower OCO ids.
            var key = follower.AccountID + "|" + (instrument?.MasterInstrument?.Name ?? "UNKNOWN") + "|" + leaderOrder.Oco;
            // Ids are built from instanceTag plus an interlocked counter, so each new key within
            // this instance gets a new number.
            return ocoIdMap.GetOrAdd(key, _ => "O_" + instanceTag + "_" + Interlocked.Increment(ref ocoCounter));
        }

        /// <summary>
        /// Removes the cached follower OCO id. The instrument must be the one used when the id was
        /// built, or the key will not match and nothing is removed.
        /// </summary>
        private void RemoveFollowerOco(Order leaderOrder, Nt8FollowerAccountConfig follower, Instrument instrument, string reason)
        {
            if (leaderOrder == null || follower == null || string.IsNullOrWhiteSpace(leaderOrder.Oco))
            {
                return;
            }

            var key = follower.AccountID + "|" + (instrument?.MasterInstrument?.Name ?? "UNKNOWN") + "|" + leaderOrder.Oco;
            string copiedOco;
            if (ocoIdMap.TryRemove(key, out copiedOco))
            {
                Audit("OCO_CACHE_REMOVE follower=" + follower.AccountID
                    + " leaderOco=" + leaderOrder.Oco
                    + " instrument=" + (instrument?.FullName ?? "UNKNOWN")
                    + " oco=" + copiedOco
                    + " reason=" + reason);
            }
        }

        /// <summary>
        /// Same keying as BuildFollowerOco, but the group comes from ParentLeaderOrderID. Messages
        /// with no parent get no OCO.
        /// </summary>
        private string BuildExternalFollowerOco(TradeMessage message, Nt8FollowerAccountConfig follower, Instrument instrument)
        {
            if (string.IsNullOrWhiteSpace(message.ParentLeaderOrderID)) return string.Empty;
            var key = follower.AccountID + "|" + (instrument?.MasterInstrument?.Name ?? "UNKNOWN") + "|" + message.ParentLeaderOrderID;
            return ocoIdMap.GetOrAdd(key, _ => "O_" + instanceTag + "_" + Interlocked.Increment(ref ocoCounter));
        }

        /// <summary>
        /// Only "SELL" or "SHORT", in any case, map to Sell. Null, empty or any other side maps to
        /// Buy.
        /// </summary>
        private static OrderAction MapNt8Action(string side)
        {
            return string.Equals(side ?? string.Empty, "SELL", StringComparison.OrdinalIgnoreCase)
                || string.Equals(side ?? string.Empty, "SHORT", StringComparison.OrdinalIgnoreCase)
                ? OrderAction.Sell
                : OrderAction.Buy;
        }

        /// <summary>
        /// LIMIT maps to Limit and STOP maps to StopMarket. Every other target type is sent as
        /// Market.
        /// </summary>
        private static NinjaTrader.Cbi.OrderType MapNt8OrderType(TargetOrderType orderType)
        {
            if (orderType == TargetOrderType.LIMIT) return NinjaTrader.Cbi.OrderType.Limit;
            if (orderType == TargetOrderType.STOP) return NinjaTrader.Cbi.OrderType.StopMarket;
            return NinjaTrader.Cbi.OrderType.Market;
        }

        /// <summary>
        /// Runs the follower risk rules in order: Friday flatten, news filter, status update, then
        /// lock reconciliation. Daily profit/loss and trailing drawdown checks run only for
        /// followers that are not locked.
        /// </summary>
        private void RiskCheck()
        {
            // Does nothing while the copier is inactive or has no config. isActive is read with
            // Volatile because it can be changed from another thread.
            if (Volatile.Read(ref isActive) == 0 || config == null) return;

            foreach (var follower in GetFollowers())
            {
                if (!HasRiskLimit(follower)) continue;
                var account = ResolveAccount(follower.AccountID);
                if (account == null) continue;

                // A risk state is created once per follower account id and then reused on every
                // pass. ResetRiskStateIfNeeded runs before any check reads it.
                var state = riskStates.GetOrAdd(follower.AccountID, _ => CreateRiskState(account, follower));
                ResetRiskStateIfNeeded(account, follower, state);
                if (follower.FridayAutoFlatten && !state.Disabled)
                {
                    var now = GetNewYorkTime();
                    TimeSpan fridayFlattenTime;
                    // Uses New York time. An unparseable FridayAutoFlattenTime skips the flatten,
                    // and on Fridays at or after the parsed time it fires on every pass while the
                    // state is not disabled.
                    if (now.DayOfWeek == DayOfWeek.Friday && TimeSpan.TryParse(follower.FridayAutoFlattenTime, out fridayFlattenTime) && now.TimeOfDay >= fridayFlattenTime)
                    {
                        DisableAndApplyRiskAction(account, follower, state, "Friday auto-flatten at " + follower.FridayAutoFlattenTime, "FlattenAndDisable");
                    }
                }

                if (follower.NewsFilterEnabled)
                {
                    string newsDesc;
                    DateTime newsTime;
                    if (IsNearEconomicNews(follower.NewsFilterImpact, follower.NewsFilterBufferMin, out newsDesc, out newsTime))
                    {
                        // Inside the news window, the follower is either flattened and disabled or
                        // only locked without flattening. In both cases WasNewsDisabled is set so
                        // the lock can be lifted when the window ends.
                        if (follower.NewsFilterFlattenBefore && !state.Disabled)
                        {
                            state.WasNewsDisabled = true;
                            DisableAndApplyRiskAction(account, follower, state, "Auto-flatten before news: " + newsDesc, "FlattenAndDisable");
                        }
                        else if (!state.Disabled)
                        {
                            // The lock and the reason fields are set together under state.Sync, so
                            // other readers never see Disabled without its reason.
                            lock (state.Sync)
                            {
                                state.Disabled = true;
                                state.DisableReason = "News filter active: " + newsDesc;
                                state.RiskStatus = "Locked";
                                state.RiskReason = "News filter active: " + newsDesc;
                                state.WasNewsDisabled = true;
                                Audit("ACCOUNT_DISABLED_NEWS follower=" + follower.AccountID + " news=" + newsDesc);
                            }
                        }
                    }
                    else if (state.WasNewsDisabled)
                    {
                        lock (state.Sync)
                        {
                            // Only a news-based lock is lifted when the window clears. A lock from
                            // another rule, such as a loss limit, stays in place and is audited as
                            // skipped.
                            if (IsNewsDisableReason(state.DisableReason))
                            {
                                state.Disabled = false;
                                state.DisableReason = string.Empty;
                                state.RiskStatus = "Safe";
                                state.RiskReason = string.Empty;
                                Audit("RISK_NEWS_RESTORE follower=" + follower.AccountID + " news window cleared, re-enabling copier");
                            }
                            else
                            {
                                Audit("RISK_NEWS_RESTORE_SKIPPED follower=" + follower.AccountID + " reason=" + state.DisableReason);
                            }

                            // Cleared in both branches, so the restore attempt runs only once per
                            // news window.
                            state.WasNewsDisabled = false;
                        }
                    }
                }

                var dailyPnl = GetDailyPnl(account, state);
                var netLiq = GetAccountNetLiquidation(account);
                // Status is refreshed with the current daily P&L and net liquidation before the
                // lock check, so locked accounts also get current figures.
                UpdateRiskStatus(account, follower, state, dailyPnl, netLiq, false, string.Empty);

                // A disabled follower skips the profit, loss and drawdown checks for the rest of
                // this pass.
                if (ReconcileRiskLock(account, follower, state, dailyPnl)) continue;

                // Both limits need their close-and-disable flag. The loss side compares against
                // the negative absolute value, so a DailyMaxLoss of 500 or -500 both trigger at a
                // P&L of -500 or lower.
                if (follower.DailyProfitTarget > 0 && dailyPnl >= follower.DailyProfitTarget && follower.CloseAndDisableOnDailyProfit)
                    DisableAndFlatten(account, follower, state, "daily profit target hit pnl=" + dailyPnl.ToString("0.00"));
                else if (follower.DailyMaxLoss > 0 && dailyPnl <= -Math.Abs(follower.DailyMaxLoss) && follower.CloseAndDisableOnDailyLoss)
                    DisableAndFlatten(account, follower, state, "daily max loss hit pnl=" + dailyPnl.ToString("0.00"));

                // The trailing floor comes from the follower's risk state, and the action taken is
                // the follower's HardLimitAction rather than a fixed flatten.
                if (follower.TrailingDrawdownLimit > 0 && netLiq <= state.TrailingDrawdownFloor)
                {
                    DisableAndApplyRiskAction(account, follower, state, "trailing drawdown hit netLiq=" + netLiq.ToString("0.00") + " floor=" + state.TrailingDrawdownFloor.ToString("0.00"), follower.HardLimitAction);
                }
            }
        }

        /// <summary>
        /// Runs after UpdateRiskStatus so that a disabled account ends the pass showing Locked. Its
        /// disable reason, when set, replaces the risk reason.
        /// </summary>
        private bool ReconcileRiskLock(NinjaTrader.Cbi.Account account, Nt8FollowerAccountConfig follower, AccountRiskState state, double dailyPnl)
        {
            if (!state.Disabled) return false;
            state.RiskStatus = "Locked";
            if (!string.IsNullOrWhiteSpace(state.DisableReason)) state.RiskReason = state.DisableReason;
            return true;
        }

        /// <summary>
        /// The same profit-target and max-loss rule as RiskCheck, with each side applying only when
        /// its flag is on and its limit is positive. A null follower is never breached.
        /// </summary>
        private static bool IsRiskLimitBreached(Nt8FollowerAccountConfig follower, double dailyPnl)
        {
            if (follower == null) return false;
            return (follower.CloseAndDisableOnDailyProfit && follower.DailyProfitTarget > 0 && dailyPnl >= follower.DailyProfitTarget)
                || (follower.CloseAndDisableOnDailyLoss && follower.DailyMaxLoss > 0 && dailyPnl <= -Math.Abs(follower.DailyMaxLoss));
        }
    }
}
