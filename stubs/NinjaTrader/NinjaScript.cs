// Stand-in for the NinjaTrader 8 host: the NinjaScript add-on base class and the namespaces the add-on's using lines name.
// Only what the add-on calls, plus SetState for the host that drives it.
using System;

namespace NinjaTrader.NinjaScript
{
    public enum State
    {
        SetDefaults,
        Configure,
        Active,
        DataLoaded,
        Realtime,
        Terminated
    }

    public abstract class AddOnBase
    {
        public State State { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }

        protected virtual void OnStateChange()
        {
        }

        /// <summary>Writes to the NinjaScript output (here: standard output).</summary>
        public void Print(string text)
        {
            Console.WriteLine(text);
        }

        /// <summary>Host: moves the add-on to a state and calls OnStateChange, as NinjaTrader does.</summary>
        public void SetState(State state)
        {
            State = state;
            OnStateChange();
        }
    }
}

// Namespaces the add-on imports and does not otherwise use; a namespace exists only through a type.
namespace NinjaTrader.Core { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Core.FloatingPoint { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Custom.AddOns { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Data { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Gui { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Gui.Chart { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Gui.NinjaScript { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Gui.Settings { internal static class NamespaceAnchor { } }
namespace NinjaTrader.Gui.Tools { internal static class NamespaceAnchor { } }
namespace NinjaTrader.NinjaScript.DrawingTools { internal static class NamespaceAnchor { } }
namespace NinjaTrader.NinjaScript.Indicators { internal static class NamespaceAnchor { } }
