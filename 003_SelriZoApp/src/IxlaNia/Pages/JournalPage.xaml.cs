/*
 * Shows a journal page bound to a JournalViewModel, loading its data on navigation only while the
 * trade list is empty and logging any load failure instead of letting it escape. Header clicks
 * sort the account or symbol breakdown grid. The handler picks the new direction, clears the
 * arrows on the other columns, sorts a copy of the rows by the column's Tag, and then replaces the
 * view model's collection with the sorted one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.UI.Xaml.Controls;
using CommunityToolkit.WinUI.UI.Controls;
using IxlaNia.ViewModels;

namespace IxlaNia.Pages;

public sealed partial class JournalPage : Page
{
    /// <summary>
    /// A single view model is created per page instance, and the get-only property keeps bindings
    /// on that same object.
    /// </summary>
    public JournalViewModel ViewModel { get; } = new();

    public JournalPage()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// This is async void, so any exception not caught here would escape to the dispatcher. A load
    /// that leaves Trades empty is retried on every later navigation.
    /// </summary>
    protected override async void OnNavigatedTo(Microsoft.UI.Xaml.Navigation.NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        if (ViewModel.Trades.Count == 0)
        {
            // Загружаем данные при первом переходе.
            try
            {
                await ViewModel.LoadDataAsync();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the page keeps whatever data it already had.
                SelriZo.App.Services.AppLog.Write("[JournalPage] LoadDataAsync error: " + ex.Message);
            }
        }
    }

    public void DataGrid_Sorting(object sender, DataGridColumnEventArgs e)
    {
        DataGrid dataGrid = (DataGrid)sender;
        string tag = e.Column.Tag?.ToString();
        // Columns without a Tag are ignored, and their arrows stay unchanged.
        if (string.IsNullOrEmpty(tag)) return;

        // Unsorted or descending becomes ascending, and ascending becomes descending. The first
        // click sorts up, the second down, and the third up again.
        bool isAscending = e.Column.SortDirection == null || e.Column.SortDirection == DataGridSortDirection.Descending;
        
        // Reset other columns
        foreach (var col in dataGrid.Columns)
        {
            // Clearing the other columns leaves only the clicked column showing an arrow.
            if (col != e.Column) col.SortDirection = null;
        }
        
        e.Column.SortDirection = isAscending ? DataGridSortDirection.Ascending : DataGridSortDirection.Descending;

        // Sort the underlying collection
        if (dataGrid.ItemsSource == ViewModel.AccountBreakdown)
        {
            // ItemsSource is matched by reference. If the grid does not hold the current
            // collection instance, neither branch runs and only the arrows change.
            var sorted = ViewModel.AccountBreakdown.ToList();
            sorted = SortList(sorted, tag, isAscending);
            ViewModel.AccountBreakdown = new ObservableCollection<AccountSummary>(sorted);
        }
        else if (dataGrid.ItemsSource == ViewModel.SymbolBreakdown)
        {
            var sorted = ViewModel.SymbolBreakdown.ToList();
            sorted = SortList(sorted, tag, isAscending);
            ViewModel.SymbolBreakdown = new ObservableCollection<SymbolSummary>(sorted);
        }
    }

    /// <summary>
    /// Dispatches on the runtime type of T. An unknown tag, or any T other than the two summary
    /// types, returns the list in its given order. OrderBy is stable, so rows with equal keys keep
    /// their previous relative order.
    /// </summary>
    private List<T> SortList<T>(List<T> list, string tag, bool isAscending)
    {
        if (typeof(T) == typeof(AccountSummary))
        {
            var accList = list as List<AccountSummary>;
            list = tag switch
            {
                "Account" => isAscending ? accList.OrderBy(x => x.AccountName).ToList() : accList.OrderByDescending(x => x.AccountName).ToList(),
                "Trades" => isAscending ? accList.OrderBy(x => x.TotalTrades).ToList() : accList.OrderByDescending(x => x.TotalTrades).ToList(),
                "Contracts" => isAscending ? accList.OrderBy(x => x.ContractsTraded).ToList() : accList.OrderByDescending(x => x.ContractsTraded).ToList(),
                "GrossPnL" => isAscending ? accList.OrderBy(x => x.GrossPnL).ToList() : accList.OrderByDescending(x => x.GrossPnL).ToList(),
                "Commission" => isAscending ? accList.OrderBy(x => x.Commission).ToList() : accList.OrderByDescending(x => x.Commission).ToList(),
                "NetPnL" => isAscending ? accList.OrderBy(x => x.NetPnL).ToList() : accList.OrderByDescending(x => x.NetPnL).ToList(),
                _ => accList
            } as List<T>;
        }
        else if (typeof(T) == typeof(SymbolSummary))
        {
            var symList = list as List<SymbolSummary>;
            list = tag switch
            {
                "Symbol" => isAscending ? symList.OrderBy(x => x.Symbol).ToList() : symList.OrderByDescending(x => x.Symbol).ToList(),
                "Trades" => isAscending ? symList.OrderBy(x => x.TotalTrades).ToList() : symList.OrderByDescending(x => x.TotalTrades).ToList(),
                "Contracts" => isAscending ? symList.OrderBy(x => x.ContractsTraded).ToList() : symList.OrderByDescending(x => x.ContractsTraded).ToList(),
                "GrossPnL" => isAscending ? symList.OrderBy(x => x.GrossPnL).ToList() : symList.OrderByDescending(x => x.GrossPnL).ToList(),
                "Commission" => isAscending ? symList.OrderBy(x => x.Commission).ToList() : symList.OrderByDescending(x => x.Commission).ToList(),
                "NetPnL" => isAscending ? symList.OrderBy(x => x.NetPnL).ToList() : symList.OrderByDescending(x => x.NetPnL).ToList(),
                _ => symList
            } as List<T>;
        }
        return list;
    }
}
