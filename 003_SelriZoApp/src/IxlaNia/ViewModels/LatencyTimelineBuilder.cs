/*
 * Turns order-latency records and trade executions into a newest-first list of leader rows with
 * nested follower rows for a latency timeline. Build drops inputs without a positive timestamp,
 * pairs closes with entries into per-account TradeSummary objects, groups those into TradeCluster
 * objects by shared signal root or near-simultaneous entry on one instrument family, and picks a
 * leader per cluster. Latency groups whose parent order id no displayed cluster used, and that lie
 * outside five minutes of every same-family cluster, become order-only rows built from their order
 * states. Both row kinds share the formatting helpers and are sorted together by time.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using SelriZo.App.Models;
using SelriZo.Shared;

namespace IxlaNia.ViewModels;

/// <summary>
/// Every member is static and all intermediate state lives in locals of one Build call, so separate
/// calls share no data.
/// </summary>
internal static class LatencyTimelineBuilder
{
    /// <summary>
    /// Summaries that carry no signal root join an existing cluster of the same instrument family
    /// only when their entry is within 1.5 s (15,000,000 ticks) of that cluster's entry time.
    /// </summary>
    private static readonly TimeSpan ClusterWindow = TimeSpan.FromMilliseconds(1500);
    /// <summary>
    /// A 30 s tolerance (300,000,000 ticks), reused to match entries to summaries, latency records
    /// to summaries, entry price fallbacks, and open legs that follow a closed leg.
    /// </summary>
    private static readonly TimeSpan EntryMatchWindow = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Order-only latency groups whose first record falls within five minutes of any trade cluster
    /// of the same instrument family are dropped, so a trade already shown as a cluster is not
    /// shown again from its raw order events.
    /// </summary>
    private static readonly TimeSpan OrderOnlySuppressWindow = TimeSpan.FromMinutes(5);

    /// <summary>
    /// selectedAccount and selectedPlatform are case-insensitive filters where blank means no
    /// filter; toDisplayTime converts UTC ticks into the time shown. Trade clusters are handled
    /// first because the roots they consume decide which order-only rows are suppressed.
    /// </summary>
    public static ObservableCollection<LatencyLeaderRow> Build(
        IReadOnlyCollection<OrderLatencyRecord> latencies,
        IReadOnlyCollection<TradeExecution> executions,
        string selectedAccount,
        string selectedPlatform,
        Func<long, DateTime> toDisplayTime)
    {
        // Records and executions with a zero or negative timestamp are left out of every later
        // step, including clustering and order-only rows.
        var scopedLatencies = latencies.Where(x => x.TimestampUtcTicks > 0).ToList();
        var scopedExecutions = executions.Where(x => x.TimestampUtcTicks > 0).ToList();

        var timelineRows = new List<(LatencyLeaderRow Row, long SortTicks)>();
        // Maps a parent order id to the account and platform of the record that carries that id as
        // its own OrderId; SelectLeader uses it when no execution in a cluster looks like a leader
        // order.
        var leaderLookup = BuildLeaderLookup(scopedLatencies);
        // Clustering runs on all summaries before any filtering, so the account and platform
        // filter applies per cluster: a cluster is kept whole when any of its members matches.
        var clusters = BuildTradeClusters(BuildTradeSummaries(scopedExecutions, scopedLatencies));
        // Case-insensitive, like every other signal-root comparison here; it only collects roots
        // from clusters that were actually displayed.
        var usedSignalRoots = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var cluster in clusters)
        {
            if (!ShouldIncludeCluster(cluster.Summaries, selectedAccount, selectedPlatform))
            {
                continue;
            }

            // SelectLeader returns null only for a cluster with no summaries; BuildTradeClusters
            // always keeps the summary that opens a cluster, so this skip does not fire for
            // clusters it builds.
            var leader = SelectLeader(cluster, leaderLookup);
            if (leader == null)
            {
                continue;
            }

            // Roots are recorded only after the cluster passed the filter and got a leader, so an
            // order-only row can still appear for a root whose cluster was filtered out, unless
            // IsNearTradeCluster suppresses it.
            foreach (var root in cluster.SignalRoots)
            {
                usedSignalRoots.Add(root);
            }

            // Broker and dispatch timings come from latency records matched to the summary, not
            // from executions; with no matching records both show as '-'.
            var leaderLatency = BuildTiming(FindBestLatency(scopedLatencies, leader));
            // Trade rows are timed, and later sorted, by the leader summary's earliest entry
            // rather than by its close.
            var leaderDisplayTime = toDisplayTime(leader.EntryTicks);
            var row = new LatencyLeaderRow
            {
                OrderId = leader.PrimarySignalRoot,
                AccountID = leader.AccountID,
                Instrument = leader.Instrument,
                Platform = leader.Platform,
                FinalState = FormatStateWithSide("Filled", leader.DirectionLabel),
                OrderTime = leaderDisplayTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                OrderTimeOnly = leaderDisplayTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture),
                OrderDateOnly = leaderDisplayTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                BrokerLatencyMs = FormatLatency(leaderLatency.BrokerMs),
                LocalDispatchMs = FormatLatency(leaderLatency.CopyMs),
                Quantity = FormatQuantity(leader.DisplayQuantity),
                Price = FormatPrice(leader.DisplayEntryPrice),
                Details = BuildExecutionDetails(leader, toDisplayTime)
            };

            // Every other summary in the cluster becomes a follower, ordered by platform then
            // account; delay and multiplier are not derived for trade rows and show '-'.
            foreach (var other in cluster.Summaries
                         .Where(x => x != leader)
                         .OrderBy(x => x.Platform)
                         .ThenBy(x => x.AccountID))
            {
                var latency = BuildTiming(FindBestLatency(scopedLatencies, other));
                row.Followers.Add(new LatencyFollowerRow
                {
                    OrderId = other.PrimarySignalRoot,
                    AccountID = other.AccountID,
                    Instrument = other.Instrument,
                    Platform = other.Platform,
                    State = FormatStateWithSide("Filled", other.DirectionLabel),
                    DelayFromLeaderMs = "-",
                    BrokerLatencyMs = FormatLatency(latency.BrokerMs),
                    LocalDispatchMs = FormatLatency(latency.CopyMs),
                    Quantity = FormatQuantity(other.DisplayQuantity),
                    Price = FormatPrice(other.DisplayEntryPrice),
                    Multiplier = "-",
                    Details = BuildExecutionDetails(other, toDisplayTime)
                });
            }

            timelineRows.Add((row, leader.EntryTicks));
        }

        // BuildOrderOnlyRows is a lazy iterator, so it runs inside AddRange, after the loop above
        // has filled usedSignalRoots; running it before that loop would see an empty set and
        // repeat rows for displayed trades.
        timelineRows.AddRange(BuildOrderOnlyRows(scopedLatencies, clusters, usedSignalRoots, selectedAccount, selectedPlatform, toDisplayTime));

        // Newest first: trade rows and order-only rows are merged on one time axis by descending
        // tick value.
        return new ObservableCollection<LatencyLeaderRow>(timelineRows
            .OrderByDescending(x => x.SortTicks)
            .Select(x => x.Row));
    }

    /// <summary>
    /// For each parent order id among the latency records, finds the records whose own OrderId
    /// equals that parent id, case-insensitively, and keeps the account and platform of the
    /// earliest one. Groups in which no record is the parent order itself add no entry.
    /// </summary>
    private static Dictionary<string, (string AccountID, string Platform)> BuildLeaderLookup(IEnumerable<OrderLatencyRecord> latencies)
    {
        var leaderLookup = new Dictionary<string, (string AccountID, string Platform)>(StringComparer.OrdinalIgnoreCase);
        foreach (var group in latencies.Where(x => !string.IsNullOrWhiteSpace(x.ParentLeaderOrderId)).GroupBy(x => x.ParentLeaderOrderId))
        {
            var leaderRecords = group.Where(x => string.Equals(x.OrderId, group.Key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (leaderRecords.Count == 0)
            {
                continue;
            }

            var leader = leaderRecords
                .OrderBy(x => x.TimestampUtcTicks)
                .FirstOrDefault();
            if (leader != null)
            {
                leaderLookup[group.Key] = (leader.AccountID, leader.Platform);
            }
        }

        return leaderLookup;
    }

    /// <summary>
    /// Compares only the part before the first '|'; a blank root on either side never matches, so
    /// two executions without signal ids are not treated as one signal. Example: 'A7|x' and 'a7'
    /// match.
    /// </summary>
    private static bool HasMatchingSignalRoot(string signalId1, string signalId2)
    {
        var root1 = ExtractSignalRoot(signalId1);
        var root2 = ExtractSignalRoot(signalId2);
        return !string.IsNullOrWhiteSpace(root1) &&
               !string.IsNullOrWhiteSpace(root2) &&
               SameText(root1, root2);
    }

    /// <summary>
    /// Pairs executions into per-trade summaries in two passes. Closes are processed first, oldest
    /// first, each seeking entries on the opposite side; then every entry, oldest first, is
    /// attached to an existing summary or starts an open one. Running closes first lets an entry
    /// claimed by a close stay with that close instead of forming a separate open summary.
    /// </summary>
    private static List<TradeSummary> BuildTradeSummaries(IReadOnlyCollection<TradeExecution> executions, IReadOnlyCollection<OrderLatencyRecord> latencies)
    {
        var entries = executions
            .Where(IsEntryExecution)
            .OrderBy(x => x.TimestampUtcTicks)
            .ToList();

        var closes = executions
            .Where(IsCloseExecution)
            .OrderBy(x => x.TimestampUtcTicks)
            .ToList();

        var summaries = new List<TradeSummary>();

        foreach (var close in closes)
        {
            // A close's expected entry side is the opposite of its own side; an unrecognised side
            // yields an empty string, which SameEntrySide treats as matching any side.
            var closeSignalRoot = ExtractSignalRoot(close.SignalId);
            var expectedEntrySide = OppositeSide(close.Side);
            var candidates = new List<TradeExecution>();

            // First tier: all entries on the same platform, account and exact instrument whose
            // signal root matches the close's root, at any time.
            if (!string.IsNullOrWhiteSpace(closeSignalRoot))
            {
                candidates = entries
                    .Where(x => SameAccountInstrument(x, close) &&
                                SameEntrySide(x.Side, expectedEntrySide) &&
                                HasMatchingSignalRoot(x.SignalId, closeSignalRoot))
                    .ToList();
            }

            // Second tier, used only without a root match: the single most recent entry at or
            // before the close on the same exact instrument.
            if (candidates.Count == 0)
            {
                candidates = entries
                    .Where(x => SameAccountInstrument(x, close) &&
                                SameEntrySide(x.Side, expectedEntrySide) &&
                                x.TimestampUtcTicks <= close.TimestampUtcTicks)
                    .OrderByDescending(x => x.TimestampUtcTicks)
                        .Take(1)
                        .ToList();
            }

            // Third tier repeats the second with the instrument family, so a close recorded under
            // another symbol of the same family can still find its entry.
            if (candidates.Count == 0)
            {
                candidates = entries
                    .Where(x => SameAccountInstrumentFamily(x, close) &&
                                SameEntrySide(x.Side, expectedEntrySide) &&
                                x.TimestampUtcTicks <= close.TimestampUtcTicks)
                    .OrderByDescending(x => x.TimestampUtcTicks)
                        .Take(1)
                        .ToList();
            }

            // The summary's entry time is the earliest candidate entry; with no candidates it is
            // the close's own entry timestamp when positive, else the close time itself.
            var fallbackEntryTicks = candidates.Count > 0
                ? candidates.Min(x => x.TimestampUtcTicks)
                : (close.EntryTimestampUtcTicks > 0 ? close.EntryTimestampUtcTicks : close.TimestampUtcTicks);

            // The close's root is preferred for the lookup; without it the root of the first
            // candidate that has a signal id is used, so the summary can still be found by root in
            // the entry pass.
            var summary = FindOrCreateSummary(
                summaries,
                close.Platform,
                close.AccountID,
                close.Instrument,
                fallbackEntryTicks,
                signalRoot: !string.IsNullOrWhiteSpace(closeSignalRoot)
                    ? closeSignalRoot
                    : ExtractSignalRoot(candidates.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.SignalId))?.SignalId),
                entrySide: expectedEntrySide);

            summary.CloseExecutions.Add(close);
            if (string.IsNullOrWhiteSpace(summary.CloseSignalRoot))
            {
                summary.CloseSignalRoot = closeSignalRoot;
            }
            if (string.IsNullOrWhiteSpace(summary.EntrySide))
            {
                summary.EntrySide = expectedEntrySide;
            }
            // The latency-based price is looked up only once per summary, and EntryPrice uses it
            // only when the summary ends up with no entry executions.
            if (summary.EntryPriceFallback <= 0)
            {
                summary.EntryPriceFallback = FindEntryPriceFallback(latencies, close, fallbackEntryTicks);
            }

            // Contains compares references, so one execution object is never added twice even when
            // several closes pick it as a candidate.
            foreach (var entry in candidates)
            {
                if (!summary.EntryExecutions.Contains(entry))
                {
                    summary.EntryExecutions.Add(entry);
                }
            }
        }

        // Second pass: entries already attached by closes are found again through their root or
        // time and skipped by the Contains check; the rest form or join open summaries.
        foreach (var entry in entries)
        {
            var entrySignalRoot = ExtractSignalRoot(entry.SignalId);
            var summary = default(TradeSummary);

            // The root lookup ignores instrument and side, matching platform, account and either
            // root of the summary.
            if (!string.IsNullOrWhiteSpace(entrySignalRoot))
            {
                summary = summaries.FirstOrDefault(x =>
                    SameText(x.Platform, entry.Platform) &&
                    SameText(x.AccountID, entry.AccountID) &&
                    (HasMatchingSignalRoot(x.EntrySignalRoot, entrySignalRoot) ||
                     HasMatchingSignalRoot(x.CloseSignalRoot, entrySignalRoot)));
            }

            // Without a root match, falls back to the same platform, account, exact instrument and
            // compatible side, with the summary's entry within 30 s of this entry.
            if (summary == null)
            {
                summary = summaries.FirstOrDefault(x =>
                    SameText(x.Platform, entry.Platform) &&
                    SameText(x.AccountID, entry.AccountID) &&
                    SameText(x.Instrument, entry.Instrument) &&
                    SameEntrySide(x.EntrySide, entry.Side) &&
                    Math.Abs(x.EntryTicks - entry.TimestampUtcTicks) <= EntryMatchWindow.Ticks);
            }

            // FindOrCreateSummary repeats both searches above, so reaching this point means both
            // failed and a new summary is created.
            if (summary == null)
            {
                summary = FindOrCreateSummary(
                        summaries,
                        entry.Platform,
                        entry.AccountID,
                        entry.Instrument,
                        entry.TimestampUtcTicks,
                        signalRoot: entrySignalRoot,
                        entrySide: entry.Side);
            }

            if (!summary.EntryExecutions.Contains(entry))
            {
                summary.EntryExecutions.Add(entry);
            }

            if (string.IsNullOrWhiteSpace(summary.EntrySignalRoot))
            {
                summary.EntrySignalRoot = entrySignalRoot;
            }
            if (string.IsNullOrWhiteSpace(summary.EntrySide))
            {
                summary.EntrySide = entry.Side;
            }
        }

        return summaries;
    }

    /// <summary>
    /// Returns the summary for this platform and account that shares a signal root, else one with
    /// the same instrument and compatible side whose entry is within 30 s, else appends a new one.
    /// On a match only blank root and side fields are filled in. Example: an existing entry at
    /// 10:00:05 meeting a new entry at 10:00:02 becomes 10:00:02; a later value is ignored.
    /// </summary>
    private static TradeSummary FindOrCreateSummary(List<TradeSummary> summaries, string platform, string accountId, string instrument, long entryTicks, string signalRoot, string entrySide)
    {
        var existing = default(TradeSummary);

        if (!string.IsNullOrWhiteSpace(signalRoot))
        {
            existing = summaries.FirstOrDefault(x =>
                SameText(x.Platform, platform) &&
                SameText(x.AccountID, accountId) &&
                (HasMatchingSignalRoot(x.EntrySignalRoot, signalRoot) ||
                 HasMatchingSignalRoot(x.CloseSignalRoot, signalRoot)));
        }

        if (existing == null)
        {
            existing = summaries.FirstOrDefault(x =>
                SameText(x.Platform, platform) &&
                SameText(x.AccountID, accountId) &&
                SameText(x.Instrument, instrument) &&
                SameEntrySide(x.EntrySide, entrySide) &&
                Math.Abs(x.EntryTicks - entryTicks) <= EntryMatchWindow.Ticks);
        }

        if (existing != null)
        {
            if (string.IsNullOrWhiteSpace(existing.EntrySignalRoot) && !string.IsNullOrWhiteSpace(signalRoot))
            {
                existing.EntrySignalRoot = signalRoot;
            }
            if (string.IsNullOrWhiteSpace(existing.EntrySide))
            {
                existing.EntrySide = entrySide;
            }

            // A zero EntryTicks is always replaced, while a positive one is only lowered, never
            // raised, so a summary keeps its earliest known entry.
            if (existing.EntryTicks == 0 || (entryTicks > 0 && entryTicks < existing.EntryTicks))
            {
                existing.EntryTicks = entryTicks;
            }
            return existing;
        }

        var created = new TradeSummary
        {
            Platform = platform,
            AccountID = accountId,
            Instrument = instrument,
            EntryTicks = entryTicks,
            EntrySignalRoot = signalRoot,
            EntrySide = entrySide
        };
        summaries.Add(created);
        return created;
    }

    /// <summary>
    /// Groups summaries that belong to one signal across accounts. Summaries are visited in entry
    /// order; each joins the first cluster sharing any of its roots, or, when it has no root at
    /// all, the first cluster of the same instrument family within 1.5 s; otherwise it opens a new
    /// cluster. A summary whose roots match no cluster never joins by time.
    /// </summary>
    private static List<TradeCluster> BuildTradeClusters(IEnumerable<TradeSummary> summaries)
    {
        var clusters = new List<TradeCluster>();

        foreach (var summary in summaries.OrderBy(x => x.EntryTicks))
        {
            var signalRoots = summary.AllSignalRoots
                .Where(r => !string.IsNullOrWhiteSpace(r))
                .ToList();
            var primarySignalRoot = summary.PrimarySignalRoot;

            TradeCluster? matchingCluster = null;
            if (signalRoots.Count > 0)
            {
                // Matches any root of the summary against every root the cluster has collected so
                // far, including close roots brought in by earlier members.
                matchingCluster = clusters.FirstOrDefault(x => signalRoots.Any(root => x.SignalRoots.Contains(root, StringComparer.OrdinalIgnoreCase)));
            }

            if (matchingCluster == null && string.IsNullOrWhiteSpace(primarySignalRoot))
            {
                matchingCluster = clusters.FirstOrDefault(x =>
                    SameText(x.InstrumentFamily, NormalizeInstrumentFamily(summary.Instrument)) &&
                    Math.Abs(x.EntryTicks - summary.EntryTicks) <= ClusterWindow.Ticks);
            }

            if (matchingCluster == null)
            {
                matchingCluster = new TradeCluster
                {
                    SignalRoot = primarySignalRoot,
                    InstrumentFamily = NormalizeInstrumentFamily(summary.Instrument),
                    EntryTicks = summary.EntryTicks
                };
                clusters.Add(matchingCluster);
            }

            // Roots are merged even when the summary is then rejected as a duplicate leg, so later
            // summaries and usedSignalRoots still see them.
            foreach (var r in signalRoots)
            {
                matchingCluster.SignalRoots.Add(r);
            }
            if (string.IsNullOrWhiteSpace(matchingCluster.SignalRoot) && !string.IsNullOrWhiteSpace(primarySignalRoot))
            {
                matchingCluster.SignalRoot = primarySignalRoot;
            }
            // The cluster's EntryTicks moves only for summaries actually kept; since summaries
            // arrive in entry order it normally stays at the first member's entry.
            if (!IsDuplicateCloseLegSummary(summary, matchingCluster.Summaries))
            {
                matchingCluster.Summaries.Add(summary);
                matchingCluster.EntryTicks = Math.Min(matchingCluster.EntryTicks, summary.EntryTicks);
            }
        }

        return clusters;
    }

    /// <summary>
    /// Decides whether an open summary repeats a closed one already in the cluster: same platform,
    /// account, instrument family and compatible side, plus either a shared root or an entry
    /// between the closed leg's entry and 30 s after its exit. Closed candidates are always kept.
    /// Example: a closed leg entered at t and exited at t+60 s drops an open summary entering at
    /// t+80 s but keeps one at t+100 s.
    /// </summary>
    private static bool IsDuplicateCloseLegSummary(TradeSummary candidate, IReadOnlyCollection<TradeSummary> existingSummaries)
    {
        if (candidate.IsClosed)
        {
            return false;
        }

        var candidateFamily = NormalizeInstrumentFamily(candidate.Instrument);
        return existingSummaries.Any(existing =>
            existing.IsClosed &&
            SameText(existing.Platform, candidate.Platform) &&
            SameText(existing.AccountID, candidate.AccountID) &&
            SameText(NormalizeInstrumentFamily(existing.Instrument), candidateFamily) &&
            SameEntrySide(existing.EntrySide, candidate.EntrySide) &&
            (SharesSignalRoot(existing, candidate) ||
             (candidate.EntryTicks >= existing.EntryTicks &&
              candidate.EntryTicks <= existing.ExitTicks + EntryMatchWindow.Ticks)));
    }

    /// <summary>
    /// True when any root of one summary equals any root of the other, case-insensitively; a
    /// summary with no roots shares with nothing.
    /// </summary>
    private static bool SharesSignalRoot(TradeSummary left, TradeSummary right)
    {
        return left.AllSignalRoots.Any(leftRoot => right.AllSignalRoots.Any(rightRoot => SameText(leftRoot, rightRoot)));
    }

    /// <summary>
    /// An execution counts as a leader order only if its signal id is non-blank and has no '|' and
    /// its order type neither contains 'COPY' nor starts with 'QTB_'; null is never a leader.
    /// </summary>
    private static bool IsLeaderExecution(TradeExecution? e)
    {
        if (e == null) return false;
        var ot = e.OrderType ?? string.Empty;
        var sid = e.SignalId ?? string.Empty;
        // Copied follower orders are never leader orders.
        if (ot.IndexOf("COPY", StringComparison.OrdinalIgnoreCase) >= 0 ||
            ot.StartsWith("QTB_", StringComparison.OrdinalIgnoreCase) ||
            sid.Contains('|'))
        {
            return false;
        }
        return !string.IsNullOrWhiteSpace(sid);
    }

    /// <summary>
    /// Each tier returns the first match in Summaries, which is entry-time order, so earlier
    /// members win ties within a tier. The parent-lookup tier walks SignalRoots in HashSet order,
    /// and the non-copy tier also accepts a summary that has no entry executions at all.
    /// </summary>
    private static TradeSummary? SelectLeader(TradeCluster cluster, IReadOnlyDictionary<string, (string AccountID, string Platform)> leaderByParent)
    {
        // 1. Prefer the execution that is actually a leader order.
        var leaderSummary = cluster.Summaries.FirstOrDefault(s =>
            s.EntryExecutions.Any(IsLeaderExecution) ||
            s.CloseExecutions.Any(IsLeaderExecution));
        if (leaderSummary != null)
        {
            return leaderSummary;
        }

        // 2. If we know which account/platform sent a parent_leader_order_id, use it.
        foreach (var root in cluster.SignalRoots)
        {
            if (leaderByParent.TryGetValue(root, out var leaderIdentity))
            {
                var match = cluster.Summaries.FirstOrDefault(x =>
                    SameText(x.AccountID, leaderIdentity.AccountID) &&
                    SameText(x.Platform, leaderIdentity.Platform));
                if (match != null)
                {
                    return match;
                }
            }
        }

        // 3. Fall back to any summary whose entry is not a copy order.
        var nonCopySummary = cluster.Summaries.FirstOrDefault(s =>
            !s.EntryExecutions.Any(e => (e.OrderType ?? string.Empty).IndexOf("COPY", StringComparison.OrdinalIgnoreCase) >= 0));
        if (nonCopySummary != null)
        {
            return nonCopySummary;
        }

        // 4. Last resort: the earliest entry in the cluster.
        return cluster.Summaries.OrderBy(x => x.EntryTicks).FirstOrDefault();
    }

    /// <summary>
    /// First choice: records for the same account and platform whose ParentLeaderOrderId equals the
    /// entry root, kept only inside the summary's time span widened by 30 s. If none remain, any
    /// record of the same account, platform and instrument family within 30 s of the entry. A
    /// summary with a blank entry root goes straight to the second search.
    /// </summary>
    private static List<OrderLatencyRecord> FindBestLatency(IReadOnlyCollection<OrderLatencyRecord> latencies, TradeSummary summary)
    {
        var candidates = latencies
            .Where(x =>
                SameText(x.AccountID, summary.AccountID) &&
                SameText(x.Platform, summary.Platform) &&
                !string.IsNullOrWhiteSpace(summary.EntrySignalRoot) &&
                SameText(x.ParentLeaderOrderId, summary.EntrySignalRoot))
            .ToList();

        candidates = ScopeLatencyToSummary(candidates, summary);

        if (candidates.Count == 0)
        {
            candidates = latencies
                .Where(x =>
                    SameText(x.AccountID, summary.AccountID) &&
                    SameText(x.Platform, summary.Platform) &&
                    SameText(NormalizeInstrumentFamily(x.Instrument), NormalizeInstrumentFamily(summary.Instrument)) &&
                    Math.Abs(x.TimestampUtcTicks - summary.EntryTicks) <= EntryMatchWindow.Ticks)
                .ToList();
        }

        return candidates;
    }

    private static List<OrderLatencyRecord> ScopeLatencyToSummary(List<OrderLatencyRecord> candidates, TradeSummary summary)
    {
        if (candidates.Count == 0)
        {
            return candidates;
        }

        // The window runs from 30 s before entry to 30 s after exit, or after entry while still
        // open. Example: entry at 12:00:00 and exit at 12:05:00 keep records from 11:59:30 to
        // 12:05:30.
        var startTicks = summary.EntryTicks - EntryMatchWindow.Ticks;
        var endTicks = (summary.ExitTicks > 0 ? summary.ExitTicks : summary.EntryTicks) + EntryMatchWindow.Ticks;

        return candidates
            .Where(x => x.TimestampUtcTicks >= startTicks && x.TimestampUtcTicks <= endTicks)
            .ToList();
    }

    /// <summary>
    /// Yields a row for each parent order id seen in latency records. A group is skipped when its
    /// id was used by a displayed cluster, when none of its records match the filters, or when a
    /// cluster of the same family starts within five minutes of the group's first record; the
    /// clusters checked here include those filtered out of the view.
    /// </summary>
    private static IEnumerable<(LatencyLeaderRow Row, long SortTicks)> BuildOrderOnlyRows(
        IReadOnlyCollection<OrderLatencyRecord> latencies,
        IReadOnlyCollection<TradeCluster> clusters,
        ISet<string> usedSignalRoots,
        string selectedAccount,
        string selectedPlatform,
        Func<long, DateTime> toDisplayTime)
    {
        foreach (var parentGroup in latencies.Where(x => !string.IsNullOrWhiteSpace(x.ParentLeaderOrderId)).GroupBy(x => x.ParentLeaderOrderId))
        {
            if (usedSignalRoots.Contains(parentGroup.Key))
            {
                continue;
            }

            var records = parentGroup.ToList();
            if (!ShouldIncludeLatencyGroup(records, selectedAccount, selectedPlatform))
            {
                continue;
            }

            if (IsNearTradeCluster(records, clusters))
            {
                continue;
            }

            // The leader's events are the records whose OrderId is the parent id itself; when
            // there are none, the earliest record of the group is used as the only leader event.
            var leaderEvents = records
                .Where(x => SameText(x.OrderId, parentGroup.Key))
                .OrderBy(x => x.TimestampUtcTicks)
                .ToList();

            if (leaderEvents.Count == 0)
            {
                leaderEvents = records.OrderBy(x => x.TimestampUtcTicks).Take(1).ToList();
            }

            if (leaderEvents.Count == 0)
            {
                continue;
            }

            // The sorted leader events supply the row's time, account, instrument and platform
            // from the first event and the fallback state from the last.
            var first = leaderEvents.First();
            var last = leaderEvents.Last();
            var leaderLatency = BuildTiming(leaderEvents);
            var leaderDisplayTime = toDisplayTime(first.TimestampUtcTicks);

            // Quantity and price take the latest positive value across the time-ordered leader
            // events, so a later record with zero quantity or price does not blank them; no
            // positive value shows '-'.
            var row = new LatencyLeaderRow
            {
                OrderId = SelectDisplayOrderId(leaderEvents),
                AccountID = first.AccountID,
                Instrument = first.Instrument,
                Platform = first.Platform,
                FinalState = BestDisplayState(leaderEvents, last.State),
                OrderTime = leaderDisplayTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                OrderTimeOnly = leaderDisplayTime.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture),
                OrderDateOnly = leaderDisplayTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                BrokerLatencyMs = FormatLatency(leaderLatency.BrokerMs),
                LocalDispatchMs = FormatLatency(leaderLatency.CopyMs),
                Quantity = FormatQuantity(leaderEvents.LastOrDefault(x => x.Quantity > 0)?.Quantity ?? 0),
                Price = FormatPrice(leaderEvents.LastOrDefault(x => x.Price > 0)?.Price ?? 0),
                Details = BuildOrderDetails(leaderEvents)
            };

            // Non-leader records are grouped by platform, account and instrument, so several order
            // ids from one follower account on one instrument merge into a single follower row.
            foreach (var followerGroup in BuildFollowerDisplayGroups(records, parentGroup.Key))
            {
                var firstFollower = followerGroup.First();
                var latency = BuildTiming(followerGroup);
                row.Followers.Add(new LatencyFollowerRow
                {
                    OrderId = SelectDisplayOrderId(followerGroup),
                    AccountID = firstFollower.AccountID,
                    Instrument = firstFollower.Instrument,
                    Platform = firstFollower.Platform,
                    State = BestDisplayState(followerGroup, followerGroup.Last().State),
                    DelayFromLeaderMs = "-",
                    BrokerLatencyMs = FormatLatency(latency.BrokerMs),
                    LocalDispatchMs = FormatLatency(latency.CopyMs),
                    Quantity = FormatQuantity(followerGroup.LastOrDefault(x => x.Quantity > 0)?.Quantity ?? 0),
                    Price = FormatPrice(followerGroup.LastOrDefault(x => x.Price > 0)?.Price ?? 0),
                    Multiplier = FormatQuantity(followerGroup.LastOrDefault(x => x.Multiplier > 0)?.Multiplier ?? 0),
                    Details = BuildOrderDetails(followerGroup)
                });
            }

            // Order-only rows sort by the earliest leader event.
            yield return (row, first.TimestampUtcTicks);
        }
    }

    /// <summary>
    /// Drops the leader's own order id, groups the rest by LogicalFollowerOrderKey, sorts each
    /// group by time and orders the groups by the first record's platform, account and instrument.
    /// </summary>
    private static IEnumerable<List<OrderLatencyRecord>> BuildFollowerDisplayGroups(IReadOnlyCollection<OrderLatencyRecord> records, string? leaderOrderId)
    {
        return records
            .Where(x => !SameText(x.OrderId, leaderOrderId))
            .GroupBy(LogicalFollowerOrderKey, StringComparer.OrdinalIgnoreCase)
            .Select(group => group.OrderBy(x => x.TimestampUtcTicks).ToList())
            .OrderBy(group => group.First().Platform)
            .ThenBy(group => group.First().AccountID)
            .ThenBy(group => group.First().Instrument);
    }

    /// <summary>
    /// Trimmed, upper-cased platform|account|instrument with nulls as empty, so ' ab ' on 'x' and
    /// 'AB' on 'X' share a key.
    /// </summary>
    private static string LogicalFollowerOrderKey(OrderLatencyRecord record)
    {
        return $"{(record.Platform ?? string.Empty).Trim().ToUpperInvariant()}|{(record.AccountID ?? string.Empty).Trim().ToUpperInvariant()}|{(record.Instrument ?? string.Empty).Trim().ToUpperInvariant()}";
    }

    /// <summary>
    /// Prefers the newest record with a non-blank order id whose state is not 'Initialized';
    /// otherwise the newest record's order id, which may be blank; an empty collection gives an
    /// empty string.
    /// </summary>
    private static string SelectDisplayOrderId(IReadOnlyCollection<OrderLatencyRecord> records)
    {
        var chosen = records
            .OrderByDescending(x => x.TimestampUtcTicks)
            .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.OrderId) && !SameText(x.State, "Initialized"))?.OrderId;

        return chosen ?? records.OrderByDescending(x => x.TimestampUtcTicks).FirstOrDefault()?.OrderId ?? string.Empty;
    }

    /// <summary>
    /// Dispatch time is the smallest positive LocalDispatchMs, 0 if none. Broker latency is the gap
    /// from the first 'Submitted' record, or the earliest record if none, to the first working-like
    /// record, at 10,000 ticks per ms. Example: submitted at tick 1,000,000 and working at
    /// 2,234,567 give 123.4567 ms, shown as '123 ms'. No working record gives 0, shown as '-'.
    /// </summary>
    private static LatencyTiming BuildTiming(IReadOnlyCollection<OrderLatencyRecord> records)
    {
        if (records.Count == 0)
        {
            return new LatencyTiming();
        }

        var ordered = records.OrderBy(x => x.TimestampUtcTicks).ToList();
        var submitted = ordered.FirstOrDefault(x => SameText(x.State, "Submitted")) ?? ordered.First();
        var working = ordered.FirstOrDefault(x => IsWorkingState(x.State));
        var finalState = ordered.Last();

        var copyMs = ordered
            .Where(x => x.LocalDispatchMs > 0)
            .Select(x => x.LocalDispatchMs)
            .DefaultIfEmpty(0)
            .Min();

        // A working record timed before the chosen submitted record would give a negative gap; it
        // is reported as 0.
        var brokerMs = working == null
            ? 0
            : Math.Max(0, (working.TimestampUtcTicks - submitted.TimestampUtcTicks) / 10000.0);

        return new LatencyTiming
        {
            CopyMs = copyMs,
            BrokerMs = brokerMs
        };
    }

    /// <summary>
    /// Closed summaries show direction, quantity, reconciled entry price and time, exit price and
    /// time, and signed PnL such as '+12.50' or '-3.00'; open ones show only the fill, using
    /// EntryPrice directly since reconciliation needs an exit. Times are HH:mm:ss after
    /// toDisplayTime.
    /// </summary>
    private static string BuildExecutionDetails(TradeSummary summary, Func<long, DateTime> toDisplayTime)
    {
        if (summary.IsClosed)
        {
            return FormattableString.Invariant($"{summary.DirectionLabel} | Qty: {FormatQuantity(summary.DisplayQuantity)} | Entry: {FormatPrice(summary.DisplayEntryPrice)} ({toDisplayTime(summary.EntryTicks):HH:mm:ss}) | Exit: {FormatPrice(summary.ExitPrice)} ({toDisplayTime(summary.ExitTicks):HH:mm:ss}) | PnL: {summary.RealizedPnl:+0.00;-0.00;0.00}");
        }

        return FormattableString.Invariant($"{summary.DirectionLabel} | Filled: {FormatQuantity(summary.DisplayQuantity)} @ {FormatPrice(summary.EntryPrice)} ({toDisplayTime(summary.EntryTicks):HH:mm:ss})");
    }

    /// <summary>
    /// Uses the latest positive quantity and price in the order given, which callers have sorted by
    /// time; missing values show '-'.
    /// </summary>
    private static string BuildOrderDetails(IReadOnlyCollection<OrderLatencyRecord> records)
    {
        var latestQuantity = records.LastOrDefault(x => x.Quantity > 0)?.Quantity ?? 0;
        var latestPrice = records.LastOrDefault(x => x.Price > 0)?.Price ?? 0;
        return $"Qty: {FormatQuantity(latestQuantity)} @ {FormatPrice(latestPrice)}";
    }

    /// <summary>
    /// Appends the direction label unless it is blank or the unknown-side label, giving e.g.
    /// 'Filled Long' or plain 'Filled'.
    /// </summary>
    private static string FormatStateWithSide(string state, string directionLabel)
    {
        if (string.IsNullOrWhiteSpace(directionLabel) || SameText(directionLabel, "Side: -"))
        {
            return state;
        }

        return $"{state} {directionLabel}";
    }

    /// <summary>
    /// Uses the earliest timestamp in the group and the instrument family of its first record; the
    /// group must be non-empty, which GroupBy ensures.
    /// </summary>
    private static bool IsNearTradeCluster(IReadOnlyCollection<OrderLatencyRecord> records, IReadOnlyCollection<TradeCluster> clusters)
    {
        var first = records.Min(x => x.TimestampUtcTicks);
        var family = NormalizeInstrumentFamily(records.First().Instrument);
        return clusters.Any(x => SameText(x.InstrumentFamily, family) && Math.Abs(first - x.EntryTicks) <= OrderOnlySuppressWindow.Ticks);
    }

    /// <summary>
    /// Blank filters pass everything. The account and platform checks are independent, so a cluster
    /// passes when one member matches the account and a different member matches the platform.
    /// </summary>
    private static bool ShouldIncludeCluster(IEnumerable<TradeSummary> summaries, string selectedAccount, string selectedPlatform)
    {
        var scopedSummaries = summaries.ToList();
        if (!string.IsNullOrWhiteSpace(selectedAccount) &&
            !scopedSummaries.Any(x => SameText(x.AccountID, selectedAccount)))
        {
            return false;
        }

        if (!string.IsNullOrWhiteSpace(selectedPlatform) &&
            !scopedSummaries.Any(x => SameText(x.Platform, selectedPlatform)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rule as ShouldIncludeCluster, applied to the raw latency records of one parent order
    /// group.
    /// </summary>
    private static bool ShouldIncludeLatencyGroup(IEnumerable<OrderLatencyRecord> records, string selectedAccount, string selectedPlatform)
    {
        var scoped = records.ToList();
        if (!string.IsNullOrWhiteSpace(selectedAccount) &&
            !scoped.Any(x => SameText(x.AccountID, selectedAccount)))
        {
            return false;
        }

        if (!string.IsNullOrWhiteSpace(selectedPlatform) &&
            !scoped.Any(x => SameText(x.Platform, selectedPlatform)))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Exact, case-insensitive match of platform, account and instrument symbol.
    /// </summary>
    private static bool SameAccountInstrument(TradeExecution left, TradeExecution right)
    {
        return SameText(left.Platform, right.Platform) &&
               SameText(left.AccountID, right.AccountID) &&
               SameText(left.Instrument, right.Instrument);
    }

    /// <summary>
    /// Like SameAccountInstrument but compares instrument families, so symbols that
    /// NormalizeInstrumentFamily maps to one family match.
    /// </summary>
    private static bool SameAccountInstrumentFamily(TradeExecution left, TradeExecution right)
    {
        return SameText(left.Platform, right.Platform) &&
               SameText(left.AccountID, right.AccountID) &&
               SameText(NormalizeInstrumentFamily(left.Instrument), NormalizeInstrumentFamily(right.Instrument));
    }

    /// <summary>
    /// Returns the opposite of 'Buy' or 'Sell', ignoring case; 'Long', 'Short' and any other value
    /// give an empty string.
    /// </summary>
    private static string OppositeSide(string side)
    {
        if (side.Equals("Buy", StringComparison.OrdinalIgnoreCase))
        {
            return "Sell";
        }

        if (side.Equals("Sell", StringComparison.OrdinalIgnoreCase))
        {
            return "Buy";
        }

        return string.Empty;
    }

    /// <summary>
    /// A blank or unrecognised side on either side counts as compatible; otherwise 'Buy' and 'Long'
    /// match each other, as do 'Sell' and 'Short'.
    /// </summary>
    private static bool SameEntrySide(string left, string right)
    {
        var normalizedLeft = NormalizeSide(left);
        var normalizedRight = NormalizeSide(right);
        return string.IsNullOrWhiteSpace(normalizedLeft) ||
               string.IsNullOrWhiteSpace(normalizedRight) ||
               SameText(normalizedLeft, normalizedRight);
    }

    /// <summary>
    /// Maps the two buy-side words and the two sell-side words to 'Buy' or 'Sell', ignoring case;
    /// null and anything else become empty.
    /// </summary>
    private static string NormalizeSide(string side)
    {
        if (side == null)
        {
            return string.Empty;
        }

        if (side.Equals("Buy", StringComparison.OrdinalIgnoreCase) ||
            side.Equals("Long", StringComparison.OrdinalIgnoreCase))
        {
            return "Buy";
        }

        if (side.Equals("Sell", StringComparison.OrdinalIgnoreCase) ||
            side.Equals("Short", StringComparison.OrdinalIgnoreCase))
        {
            return "Sell";
        }

        return string.Empty;
    }

    /// <summary>
    /// Estimates an entry price from latency records when a close may lack an entry execution.
    /// Records need a positive price, matching platform, account and family, and a time within 30 s
    /// of entryTicks. Ranking prefers records not tied to the close's own root, then filled over
    /// working or submitted over other states, then the nearest in time. Returns 0 when nothing
    /// qualifies or entryTicks is not positive.
    /// </summary>
    private static double FindEntryPriceFallback(IReadOnlyCollection<OrderLatencyRecord> latencies, TradeExecution close, long entryTicks)
    {
        if (entryTicks <= 0)
        {
            return 0;
        }

        var closeRoot = ExtractSignalRoot(close.SignalId);
        var closeFamily = NormalizeInstrumentFamily(close.Instrument);

        return latencies
            .Where(x =>
                x.Price > 0 &&
                SameText(x.Platform, close.Platform) &&
                SameText(x.AccountID, close.AccountID) &&
                SameText(NormalizeInstrumentFamily(x.Instrument), closeFamily) &&
                Math.Abs(x.TimestampUtcTicks - entryTicks) <= EntryMatchWindow.Ticks)
            .OrderBy(x => IsLikelyCloseLatency(x, closeRoot) ? 1 : 0)
            .ThenBy(x => LatencyEntryStateRank(x.State))
            .ThenBy(x => Math.Abs(x.TimestampUtcTicks - entryTicks))
            .Select(x => x.Price)
            .FirstOrDefault();
    }

    /// <summary>
    /// A record belongs to the close itself when its parent id or its own order id equals the
    /// close's root; a blank root marks nothing as a close record.
    /// </summary>
    private static bool IsLikelyCloseLatency(OrderLatencyRecord record, string closeRoot)
    {
        return !string.IsNullOrWhiteSpace(closeRoot) &&
               (SameText(record.ParentLeaderOrderId, closeRoot) || SameText(record.OrderId, closeRoot));
    }

    /// <summary>
    /// Sort rank for FindEntryPriceFallback: fills 0, working or submitted 1, everything else 2.
    /// </summary>
    private static int LatencyEntryStateRank(string state)
    {
        if (SameText(state, "Filled") || SameText(state, "PartFilled") || SameText(state, "PartiallyFilled"))
        {
            return 0;
        }

        if (IsWorkingState(state) || SameText(state, "Submitted"))
        {
            return 1;
        }

        return 2;
    }

    /// <summary>
    /// An execution is an entry when its id ends with '_entry' or its order type is 'Entry';
    /// otherwise when its realized PnL is below 1e-7 in magnitude and it carries none of the close
    /// markers.
    /// </summary>
    private static bool IsEntryExecution(TradeExecution execution)
    {
        if (execution == null)
        {
            return false;
        }

        if ((execution.ExecutionId ?? string.Empty).EndsWith("_entry", StringComparison.OrdinalIgnoreCase) ||
            SameText(execution.OrderType, "Entry"))
        {
            return true;
        }

        if (Math.Abs(execution.RealizedPnl) < 0.0000001 &&
            !(execution.ExecutionId ?? string.Empty).EndsWith("_close", StringComparison.OrdinalIgnoreCase) &&
            !SameText(execution.OrderType, "Close") &&
            !SameText(execution.OrderType, "Exit"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A close has an id ending '_close', an order type of 'Close' or 'Exit', or realized PnL above
    /// 1e-7 in magnitude. Entry markers are not checked here, so an '_entry' execution with
    /// non-zero PnL is also picked up as a close.
    /// </summary>
    private static bool IsCloseExecution(TradeExecution execution)
    {
        if (execution == null)
        {
            return false;
        }

        return (execution.ExecutionId ?? string.Empty).EndsWith("_close", StringComparison.OrdinalIgnoreCase) ||
               SameText(execution.OrderType, "Close") ||
               SameText(execution.OrderType, "Exit") ||
               Math.Abs(execution.RealizedPnl) > 0.0000001;
    }

    /// <summary>
    /// States treated as the order resting at the broker; they set the end point of broker latency,
    /// rank 1 in entry price ranking, and map to 'Working' for display.
    /// </summary>
    private static bool IsWorkingState(string state)
    {
        return SameText(state, "Working") ||
               SameText(state, "Accepted") ||
               SameText(state, "Opened") ||
               SameText(state, "Active");
    }

    /// <summary>
    /// Reports the most advanced state seen anywhere in the records by fixed priority, not by time.
    /// Example: Submitted, Working and Cancelled give 'Cancelled'; Working and ChangeSubmitted give
    /// 'Working'. fallback is returned when no known state appears.
    /// </summary>
    private static string BestDisplayState(IReadOnlyCollection<OrderLatencyRecord> records, string fallback)
    {
        if (records.Any(x => SameText(x.State, "Filled")))
        {
            return "Filled";
        }

        if (records.Any(x => SameText(x.State, "PartFilled") || SameText(x.State, "PartiallyFilled")))
        {
            return "PartFilled";
        }

        if (records.Any(x => SameText(x.State, "Rejected")))
        {
            return "Rejected";
        }

        if (records.Any(x => SameText(x.State, "Cancelled") || SameText(x.State, "Canceled")))
        {
            return "Cancelled";
        }

        if (records.Any(x => SameText(x.State, "CancelSubmitted") || SameText(x.State, "CancelPending")))
        {
            return "Cancel Pending";
        }

        if (records.Any(x => IsWorkingState(x.State)))
        {
            return "Working";
        }

        if (records.Any(x => SameText(x.State, "ChangeSubmitted") || SameText(x.State, "ChangePending")))
        {
            return "Modify Pending";
        }

        if (records.Any(x => SameText(x.State, "Submitted")))
        {
            return "Submitted";
        }

        return fallback;
    }

    /// <summary>
    /// Returns the text before the first '|', or the whole id when there is none or it starts with
    /// '|'. Example: 'S1|acct2' gives 'S1'; a blank id gives an empty string.
    /// </summary>
    private static string ExtractSignalRoot(string signalId)
    {
        if (string.IsNullOrWhiteSpace(signalId))
        {
            return string.Empty;
        }

        var delimiter = signalId.IndexOf('|');
        return delimiter > 0 ? signalId.Substring(0, delimiter) : signalId;
    }

    /// <summary>
    /// Trims, strips leading '/', upper-cases and maps symbols to a family; checks run in order and
    /// the first hit wins. Example: '/mnq z' gives 'NQ' and 'ESH' gives 'ES'. Unmatched symbols are
    /// returned normalized, so they still compare case-insensitively.
    /// </summary>
    private static string NormalizeInstrumentFamily(string instrument)
    {
        var normalized = (instrument ?? string.Empty).Trim().TrimStart('/').ToUpperInvariant();
        if (normalized.Contains("MNQ") || normalized.StartsWith("NQ", StringComparison.Ordinal))
        {
            return "NQ";
        }
        if (normalized.Contains("MES") || normalized.StartsWith("ES", StringComparison.Ordinal))
        {
            return "ES";
        }
        if (normalized.Contains("MYM") || normalized.StartsWith("YM", StringComparison.Ordinal))
        {
            return "YM";
        }
        if (normalized.Contains("M2K") || normalized.StartsWith("RTY", StringComparison.Ordinal))
        {
            return "RTY";
        }

        return normalized;
    }

    /// <summary>
    /// Examples: 0 or negative give '-', 0.4 gives '&lt;1 ms', 250.4 gives '250 ms', 2400 gives '2
    /// s'; from 1000 ms up only whole seconds are shown.
    /// </summary>
    private static string FormatLatency(double ms)
    {
        if (ms <= 0)
        {
            return "-";
        }
        if (ms >= 1000)
        {
            return (ms / 1000.0).ToString("0", CultureInfo.InvariantCulture) + " s";
        }
        if (ms < 1)
        {
            return "<1 ms";
        }
        return ms.ToString("0", CultureInfo.InvariantCulture) + " ms";
    }

    /// <summary>
    /// Positive values with up to two decimals, e.g. 2.5 gives '2.5' and 3 gives '3'; zero or
    /// negative gives '-'.
    /// </summary>
    private static string FormatQuantity(double value)
    {
        return value > 0 ? value.ToString("0.##", CultureInfo.InvariantCulture) : "-";
    }

    /// <summary>
    /// Same rule as FormatQuantity, so prices with more than two decimals are rounded for display.
    /// </summary>
    private static string FormatPrice(double value)
    {
        return value > 0 ? value.ToString("0.##", CultureInfo.InvariantCulture) : "-";
    }

    /// <summary>
    /// Ordinal, case-insensitive comparison with null treated as empty, so null equals an empty
    /// string.
    /// </summary>
    private static bool SameText(string? left, string? right)
    {
        return string.Equals(left ?? string.Empty, right ?? string.Empty, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// One trade leg on one platform and account: its entry executions, close executions and the
    /// roots linking them. Price, quantity and PnL properties are recomputed on each read from the
    /// execution lists.
    /// </summary>
    private sealed class TradeSummary
    {
        public string Platform { get; set; } = string.Empty;
        public string AccountID { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public long EntryTicks { get; set; }
        public string EntrySide { get; set; } = string.Empty;
        public string EntrySignalRoot { get; set; } = string.Empty;
        public string CloseSignalRoot { get; set; } = string.Empty;
        public double EntryPriceFallback { get; set; }
        /// <summary>
        /// The entry root when present, else the close root; empty when neither is known.
        /// </summary>
        public string PrimarySignalRoot
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(EntrySignalRoot)) return EntrySignalRoot;
                return CloseSignalRoot;
            }
        }

        /// <summary>
        /// Yields the entry root, then the close root only when it differs, so a summary
        /// contributes zero, one or two roots.
        /// </summary>
        public IEnumerable<string> AllSignalRoots
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(EntrySignalRoot))
                {
                    yield return EntrySignalRoot;
                }

                if (!string.IsNullOrWhiteSpace(CloseSignalRoot) &&
                    !SameText(CloseSignalRoot, EntrySignalRoot))
                {
                    yield return CloseSignalRoot;
                }
            }
        }

        public List<TradeExecution> EntryExecutions { get; } = new();
        public List<TradeExecution> CloseExecutions { get; } = new();
        /// <summary>
        /// A summary is closed as soon as any close execution is attached; ExitTicks is then the
        /// latest close time, and 0 while open.
        /// </summary>
        public bool IsClosed => CloseExecutions.Count > 0;
        public long ExitTicks => CloseExecutions.Count > 0 ? CloseExecutions.Max(x => x.TimestampUtcTicks) : 0;
        /// <summary>
        /// Quantities sum absolute values, so sign does not cancel; DisplayQuantity falls back to
        /// the closed quantity when no entry is attached.
        /// </summary>
        public double EntryQuantity => EntryExecutions.Sum(x => Math.Abs(x.Quantity));
        public double ExitQuantity => CloseExecutions.Sum(x => Math.Abs(x.Quantity));
        public double DisplayQuantity => EntryQuantity > 0 ? EntryQuantity : ExitQuantity;
        /// <summary>
        /// With no entry executions the price comes from EntryPriceFallback, which may be 0 and
        /// then formats as '-'.
        /// </summary>
        public double EntryPrice => EntryExecutions.Count > 0 ? WeightedAverage(EntryExecutions) : EntryPriceFallback;
        public double DisplayEntryPrice => GetConsistentEntryPrice();
        public double ExitPrice => WeightedAverage(CloseExecutions);
        public double RealizedPnl => CloseExecutions.Sum(x => x.RealizedPnl);
        /// <summary>
        /// Maps the normalized entry side to 'Long', 'Short' or 'Side: -'; FormatStateWithSide
        /// leaves the last one out.
        /// </summary>
        public string DirectionLabel
        {
            get
            {
                return NormalizeSide(EntrySide) switch
                {
                    "Buy" => "Long",
                    "Sell" => "Short",
                    _ => "Side: -"
                };
            }
        }

        /// <summary>
        /// Quantity-weighted average over absolute quantities. Example: 2 at 100 and 1 at 103 give
        /// 101; an empty list or zero total gives 0.
        /// </summary>
        private static double WeightedAverage(IReadOnlyCollection<TradeExecution> executions)
        {
            var totalQty = executions.Sum(x => Math.Abs(x.Quantity));
            return totalQty <= 0 ? 0 : executions.Sum(x => x.Price * Math.Abs(x.Quantity)) / totalQty;
        }

        /// <summary>
        /// Reconciles the entry price with the recorded PnL of a closed summary. When the PnL
        /// implied by entry and exit differs from the recorded PnL by more than the larger of 5 and
        /// half a point's value times the closed quantity, the entry is derived from exit and PnL.
        /// Example: ES, close side Buy, entry 5000, exit 5000, quantity 1, PnL 500: implied 0,
        /// tolerance 25, so the entry becomes 5000 + 500 / 50 = 5010.
        /// </summary>
        private double GetConsistentEntryPrice()
        {
            var baseEntryPrice = EntryPrice;
            if (!IsClosed || baseEntryPrice <= 0 || ExitPrice <= 0 || ExitQuantity <= 0 || Math.Abs(RealizedPnl) <= 0.0000001)
            {
                return baseEntryPrice;
            }

            var pointValue = PointValueForInstrument(Instrument);
            if (pointValue <= 0)
            {
                return baseEntryPrice;
            }

            // Direction comes from the largest close execution: a buy close means the trade was
            // short, so profit per point is entry minus exit.
            var closingSide = CloseExecutions
                .OrderByDescending(x => Math.Abs(x.Quantity))
                .FirstOrDefault()?.Side ?? string.Empty;
            var isBuy = IsBuySide(closingSide);
            var calculatedCarryingValuePnl = isBuy
                ? (baseEntryPrice - ExitPrice) * ExitQuantity * pointValue
                : (ExitPrice - baseEntryPrice) * ExitQuantity * pointValue;
            var mismatchTolerance = Math.Max(5.0, pointValue * ExitQuantity * 0.5);

            if (Math.Abs(calculatedCarryingValuePnl - RealizedPnl) <= mismatchTolerance)
            {
                return baseEntryPrice;
            }

            var expectedEntryPrice = isBuy
                ? ExitPrice + (RealizedPnl / (ExitQuantity * pointValue))
                : ExitPrice - (RealizedPnl / (ExitQuantity * pointValue));

            // A derived price of zero or below is discarded in favour of the plain weighted entry.
            return expectedEntryPrice > 0 ? expectedEntryPrice : baseEntryPrice;
        }

        private static bool IsBuySide(string side)
        {
            return side.Equals("Buy", StringComparison.OrdinalIgnoreCase) ||
                   side.Equals("BUY", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Matches by substring, checking each smaller symbol before the larger one it contains,
        /// such as 'MNQ' before 'NQ'; unknown symbols give 0, which turns reconciliation off.
        /// </summary>
        private static double PointValueForInstrument(string instrument)
        {
            var normalized = (instrument ?? string.Empty).Trim().TrimStart('/').ToUpperInvariant();
            if (normalized.Contains("MNQ"))
            {
                return 2.0;
            }
            if (normalized.Contains("NQ"))
            {
                return 20.0;
            }
            if (normalized.Contains("MES"))
            {
                return 5.0;
            }
            if (normalized.Contains("ES"))
            {
                return 50.0;
            }
            if (normalized.Contains("MYM"))
            {
                return 0.5;
            }
            if (normalized.Contains("YM"))
            {
                return 5.0;
            }
            if (normalized.Contains("M2K"))
            {
                return 5.0;
            }
            if (normalized.Contains("RTY"))
            {
                return 50.0;
            }
            return 0.0;
        }
    }

    /// <summary>
    /// Summaries from different platforms or accounts grouped as one signal; SignalRoots holds
    /// every root of every summary offered, and EntryTicks is the earliest entry among the kept
    /// summaries.
    /// </summary>
    private sealed class TradeCluster
    {
        public string SignalRoot { get; set; } = string.Empty;
        public HashSet<string> SignalRoots { get; } = new(StringComparer.OrdinalIgnoreCase);
        public string InstrumentFamily { get; set; } = string.Empty;
        public long EntryTicks { get; set; }
        public List<TradeSummary> Summaries { get; } = new();
    }

    /// <summary>
    /// Millisecond values from BuildTiming; 0 means no value and formats as '-'.
    /// </summary>
    private sealed class LatencyTiming
    {
        public double CopyMs { get; set; }
        public double BrokerMs { get; set; }
    }
}
