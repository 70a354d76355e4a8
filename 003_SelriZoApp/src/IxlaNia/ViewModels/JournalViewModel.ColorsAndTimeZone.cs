/*
 * Supplies the journal view model's chart colors, resolves the New York time zone once for
 * converting stored UTC ticks, and holds observable total-PnL and loading values plus
 * calendar-month, scatter-range and pointer-hover fields.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.Kernel.Drawing;
using LiveChartsCore.Measure;
using LiveChartsCore.Kernel.Sketches;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using SkiaSharp;
using SelriZo.App.Models;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace IxlaNia.ViewModels;

public partial class JournalViewModel : ObservableObject
{
    private static readonly SKColor ChartText = new(190, 198, 210);
    /// <summary>
    /// Alpha 22 of 255 keeps grid lines faint behind the plotted data.
    /// </summary>
    private static readonly SKColor ChartGrid = new(199, 210, 224, 22);
    private static readonly SKColor ChartProfit = new(74, 222, 128);
    private static readonly SKColor ChartLoss = new(248, 113, 113);
    private static readonly SKColor ChartAccent = new(76, 201, 240);
    private static readonly SKColor ChartAmber = new(251, 191, 36);

    private static readonly TimeZoneInfo _nyTimeZone;

    static JournalViewModel()
    {
        // If the zone lookup throws for any reason, local time is used instead, so later
        // conversions show local rather than New York time.
        try
        {
            _nyTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        }
        catch
        {
            _nyTimeZone = TimeZoneInfo.Local;
        }
    }

    /// <summary>
    /// Ticks are read as UTC and the zone's daylight rules apply, e.g. 14:30 UTC becomes 09:30 in
    /// winter and 10:30 in summer.
    /// </summary>
    private DateTime GetNyTime(long ticks) => TimeZoneInfo.ConvertTimeFromUtc(new DateTime(ticks, DateTimeKind.Utc), _nyTimeZone);

    /// <summary>
    /// The generated TotalPnl setter also raises a change notification for TotalPnlFormatted.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(TotalPnlFormatted))]
    private double _totalPnl;
    [ObservableProperty]
    private bool _isLoading = true;

    private DateTime _currentCalendarMonth = DateTime.Today;

    private double _scatterRange;
    private int _hoverIndex;
    private int _hoverSeriesIndex;
    private double _pointerX;
    private double _pointerY;
}
