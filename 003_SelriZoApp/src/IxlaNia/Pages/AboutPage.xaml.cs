/*
 * WinUI page code-behind that exposes a logs view model.
 */
using Microsoft.UI.Xaml.Controls;
using SelriZo.App.ViewModels;

namespace IxlaNia.Pages
{
    public sealed partial class AboutPage : Page
    {
        /// <summary>
        /// Created per page instance; getter-only, so never replaced.
        /// </summary>
        public LogsViewModel ViewModel { get; } = new LogsViewModel();

        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
