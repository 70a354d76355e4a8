/*
 * Nested helper types for the account copier, mostly small data holders built through their
 * constructors. One compares an order's quantity and prices against an earlier snapshot to decide
 * whether anything changed. The rest carry per-follower data: scaled legs and position targets,
 * submit plans, mismatch records, order references, symbol pairs with a ratio, and deferred
 * bracket legs stamped with their creation time. One mutable class holds per-account risk figures
 * together with a lock object.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Threading;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.AddOns;
using SelriZo.Shared;

namespace NinjaTrader.NinjaScript.AddOns
{
    public partial class QuantowerSelriZoNt8AccountCopier : AddOnBase
    {
        /// <summary>
        /// Captures order state comparison data needed to decide if an order update should be propagated to followers.
        /// </summary>
        private sealed partial class OrderSnapshot
        {
            /// <summary>
            /// Returns false when there is no earlier snapshot, so a first sighting never counts as
            /// a change. Otherwise it returns true if quantity differs or if either price moved by
            /// more than 1e-7.
            /// </summary>
            public bool HasChangedFrom(OrderSnapshot previous)
            {
                // The prices are compared with a tolerance rather than with == so floating-point
                // noise does not count as an edit. For example, limits of 4500.25 and
                // 4500.25000005 differ by 5e-8 and count as unchanged, while a one-tick move of
                // 0.25 exceeds 1e-7 and counts as a change.
                return previous != null && (previous.Quantity != Quantity || Math.Abs(previous.LimitPrice - LimitPrice) > 0.0000001d || Math.Abs(previous.StopPrice - StopPrice) > 0.0000001d);
            }
        }

        /// <summary>
        /// Instrument is fixed at construction, but Quantity has a public setter, so a leg's size
        /// can still be adjusted after it is built.
        /// </summary>
        private sealed class ScaledNt8Leg
        {
            public ScaledNt8Leg(Instrument instrument, int quantity)
            {
                Instrument = instrument;
                Quantity = quantity;
            }

            public Instrument Instrument { get; }
            public int Quantity { get; set; }
        }

        /// <summary>
        /// Every value is read-only after construction. It links a leader order id to one follower
        /// account, the copied order, and the quantity and order type used for it.
        /// </summary>
        private sealed class FollowerSubmitPlan
        {
            public FollowerSubmitPlan(string leaderOrderId, string followerAccountId, Account followerAccount, Order copiedOrder, string instrumentFullName, int quantity, string orderType)
            {
                LeaderOrderId = leaderOrderId;
                FollowerAccountId = followerAccountId;
                FollowerAccount = followerAccount;
                CopiedOrder = copiedOrder;
                InstrumentFullName = instrumentFullName;
                Quantity = quantity;
                OrderType = orderType;
            }

            public string LeaderOrderId { get; }
            public string FollowerAccountId { get; }
            public Account FollowerAccount { get; }
            public Order CopiedOrder { get; }
            public string InstrumentFullName { get; }
            public int Quantity { get; }
            public string OrderType { get; }
        }

        /// <summary>
        /// Quantity is a double here, unlike the int on ScaledNt8Leg, so a target can hold a
        /// fractional scaled amount before any rounding.
        /// </summary>
        private sealed class ScaledNt8PositionTarget
        {
            public ScaledNt8PositionTarget(Instrument instrument, double quantity)
            {
                Instrument = instrument;
                Quantity = quantity;
            }

            public Instrument Instrument { get; }
            public double Quantity { get; }
        }

        private sealed class Nt8MismatchTarget
        {
            /// <summary>
            /// Delta is stored exactly as passed. The constructor does not derive it from
            /// LeaderTarget and FollowerActual, so the caller decides its sign and value.
            /// </summary>
            public Nt8MismatchTarget(Account account, Instrument instrument, double leaderTarget, double followerActual, double delta)
            {
                Account = account;
                Instrument = instrument;
                LeaderTarget = leaderTarget;
                FollowerActual = followerActual;
                Delta = delta;
            }

            public Account Account { get; }
            public Instrument Instrument { get; }
            public double LeaderTarget { get; }
            public double FollowerActual { get; }
            public double Delta { get; }
        }

        private sealed class FollowerOrderRef
        {
            /// <summary>
            /// Pairs an order with the follower account id it belongs to, and keeps both fixed
            /// after construction.
            /// </summary>
            public FollowerOrderRef(string followerAccountId, Order order)
            {
                FollowerAccountId = followerAccountId;
                Order = order;
            }

            public string FollowerAccountId { get; }
            public Order Order { get; }
        }

        private sealed class ContractFamily
        {
            /// <summary>
            /// All three values are fixed once built. MicroPerMini is stored as a double, with no
            /// check that it is positive or non-zero.
            /// </summary>
            public ContractFamily(string miniSymbol, string microSymbol, double microPerMini)
            {
                MiniSymbol = miniSymbol;
                MicroSymbol = microSymbol;
                MicroPerMini = microPerMini;
            }

            public string MiniSymbol { get; }
            public string MicroSymbol { get; }
            public double MicroPerMini { get; }
        }

        private sealed class AccountRiskState
        {
            /// <summary>
            /// None of the setters take a lock. Sync gives callers one shared object to lock on, so
            /// related fields such as the baseline, watermark and floor can be updated together.
            /// </summary>
            public object Sync { get; } = new object();
            public DateTime TradingDay { get; set; }
            public DateTime RiskPeriodStart { get; set; }
            public double BaselineRealizedPnl { get; set; }
            public double BaselineNetLiquidation { get; set; }
            public double HighWatermark { get; set; }
            public double TrailingDrawdownFloor { get; set; }
            public double DistanceToRiskLimit { get; set; }
            public bool Disabled { get; set; }
            public bool IsManuallyUnlocked { get; set; }
            /// <summary>
            /// DisableReason and RiskReason start as empty strings rather than null, and RiskStatus
            /// starts as "Safe", so a fresh state reads as unrestricted.
            /// </summary>
            public string DisableReason { get; set; } = string.Empty;
            public string RiskStatus { get; set; } = "Safe";
            public string RiskReason { get; set; } = string.Empty;
            public int DailyTradesCount { get; set; }
            public bool WasNewsDisabled { get; set; }
        }

        private sealed class DeferredBracketLeg
        {
            public TradeMessage Message { get; }
            public Nt8FollowerAccountConfig Follower { get; }
            public Account FollowerAccount { get; }
            public ScaledNt8Leg Leg { get; }
            public long CreatedTicks { get; }

            public DeferredBracketLeg(TradeMessage message, Nt8FollowerAccountConfig follower, Account followerAccount, ScaledNt8Leg leg)
            {
                Message = message;
                Follower = follower;
                FollowerAccount = followerAccount;
                Leg = leg;
                // The creation time is stamped in UTC ticks, so age checks are not affected by
                // local clock changes; 10,000,000 ticks equal one second.
                CreatedTicks = DateTime.UtcNow.Ticks;
            }
        }
    }
}
