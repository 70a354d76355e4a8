// Stand-in for the NinjaTrader 8 host: NinjaTrader.Cbi as a simulated broker. Accounts hold orders and positions;
// orders move through their states and raise OrderUpdate; a market order fills at its instrument's price, a working
// order when the host fills it; each fill raises ExecutionUpdate and PositionUpdate. Only what the add-on calls, plus
// the few members a host uses to set it up (Account constructor, Account.All, Instrument.Register, Instrument.Price,
// Account.HoldMarketOrders, Account.Fill).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace NinjaTrader.Cbi
{
    public enum OrderAction { Buy, BuyToCover, Sell }
    public enum OrderType { Limit, Market, StopLimit, StopMarket }
    /// <summary>
    /// This stub has no Working, CancelPending, CancelSubmitted or Rejected state. An accepted
    /// order stays Accepted while it works, and a cancel goes straight to Cancelled. NinjaTrader
    /// moves accepted orders on to Working and passes cancels through CancelPending and
    /// CancelSubmitted.
    /// </summary>
    public enum OrderState { Initialized, Submitted, Accepted, ChangePending, ChangeSubmitted, PartFilled, TriggerPending, Filled, Cancelled }
    public enum TimeInForce { Day }
    public enum MarketPosition { Flat, Long, Short }
    public enum AccountItem { BuyingPower, CashValue, NetLiquidation, ProjectedCashBalance, RealizedProfitLoss, TotalCashBalance, UnrealizedProfitLoss }
    public enum Currency { UsDollar }
    public enum PerformanceUnit { Currency }
    public enum AccountStatus { Enabled, Deactivated, HidePositions }
    public enum ConnectionStatus { Disconnected, Connected }

    public sealed class MasterInstrument
    {
        internal MasterInstrument(string name, double pointValue)
        {
            Name = name;
            PointValue = pointValue;
        }

        public string Name { get; }
        public double PointValue { get; }
    }

    public sealed class Instrument
    {
        private static readonly ConcurrentDictionary<string, Instrument> Registered = new ConcurrentDictionary<string, Instrument>(StringComparer.OrdinalIgnoreCase);

        private Instrument(string fullName, MasterInstrument master)
        {
            FullName = fullName;
            MasterInstrument = master;
        }

        public string FullName { get; }
        public MasterInstrument MasterInstrument { get; }

        /// <summary>Host: the last price; market orders fill at it and open positions are valued at it.</summary>
        public double Price { get; set; }

        /// <summary>Host: makes an instrument such as "ES 03-27" known (master name "ES").</summary>
        public static Instrument Register(string fullName, double pointValue, double price)
        {
            var instrument = new Instrument(fullName, new MasterInstrument(fullName.Split(' ')[0], pointValue)) { Price = price };
            Registered[fullName] = instrument;
            return instrument;
        }

        /// <summary>The registered instrument of that full name, or null (instruments come only from the host here).</summary>
        public static Instrument GetInstrument(string name, bool createIfNotExist)
        {
            Instrument instrument;
            return name != null && Registered.TryGetValue(name.Trim(), out instrument) ? instrument : null;
        }

        /// <summary>The instrument written with other spacing or dashes ("ES 0327"), or the first one of a master name ("ES").</summary>
        public static Instrument GetInstrumentFuzzy(string name)
        {
            string wanted = Compact(name);
            var all = Registered.Values.OrderBy(i => i.FullName, StringComparer.OrdinalIgnoreCase).ToArray();
            return all.FirstOrDefault(i => Compact(i.FullName) == wanted) ?? all.FirstOrDefault(i => Compact(i.MasterInstrument.Name) == wanted);
        }

        private static string Compact(string name)
        {
            return new string((name ?? string.Empty).Where(c => !char.IsWhiteSpace(c) && c != '-').ToArray()).ToUpperInvariant();
        }
    }

    public sealed class Connection
    {
        public ConnectionStatus Status { get; internal set; } = ConnectionStatus.Connected;
    }

    public sealed class Order
    {
        public long Id { get; internal set; }
        public string OrderId { get; internal set; }
        public string Name { get; internal set; }
        public Account Account { get; internal set; }
        public Instrument Instrument { get; internal set; }
        public OrderAction OrderAction { get; internal set; }
        public OrderType OrderType { get; internal set; }
        public OrderState OrderState { get; internal set; }
        public TimeInForce TimeInForce { get; internal set; }
        public string Oco { get; internal set; }
        public int Quantity { get; internal set; }
        public double LimitPrice { get; internal set; }
        public double StopPrice { get; internal set; }
        public double AverageFillPrice { get; internal set; }

        /// <summary>The values Account.Change applies.</summary>
        public int QuantityChanged { get; set; }
        public double LimitPriceChanged { get; set; }
        public double StopPriceChanged { get; set; }

        internal bool IsBuy => OrderAction == OrderAction.Buy || OrderAction == OrderAction.BuyToCover;
        internal bool IsWorking => OrderState != OrderState.Filled && OrderState != OrderState.Cancelled && OrderState != OrderState.Initialized;
    }

    public sealed class Position
    {
        internal Position(Account account, Instrument instrument)
        {
            Account = account;
            Instrument = instrument;
        }

        public Account Account { get; }
        public Instrument Instrument { get; }
        public MarketPosition MarketPosition => Signed > 0 ? MarketPosition.Long : Signed < 0 ? MarketPosition.Short : MarketPosition.Flat;
        public int Quantity => Math.Abs(Signed);
        public double AveragePrice { get; internal set; }
        internal int Signed { get; set; }

        /// <summary>Open profit in currency at <paramref name="price"/>, by default the instrument's price.</summary>
        public double GetUnrealizedProfitLoss(PerformanceUnit unit, double price = double.MinValue)
        {
            return ((price == double.MinValue ? Instrument.Price : price) - AveragePrice) * Signed * Instrument.MasterInstrument.PointValue;
        }
    }

    public sealed class Execution
    {
        public string ExecutionId { get; internal set; }
        public Account Account { get; internal set; }
        public Instrument Instrument { get; internal set; }
        public Order Order { get; internal set; }
        public MarketPosition MarketPosition { get; internal set; }
        /// <summary>
        /// Never set in this stub, so every execution reports 0 commission. In NinjaTrader the
        /// commission comes from the account's commission settings.
        /// </summary>
        public double Commission { get; internal set; }
    }

    public sealed class OrderEventArgs : EventArgs
    {
        internal OrderEventArgs(Order order)
        {
            Order = order;
            OrderState = order.OrderState;
            LimitPrice = order.LimitPrice;
            StopPrice = order.StopPrice;
            Quantity = order.Quantity;
        }

        public Order Order { get; }
        public OrderState OrderState { get; }
        public double LimitPrice { get; }
        public double StopPrice { get; }
        public int Quantity { get; }
    }

    public sealed class ExecutionEventArgs : EventArgs
    {
        internal ExecutionEventArgs(Execution execution, int quantity, double price)
        {
            Execution = execution;
            Quantity = quantity;
            Price = price;
        }

        public Execution Execution { get; }
        public string ExecutionId => Execution.ExecutionId;
        public string OrderId => Execution.Order.OrderId;
        public int Quantity { get; }
        public double Price { get; }
    }

    public sealed class PositionEventArgs : EventArgs
    {
        internal PositionEventArgs(Position position)
        {
            Position = position;
            MarketPosition = position.MarketPosition;
            Quantity = position.Quantity;
        }

        public Position Position { get; }
        public MarketPosition MarketPosition { get; }
        public int Quantity { get; }
    }

    public sealed class AccountItemEventArgs : EventArgs
    {
        internal AccountItemEventArgs(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public sealed class Account
    {
        private static int nextAccountId;
        private static long nextOrderId;
        private static long nextExecutionId;

        private readonly object sync = new object();
        private readonly List<Order> orders = new List<Order>();
        private readonly List<Position> positions = new List<Position>();
        private readonly double startingCash;
        private double realizedProfitLoss;

        /// <summary>Host: a connected simulation account with its starting cash; add it to All.</summary>
        public Account(string name, double startingCash)
        {
            Id = Interlocked.Increment(ref nextAccountId);
            Name = name;
            DisplayName = name;
            this.startingCash = startingCash;
        }

        public static List<Account> All { get; } = new List<Account>();

        public int Id { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public AccountStatus AccountStatus { get; } = AccountStatus.Enabled;
        public Connection Connection { get; } = new Connection();
        public ConnectionStatus ConnectionStatus => Connection.Status;
        public Currency Denomination => Currency.UsDollar;

        /// <summary>Host: market orders stay working, as on a slow fill, until the host fills them.</summary>
        public bool HoldMarketOrders { get; set; }

        public IEnumerable<Order> Orders
        {
            get { lock (sync) return orders.ToArray(); }
        }

        public IEnumerable<Position> Positions
        {
            get { lock (sync) return positions.ToArray(); }
        }

        public event EventHandler<OrderEventArgs> OrderUpdate;
        public event EventHandler<ExecutionEventArgs> ExecutionUpdate;
        public event EventHandler<PositionEventArgs> PositionUpdate;

        public AccountItemEventArgs GetAccountItem(AccountItem item, Currency currency)
        {
            double realized, unrealized = 0;
            lock (sync)
            {
                realized = realizedProfitLoss;
                foreach (Position position in positions)
                    unrealized += position.GetUnrealizedProfitLoss(PerformanceUnit.Currency);
            }

            double cash = startingCash + realized;
            switch (item)
            {
                case AccountItem.RealizedProfitLoss: return new AccountItemEventArgs(realized);
                case AccountItem.UnrealizedProfitLoss: return new AccountItemEventArgs(unrealized);
                case AccountItem.CashValue:
                case AccountItem.TotalCashBalance: return new AccountItemEventArgs(cash);
                default: return new AccountItemEventArgs(cash + unrealized);
            }
        }

        public Order CreateOrder(Instrument instrument, OrderAction action, OrderType orderType, TimeInForce timeInForce, int quantity,
            double limitPrice, double stopPrice, string oco, string name, object customOrder)
        {
            if (instrument == null) throw new ArgumentNullException(nameof(instrument));
            if (quantity <= 0) throw new ArgumentOutOfRangeException(nameof(quantity), "Order quantity must be positive.");
            return new Order
            {
                Id = Interlocked.Increment(ref nextOrderId),
                OrderId = Guid.NewGuid().ToString("N"),
                Name = name ?? string.Empty,
                Account = this,
                Instrument = instrument,
                OrderAction = action,
                OrderType = orderType,
                OrderState = OrderState.Initialized,
                TimeInForce = timeInForce,
                Oco = oco ?? string.Empty,
                Quantity = quantity,
                LimitPrice = limitPrice,
                StopPrice = stopPrice,
                QuantityChanged = quantity,
                LimitPriceChanged = limitPrice,
                StopPriceChanged = stopPrice
            };
        }

        /// <summary>Submitted, Accepted; a market order then fills at its instrument's price (unless held), others work until filled or cancelled.</summary>
        public void Submit(IEnumerable<Order> submitted)
        {
            var events = new List<Action>();
            lock (sync)
            {
                foreach (Order order in submitted)
                {
                    if (order.Account != this) throw new InvalidOperationException("Order " + order.Id + " belongs to another account.");
                    if (order.OrderState != OrderState.Initialized) throw new InvalidOperationException("Order " + order.Id + " was already submitted.");
                    orders.Add(order);
                    SetState(order, OrderState.Submitted, events);
                    SetState(order, OrderState.Accepted, events);
                    // In NinjaTrader, fills arrive later from the connection. Here a market order
                    // fills inside Submit at Instrument.Price, and its OrderUpdate,
                    // ExecutionUpdate and PositionUpdate handlers all run on the calling thread
                    // before Submit returns.
                    if (order.OrderType == OrderType.Market && !HoldMarketOrders)
                        FillLocked(order, order.Instrument.Price, events);
                }
            }

            Raise(events);
        }

        /// <summary>Applies QuantityChanged / LimitPriceChanged / StopPriceChanged to working orders: ChangePending, then Accepted.</summary>
        public void Change(IEnumerable<Order> changed)
        {
            var events = new List<Action>();
            lock (sync)
            {
                foreach (Order order in changed.Where(o => o.Account == this && o.IsWorking))
                {
                    if (order.QuantityChanged > 0) order.Quantity = order.QuantityChanged;
                    order.LimitPrice = order.LimitPriceChanged;
                    order.StopPrice = order.StopPriceChanged;
                    SetState(order, OrderState.ChangePending, events);
                    SetState(order, OrderState.Accepted, events);
                }
            }

            Raise(events);
        }

        public void Cancel(IEnumerable<Order> cancelled)
        {
            var events = new List<Action>();
            lock (sync)
            {
                foreach (Order order in cancelled.Where(o => o.Account == this && o.IsWorking))
                    SetState(order, OrderState.Cancelled, events);
            }

            Raise(events);
        }

        /// <summary>Cancels the working orders of the instruments and closes their positions at market.</summary>
        public void Flatten(ICollection<Instrument> instruments)
        {
            var closing = new List<Order>();
            foreach (Instrument instrument in instruments)
            {
                Cancel(Orders.Where(o => o.Instrument == instrument));
                Position position = Positions.FirstOrDefault(p => p.Instrument == instrument);
                if (position != null && position.Signed != 0)
                    closing.Add(CreateOrder(instrument, position.Signed > 0 ? OrderAction.Sell : OrderAction.BuyToCover, OrderType.Market, TimeInForce.Day,
                        position.Quantity, 0, 0, string.Empty, "Close", null));
            }

            Submit(closing);
        }

        /// <summary>Host: fills a working order at its limit (or stop) price, a held market order at its instrument's price.</summary>
        public void Fill(Order order)
        {
            var events = new List<Action>();
            lock (sync)
            {
                if (order.Account != this || !order.IsWorking) throw new InvalidOperationException("Order " + order.Id + " is not working on " + Name + ".");
                FillLocked(order, order.OrderType == OrderType.Market ? order.Instrument.Price
                    : order.OrderType == OrderType.Limit || order.OrderType == OrderType.StopLimit ? order.LimitPrice : order.StopPrice, events);
            }

            Raise(events);
        }

        private void FillLocked(Order order, double price, List<Action> events)
        {
            Position position = positions.FirstOrDefault(p => p.Instrument == order.Instrument);
            if (position == null)
            {
                position = new Position(this, order.Instrument);
                positions.Add(position);
            }

            int before = position.Signed;
            // Every fill in this stub takes the whole order quantity, so no order ever reaches
            // PartFilled. NinjaTrader can fill an order in several parts.
            int after = before + (order.IsBuy ? order.Quantity : -order.Quantity);
            if (before != 0 && Math.Sign(after - before) != Math.Sign(before))
            {
                int closed = Math.Min(Math.Abs(before), order.Quantity);
                realizedProfitLoss += (price - position.AveragePrice) * closed * Math.Sign(before) * order.Instrument.MasterInstrument.PointValue;
            }

            if (after == 0)
                position.AveragePrice = 0;
            else if (Math.Sign(after) != Math.Sign(before))
                position.AveragePrice = price;
            else if (Math.Abs(after) > Math.Abs(before))
                position.AveragePrice = (position.AveragePrice * Math.Abs(before) + price * order.Quantity) / Math.Abs(after);
            position.Signed = after;
            if (after == 0)
                positions.Remove(position);

            order.AverageFillPrice = price;
            SetState(order, OrderState.Filled, events);
            var execution = new Execution
            {
                ExecutionId = "E" + Interlocked.Increment(ref nextExecutionId),
                Account = this,
                Instrument = order.Instrument,
                Order = order,
                MarketPosition = order.IsBuy ? MarketPosition.Long : MarketPosition.Short
            };
            var executionArgs = new ExecutionEventArgs(execution, order.Quantity, price);
            var positionArgs = new PositionEventArgs(position);
            events.Add(() => ExecutionUpdate?.Invoke(this, executionArgs));
            events.Add(() => PositionUpdate?.Invoke(this, positionArgs));

            if (!string.IsNullOrEmpty(order.Oco))
            {
                foreach (Order other in orders.Where(o => o != order && o.Oco == order.Oco && o.IsWorking).ToArray())
                    SetState(other, OrderState.Cancelled, events);
            }
        }

        private void SetState(Order order, OrderState state, List<Action> events)
        {
            order.OrderState = state;
            var args = new OrderEventArgs(order);
            events.Add(() => OrderUpdate?.Invoke(this, args));
        }

        private static void Raise(List<Action> events)
        {
            foreach (Action raise in events)
                raise();
        }
    }
}
