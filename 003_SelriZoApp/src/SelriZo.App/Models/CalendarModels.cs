/*
 * Holds the data for a trading calendar. CalendarDayModel keeps one day's date, net P&L, trade
 * count and month/today flags as toolkit-generated observable properties, and derives its display
 * text and colour flags from them when read. CalendarWeekModel groups day models into a list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;

namespace SelriZo.App.Models
{
    public sealed partial class CalendarDayModel : ObservableObject
    {
        [ObservableProperty]
        private DateTime date;

        [ObservableProperty]
        private double netPnl;

        [ObservableProperty]
        private int tradesCount;

        [ObservableProperty]
        private bool isCurrentMonth;

        [ObservableProperty]
        private bool isToday;

        public string DayNumber => Date.Day.ToString();
        public bool HasTrades => TradesCount > 0;
        public bool IsGreenDay => NetPnl > 0;
        public bool IsRedDay => NetPnl < 0;
        /// <summary>
        /// Zero gives an empty string. Positive values get an explicit "+", so 125.5 shows as
        /// "+$125.50" under en-US culture. Negative values take their sign from the currency
        /// format.
        /// </summary>
        public string NetPnlText => NetPnl != 0 ? (NetPnl > 0 ? "+" : "") + NetPnl.ToString("C2") : string.Empty;
    }

    public sealed class CalendarWeekModel
    {
        public List<CalendarDayModel> Days { get; set; } = new List<CalendarDayModel>();
    }
}
