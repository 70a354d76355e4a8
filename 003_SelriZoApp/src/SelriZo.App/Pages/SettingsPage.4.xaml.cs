using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using System;
using System.Runtime.CompilerServices;
using System.Net.Http;
using System.Text.Json;
using Windows.Foundation;
using Windows.Foundation.Collections;
using System.Threading.Tasks;
using SelriZo.App.Services;
using SelriZo.Shared;
using SelriZo.App.Models;
using System.IO.Compression;

namespace IxlaNia.Pages;

public sealed partial class SettingsPage : Page
{
    private async void HelpButton_Click(object sender, RoutedEventArgs e)
    {
        var (title, content) = GetHelpContent((sender as Button)?.Tag?.ToString() ?? "");

        var dialog = new ContentDialog
        {
            XamlRoot = XamlRoot,
            Title = title,
            CloseButtonText = "OK",
            DefaultButton = ContentDialogButton.Close
        };

        var sv = new ScrollViewer { MaxHeight = 560 };
        sv.Content = new TextBlock
        {
            Text = content,
            TextWrapping = TextWrapping.Wrap,
            IsTextSelectionEnabled = true
        };
        dialog.Content = sv;
        await dialog.ShowAsync();
    }

    private async Task ShowInfoDialogAsync(string title, string message)
    {
        try
        {
            var dialog = new ContentDialog
            {
                XamlRoot = XamlRoot,
                Title = title,
                CloseButtonText = "OK",
                DefaultButton = ContentDialogButton.Close
            };

            var sv = new ScrollViewer { MaxHeight = 480 };
            sv.Content = new TextBlock
            {
                Text = message,
                TextWrapping = TextWrapping.Wrap,
                IsTextSelectionEnabled = true
            };
            dialog.Content = sv;
            await dialog.ShowAsync();
        }
        catch (Exception ex)
        {
            AppLog.Write($"Settings dialog could not be shown ({title}): {ex.Message} | {message}");
        }
    }
}
