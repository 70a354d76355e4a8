/*
 * Turns a list of trade executions into the series and axes that the journal's charts bind to: a
 * cumulative daily PnL line with its drawdown, profit and loss columns by weekday, hour,
 * instrument and direction, a doughnut of trade counts per platform, and a scatter of trade
 * duration against net PnL. Each execution's net PnL is RealizedPnl minus Commission. Dates,
 * weekdays and hours come from GetNyTime applied to the exit timestamp. Colours come from Paint
 * with the Chart* brushes, and axes come from CreateAxis and CreatePnlAxes. The scatter's duration
 * limit comes from CalculateScatterMaxDuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI;
using Windows.UI;
using SelriZo.Shared;
using LiveChartsCore;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.Defaults;
using SelriZo.App.Services;

namespace IxlaNia.ViewModels
{
    public partial class JournalViewModel : ObservableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds the chart properties from scratch on each call and assigns fresh arrays, so
        /// bound charts pick up new objects. The list must not be null, because Any() throws on a
        /// null source.
        /// </summary>
        private void BuildCharts(List<TradeExecution> executions)
        {
            // With no executions, the series and axis properties listed below are set to empty
            // arrays and the method returns before any grouping runs.
            if (!executions.Any())
            {
                ScatterSeries = Array.Empty<ISeries>();
                Series = Array.Empty<ISeries>();
                XAxes = Array.Empty<ICartesianAxis>();
                DayOfWeekSeries = Array.Empty<ISeries>();
                DayOfWeekXAxes = Array.Empty<ICartesianAxis>();
                DayOfWeekYAxes = Array.Empty<ICartesianAxis>();
                HourSeries = Array.Empty<ISeries>();
                HourXAxes = Array.Empty<ICartesianAxis>();
                HourYAxes = Array.Empty<ICartesianAxis>();
                InstrumentSeries = Array.Empty<ISeries>();
                InstrumentXAxes = Array.Empty<ICartesianAxis>();
                InstrumentYAxes = Array.Empty<ICartesianAxis>();
                SidePnlSeries = Array.Empty<ISeries>();
                SidePnlXAxes = Array.Empty<ICartesianAxis>();
                SidePnlYAxes = Array.Empty<ICartesianAxis>();
                PlatformSeries = Array.Empty<ISeries>();
                return;
            }

            // Cumulative Daily PnL
            var dailyGroups = executions
                .GroupBy(x => GetNyTime(x.TimestampUtcTicks).Date)
                .Select(g => new { Date = g.Key, Pnl = g.Sum(x => x.RealizedPnl - x.Commission) })
                .OrderBy(x => x.Date)
                .ToList();

            // The two lists stay parallel, with one point per trading day in date order, so index
            // i in both matches dates[i].
            var cumulativePoints = new List<ObservableValue>();
            var drawdownPoints = new List<ObservableValue>();
            // Both the running total and the peak start at zero, so drawdown is measured from a
            // zero starting balance. For example, daily nets of +100, -150 and +30 give cumulative
            // values 100, -50 and -20, a peak of 100 throughout, and drawdowns of 0, -150 and
            // -120.
            double cumulative = 0;
            double runningPeak = 0;

            foreach (var d in dailyGroups)
            {
                cumulative += d.Pnl;
                // The peak is raised before the drawdown is taken, so a new high gives a drawdown
                // of exactly 0, and drawdown is never positive.
                if (cumulative > runningPeak) runningPeak = cumulative;
                double drawdown = cumulative - runningPeak;
                
                cumulativePoints.Add(new ObservableValue(cumulative));
                drawdownPoints.Add(new ObservableValue(drawdown));
            }

            // Labels carry month and day only, formatted with the current culture, and are in the
            // same order as the points.
            var dates = dailyGroups.Select(x => x.Date.ToString("MMM dd")).ToArray();

            Series = new ISeries[]
            {
                new LineSeries<ObservableValue>
                {
                    Name = "Cumulative PnL",
                    Values = cumulativePoints.ToArray(),
                    Fill = Paint(ChartAccent, 70, 1f),
                    Stroke = Paint(ChartAccent, 255, 3f),
                    GeometryFill = Paint(ChartAccent, 255, 1f),
                    GeometryStroke = Paint(ChartAccent, 255, 1f),
                    LineSmoothness = 0.5
                },
                new LineSeries<ObservableValue>
                {
                    Name = "Drawdown from Peak",
                    Values = drawdownPoints.ToArray(),
                    Fill = Paint(ChartLoss, 38, 1f), // ~15% opacity single color
                    Stroke = Paint(ChartLoss, 255, 2f),
                    GeometryFill = null,
                    GeometryStroke = null,
                    LineSmoothness = 0.5
                }
            };

            // The date labels feed the shared x axis of both line series; the y axis uses the
            // common PnL axis setup.
            XAxes = new ICartesianAxis[] { CreateAxis(dates, 35) };
            YAxes = CreatePnlAxes();

            // Day of Week
            var dayOfWeekGroups = executions
                .GroupBy(x => GetNyTime(x.TimestampUtcTicks).DayOfWeek)
                .Select(g => new
                {
                    Day = g.Key,
                    Profits = g.Where(x => (x.RealizedPnl - x.Commission) > 0).Sum(x => x.RealizedPnl - x.Commission),
                    Losses = g.Where(x => (x.RealizedPnl - x.Commission) <= 0).Sum(x => (x.RealizedPnl - x.Commission))
                })
                .OrderBy(x => (int)x.Day == 0 ? 7 : (int)x.Day) // Sunday (0) sorts last
                .ToList();

            // Profits sums only positive nets and Losses sums zero or negative nets, so Losses is
            // never positive. For example, a day with trades of +50, -20 and 0 gives Profits 50
            // and Losses -20. Only weekdays that have at least one execution get a column.
            var dayProfits = dayOfWeekGroups.Select(x => new ObservableValue(x.Profits)).ToArray();
            var dayLosses = dayOfWeekGroups.Select(x => new ObservableValue(x.Losses)).ToArray();

            DayOfWeekSeries = new ISeries[]
            {
                new ColumnSeries<ObservableValue>
                {
                    Name = "Profits",
                    Values = dayProfits,
                    Fill = Paint(ChartProfit, 255, 1f),
                    MaxBarWidth = 28
                },
                new ColumnSeries<ObservableValue>
                {
                    Name = "Losses",
                    Values = dayLosses,
                    Fill = Paint(ChartLoss, 255, 1f),
                    MaxBarWidth = 28
                }
            };

            // Labels are the DayOfWeek enum names, in the Monday-first order set above, so each
            // label lines up with its profit and loss column.
            DayOfWeekXAxes = new ICartesianAxis[]
            {
                CreateAxis(dayOfWeekGroups.Select(x => x.Day.ToString()).ToArray(), 0)
            };
            DayOfWeekYAxes = CreatePnlAxes();

            // Trading Hour
            var hourGroups = executions
                .GroupBy(x => GetNyTime(x.TimestampUtcTicks).Hour)
                .Select(g => new
                {
                    Hour = g.Key,
                    Profits = g.Where(x => (x.RealizedPnl - x.Commission) > 0).Sum(x => x.RealizedPnl - x.Commission),
                    Losses = g.Where(x => (x.RealizedPnl - x.Commission) <= 0).Sum(x => (x.RealizedPnl - x.Commission))
                })
                .OrderBy(x => x.Hour)
                .ToList();

            // Hours run from 0 to 23 in New York time, and only hours with trades appear, so gaps
            // such as an hour with no trades leave no empty column.
            var hourProfits = hourGroups.Select(x => new ObservableValue(x.Profits)).ToArray();
            var hourLosses = hourGroups.Select(x => new ObservableValue(x.Losses)).ToArray();

            HourSeries = new ISeries[]
            {
                new ColumnSeries<ObservableValue>
                {
                    Name = "Profits",
                    Values = hourProfits,
                    Fill = Paint(ChartProfit, 255, 1f),
                    MaxBarWidth = 28
                },
                new ColumnSeries<ObservableValue>
                {
                    Name = "Losses",
                    Values = hourLosses,
                    Fill = Paint(ChartLoss, 255, 1f),
                    MaxBarWidth = 28
                }
            };
            // The hour is padded to two digits, so hour 9 gives the label "09:00".
            HourXAxes = new ICartesianAxis[]
            {
                CreateAxis(hourGroups.Select(x => $"{x.Hour:00}:00").ToArray(), 0)
            };
            HourYAxes = CreatePnlAxes();

            // Instrument
            var instrumentGroups = executions
                .GroupBy(x => x.Instrument)
                .Select(g => new
                {
                    Inst = string.IsNullOrEmpty(g.Key) ? "Unknown" : g.Key,
                    Profits = g.Where(x => (x.RealizedPnl - x.Commission) > 0).Sum(x => x.RealizedPnl - x.Commission),
                    Losses = g.Where(x => (x.RealizedPnl - x.Commission) <= 0).Sum(x => (x.RealizedPnl - x.Commission)),
                    NetPnl = g.Sum(x => x.RealizedPnl - x.Commission)
                })
                .OrderByDescending(x => x.NetPnl)
                .ToList();

            // Instruments are ordered by total net PnL from highest to lowest, so the most
            // profitable instrument is leftmost. A null or empty instrument name is shown as
            // "Unknown".
            var instProfits = instrumentGroups.Select(x => new ObservableValue(x.Profits)).ToArray();
            var instLosses = instrumentGroups.Select(x => new ObservableValue(x.Losses)).ToArray();

            InstrumentSeries = new ISeries[]
            {
                new ColumnSeries<ObservableValue>
                {
                    Name = "Profits",
                    Values = instProfits,
                    Fill = Paint(ChartProfit, 255, 1f),
                    MaxBarWidth = 28
                },
                new ColumnSeries<ObservableValue>
                {
                    Name = "Losses",
                    Values = instLosses,
                    Fill = Paint(ChartLoss, 255, 1f),
                    MaxBarWidth = 28
                }
            };
            InstrumentXAxes = new ICartesianAxis[]
            {
                CreateAxis(instrumentGroups.Select(x => x.Inst).ToArray(), 0)
            };
            InstrumentYAxes = CreatePnlAxes();

            // Side / Direction
            var sideGroups = executions
                .GroupBy(x => GetTradeDirection(x))
                .Select(g => new
                {
                    Side = g.Key,
                    Profits = g.Where(x => (x.RealizedPnl - x.Commission) > 0).Sum(x => x.RealizedPnl - x.Commission),
                    Losses = g.Where(x => (x.RealizedPnl - x.Commission) <= 0).Sum(x => (x.RealizedPnl - x.Commission))
                })
                .OrderBy(x => x.Side.Equals("Long", StringComparison.OrdinalIgnoreCase) ? 0 : x.Side.Equals("Short", StringComparison.OrdinalIgnoreCase) ? 1 : 2)
                .ToList();

            // Direction groups are ordered Long, then Short, then anything else, compared
            // case-insensitively, and the labels below follow the same order so columns and labels
            // stay aligned.
            var sideProfits = sideGroups.Select(x => new ObservableValue(x.Profits)).ToArray();
            var sideLosses = sideGroups.Select(x => new ObservableValue(x.Losses)).ToArray();
            // Any direction other than Long or Short is labelled "Unknown".
            var sideLabels = sideGroups.Select(x => 
                x.Side.Equals("Long", StringComparison.OrdinalIgnoreCase) ? "Buy / Long" :
                x.Side.Equals("Short", StringComparison.OrdinalIgnoreCase) ? "Sell / Short" : "Unknown"
            ).ToArray();

            // These columns use a wider MaxBarWidth of 36 than the other bar charts, which use 28.
            SidePnlSeries = new ISeries[]
            {
                new ColumnSeries<ObservableValue>
                {
                    Name = "Profits",
                    Values = sideProfits,
                    Fill = Paint(ChartProfit, 255, 1f),
                    MaxBarWidth = 36
                },
                new ColumnSeries<ObservableValue>
                {
                    Name = "Losses",
                    Values = sideLosses,
                    Fill = Paint(ChartLoss, 255, 1f),
                    MaxBarWidth = 36
                }
            };

            SidePnlXAxes = new ICartesianAxis[]
            {
                CreateAxis(sideLabels, 0)
            };
            SidePnlYAxes = CreatePnlAxes();

            // Platform Trades (Doughnut)
            var platGroups = executions.GroupBy(x => x.Platform).ToList();
            // Each platform becomes its own PieSeries holding a single value, its trade count, so
            // each slice of the doughnut is a separate series with its own name and colour.
            var platSeriesList = new List<ISeries>();
            foreach (var pg in platGroups)
            {
                // A null or empty platform key is shown as "Unknown". Platforms matching NT8 in
                // any case get the accent colour, and all others get amber.
                string platName = string.IsNullOrEmpty(pg.Key) ? "Unknown" : pg.Key;
                // The count is the number of executions in the group, and the data label shows it
                // as, for example, "NT8: 42 trades".
                int count = pg.Count();
                platSeriesList.Add(new PieSeries<double>
                {
                    Name = platName,
                    Values = new[] { (double)count },
                    Fill = platName.Equals("NT8", StringComparison.OrdinalIgnoreCase) ? Paint(ChartAccent, 230, 1f) : Paint(ChartAmber, 230, 1f),
                    DataLabelsFormatter = point => $"{platName}: {point.Model} trades",
                    DataLabelsPaint = Paint(ChartText, 255, 1f),
                    DataLabelsPosition = LiveChartsCore.Measure.PolarLabelsPosition.Outer
                });
            }
            // Slices appear in the order the platforms first occur in the executions.
            PlatformSeries = platSeriesList.ToArray();

            // Trade Duration Scatter
            var scatterWins = new List<ObservablePoint>();
            var scatterLosses = new List<ObservablePoint>();
            var scatterDurationsMinutes = new List<double>();

            // Only executions with an entry timestamp above zero and a positive duration are
            // plotted. Duration is the exit timestamp minus the entry timestamp, converted to
            // minutes.
            foreach (var ex in executions)
            {
                if (ex.EntryTimestampUtcTicks > 0)
                {
                    double durMinutes = TimeSpan.FromTicks(ex.TimestampUtcTicks - ex.EntryTimestampUtcTicks).TotalMinutes;
                    if (durMinutes > 0)
                    {
                        // NT8 durations within an hour of 6 hours carry a timezone offset; take 360 minutes off.
                        if (ex.Platform == "NT8" && durMinutes > 300 && durMinutes < 420)
                        {
                            // This applies only when the platform string is exactly "NT8" and the
                            // duration is strictly between 300 and 420 minutes. For example, 370
                            // minutes becomes 10. Math.Max keeps an exact 360 from dropping to
                            // zero, so it becomes 0.1.
                            durMinutes = Math.Max(0.1, durMinutes - 360);
                        }

                        // Every plotted duration is recorded here, after the NT8 correction, so
                        // the axis limit below reflects the corrected values.
                        scatterDurationsMinutes.Add(durMinutes);
                        double netPnl = ex.RealizedPnl - ex.Commission;
                        var point = new ObservablePoint(durMinutes, netPnl);
                        // A net PnL of exactly zero goes to the losing points, matching the split
                        // used for the bar charts.
                        if (netPnl > 0)
                        {
                            scatterWins.Add(point);
                        }
                        else
                        {
                            scatterLosses.Add(point);
                        }
                    }
                }
            }

            // Logs how many win and loss points were built, which helps diagnose an empty scatter
            // chart.
            AppLog.Write($"BuildCharts Scatter: winPoints={scatterWins.Count}, lossPoints={scatterLosses.Count}");

            ScatterSeries = new ISeries[]
            {
                new ScatterSeries<ObservablePoint>
                {
                    Name = "Winning Trades",
                    Values = scatterWins.ToArray(),
                    Fill = Paint(ChartProfit, 255, 1f),
                    MinGeometrySize = 8
                },
                new ScatterSeries<ObservablePoint>
                {
                    Name = "Losing Trades",
                    Values = scatterLosses.ToArray(),
                    Fill = Paint(ChartLoss, 255, 1f),
                    MinGeometrySize = 8
                }
            };

            // Scatter X Axis (Duration)
            double maxDurationMinutes = CalculateScatterMaxDuration(scatterDurationsMinutes);
            // The tick step grows with the range. A maximum of 12 minutes or less gives a 1-minute
            // step, up to 60 gives 5 minutes, and anything longer gives 15 minutes. For example, a
            // maximum of 45 gives a step of 5.
            int minStep = maxDurationMinutes <= 12 ? 1 : maxDurationMinutes <= 60 ? 5 : 15;

            // The duration axis has no category labels. It is pinned from 0 to the computed
            // maximum, and values are shown with one decimal, such as "12.5 min".
            ScatterXAxes = new ICartesianAxis[]
            {
                CreateAxis(null, 0, "Duration (minutes)", value => $"{value:0.0} min", minLimit: 0, maxLimit: maxDurationMinutes, minStep: minStep)
            };
            // The y axis reuses the same PnL axis setup as every other chart here.
            ScatterYAxes = CreatePnlAxes();
        }
    }
}
