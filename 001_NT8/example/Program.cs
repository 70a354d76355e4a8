// Host example: plays NinjaTrader 8's part for the SelriZo add-on, on the NinjaTrader stand-in (stubs/NinjaTrader),
// and the Quantower side of the add-on's two named pipes.
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using NinjaTrader.Cbi;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.AddOns;

internal static class Program
{
    private const string Usage =
        "commands: place ACCOUNT buy|sell QTY INSTRUMENT market|limit PRICE|stop PRICE | change ORDER QTY PRICE | cancel ORDER | fill ORDER\n" +
        "          price INSTRUMENT PRICE | accounts | send TRADEMESSAGE-JSON | quit";

    private static StreamWriter reverseWriter;

    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: mono SelriZo.NT8.Example.exe ACCOUNT [ACCOUNT ...]   (the leader and followers of the NT8 config)");
            // Exit code 2 when no account is named.
            return 2;
        }

        // Instruments (full name, point value, price) and the accounts named on the command line, as NinjaTrader has them.
        Instrument.Register("ES 03-27", 50, 5000);
        Instrument.Register("MES 03-27", 5, 5000);
        Instrument.Register("NQ 03-27", 20, 21000);
        Instrument.Register("MNQ 03-27", 2, 21000);
        Instrument.Register("CL 03-27", 1000, 70);
        foreach (string name in args)
            Account.All.Add(new Account(name, 100000));

        // Background thread, so it ends when Main returns.
        new Thread(PrintQuantowerPipe) { IsBackground = true }.Start();

        var addOn = new QuantowerSelriZoNt8AccountCopier();
        var host = Application.Current.Dispatcher;
        // States are set one at a time on the dispatcher, in this order.
        host.Invoke(() => addOn.SetState(State.SetDefaults));
        host.Invoke(() => addOn.SetState(State.Configure));
        host.Invoke(() => addOn.SetState(State.Active));
        Console.WriteLine(addOn.Name + " is running. " + Usage);

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string command = line.Trim();
            if (command.Length == 0) continue;
            try
            {
                // Commands run on the dispatcher thread, where the add-on's state changes also
                // run. An exception comes back through Invoke and is printed without ending the
                // loop.
                host.Invoke(() => Execute(command));
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: " + ex.Message);
            }
        }

        host.Invoke(() => addOn.SetState(State.Terminated));
        Thread.Sleep(500); // lets the add-on's log writer finish
        return 0;
    }

    private static void Execute(string command)
    {
        string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "place":
                // The instrument name can hold spaces, so it spans from word 4 up to the
                // order-type word. "place A1 buy 2 ES 03-27 limit 4990" gives "ES 03-27", the type
                // at 6 and the price at 7. With no type word FindIndex returns -1, Join throws,
                // and Main prints the error.
                int typeAt = Array.FindIndex(words, w => w == "market" || w == "limit" || w == "stop");
                Account account = FindAccount(words[1]);
                Instrument instrument = FindInstrument(string.Join(" ", words, 4, typeAt - 4));
                OrderType type = words[typeAt] == "market" ? OrderType.Market : words[typeAt] == "limit" ? OrderType.Limit : OrderType.StopMarket;
                double price = type == OrderType.Market ? 0 : Number(words[typeAt + 1]);
                Order order = account.CreateOrder(instrument, words[2] == "buy" ? OrderAction.Buy : OrderAction.Sell, type, TimeInForce.Day,
                    (int)Number(words[3]), type == OrderType.Limit ? price : 0, type == OrderType.StopMarket ? price : 0, string.Empty, "Entry", null);
                account.Submit(new[] { order });
                Console.WriteLine("order " + order.Id + " " + order.OrderState);
                break;
            case "change":
                Order changed = FindOrder(words[1]);
                changed.QuantityChanged = (int)Number(words[2]);
                // Any non-limit order, market included, takes the new price as its stop price.
                if (changed.OrderType == OrderType.Limit) changed.LimitPriceChanged = Number(words[3]);
                else changed.StopPriceChanged = Number(words[3]);
                changed.Account.Change(new[] { changed });
                break;
            case "cancel":
                Order cancelled = FindOrder(words[1]);
                cancelled.Account.Cancel(new[] { cancelled });
                break;
            case "fill":
                Order filled = FindOrder(words[1]);
                filled.Account.Fill(filled);
                break;
            case "price":
                // The last word is the price and every word between is the instrument name: "price
                // MES 03-27 5001.5" sets MES 03-27 to 5001.5.
                FindInstrument(string.Join(" ", words, 1, words.Length - 2)).Price = Number(words[words.Length - 1]);
                break;
            case "accounts":
                PrintAccounts();
                break;
            case "send":
                // The JSON is taken from the raw command rather than from words, so spaces inside
                // it survive; Substring(4) drops "send".
                SendToReversePipe(command.Substring(4).Trim());
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    private static void PrintAccounts()
    {
        foreach (Account account in Account.All)
        {
            Console.WriteLine(account.Name + " cash=" + Item(account, AccountItem.CashValue) + " realized=" + Item(account, AccountItem.RealizedProfitLoss) +
                " unrealized=" + Item(account, AccountItem.UnrealizedProfitLoss) + " netLiquidation=" + Item(account, AccountItem.NetLiquidation));
            foreach (Position p in account.Positions)
                Console.WriteLine("  position " + p.Instrument.FullName + " " + p.MarketPosition + " " + p.Quantity + " @ " + p.AveragePrice.ToString(CultureInfo.InvariantCulture));
            foreach (Order o in account.Orders)
                Console.WriteLine("  order " + o.Id + " " + o.OrderAction + " " + o.OrderType + " " + o.Quantity + " " + o.Instrument.FullName +
                    " limit=" + o.LimitPrice.ToString(CultureInfo.InvariantCulture) + " stop=" + o.StopPrice.ToString(CultureInfo.InvariantCulture) +
                    " " + o.OrderState + " " + o.Name);
        }
    }

    /// <summary>Quantower's end of QuantowerSelriZoPipe: prints every line the add-on sends.</summary>
    private static void PrintQuantowerPipe()
    {
        while (true)
        {
            try
            {
                // One inbound instance at a time. When the add-on closes its end, ReadLine returns
                // null and a fresh server waits for the next connection.
                using (var server = new NamedPipeServerStream("QuantowerSelriZoPipe", PipeDirection.In, 1, PipeTransmissionMode.Byte))
                {
                    server.WaitForConnection();
                    using (var reader = new StreamReader(server, new UTF8Encoding(false)))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            Console.WriteLine("QuantowerSelriZoPipe< " + line);
                    }
                }
            }
            catch (IOException ex)
            {
                Console.WriteLine("QuantowerSelriZoPipe: " + ex.Message);
                Thread.Sleep(250);
            }
        }
    }

    /// <summary>Quantower's end of QuantowerSelriZoReversePipe: sends one TradeMessage line to the add-on.</summary>
    private static void SendToReversePipe(string json)
    {
        // Connects on first use and keeps the writer for later sends. A connect that times out
        // after 2 s throws and leaves reverseWriter null, so the next send tries again.
        if (reverseWriter == null)
        {
            var client = new NamedPipeClientStream(".", "QuantowerSelriZoReversePipe", PipeDirection.Out);
            try
            {
                client.Connect(2000);
            }
            catch
            {
                client.Dispose();
                throw;
            }

            reverseWriter = new StreamWriter(client, new UTF8Encoding(false)) { AutoFlush = true };
        }

        try
        {
            reverseWriter.WriteLine(json);
        }
        catch (IOException)
        {
            // A failed write drops the connection so the next send reconnects; the failed line is
            // not resent.
            reverseWriter.BaseStream.Dispose();
            reverseWriter = null;
            throw;
        }
    }

    private static Account FindAccount(string name)
    {
        // Account names match ignoring case.
        return Account.All.FirstOrDefault(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("no account " + name);
    }

    private static Instrument FindInstrument(string name)
    {
        return Instrument.GetInstrument(name, false) ?? throw new ArgumentException("no instrument " + name);
    }

    private static Order FindOrder(string id)
    {
        return Account.All.SelectMany(a => a.Orders).FirstOrDefault(o => o.Id.ToString(CultureInfo.InvariantCulture) == id) ?? throw new ArgumentException("no order " + id);
    }

    private static double Number(string text)
    {
        // Invariant culture, so "4990.25" parses the same under any locale.
        return double.Parse(text, CultureInfo.InvariantCulture);
    }

    private static string Item(Account account, AccountItem item)
    {
        // "0.##" prints at most two decimals: 1234.5 gives "1234.5" and 100000 gives "100000".
        return account.GetAccountItem(item, Currency.UsDollar).Value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
