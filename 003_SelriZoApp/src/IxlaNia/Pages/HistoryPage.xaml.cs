using System;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using IxlaNia.ViewModels;

namespace IxlaNia.Pages;

public sealed partial class HistoryPage : Page
{
    public HistoryViewModel ViewModel { get; } = new();

    public HistoryPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Unhandled exceptions in an async void override would crash the app, so any load failure is
    /// only logged here.
    /// </summary>
    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        try
        {
            await ViewModel.LoadDataAsync();
        }
        catch (Exception ex)
        {
            SelriZo.App.Services.AppLog.Write("[HistoryPage] LoadDataAsync error: " + ex.Message);
        }
    }
}
