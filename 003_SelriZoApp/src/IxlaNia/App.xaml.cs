/*
 * Sets up crash logging for three kinds of unhandled exception before the XAML components load. On
 * launch it logs startup details, forces creation of the heartbeat and news singletons, and opens
 * the main window, which it also publishes through a static property.
 */
using System;
using Microsoft.UI.Xaml;
using SelriZo.App.Services;
using SelriZo.Shared;

namespace IxlaNia
{
    public partial class App : Application
    {
        /// <summary>
        /// Stays null until OnLaunched assigns it, so code that reads it earlier gets no window.
        /// </summary>
        public static Window? CurrentWindow { get; private set; }
        private Window? _window;

        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // ExceptionObject is typed as object and need not be an Exception, so other values
                // are logged through their string form.
                if (e.ExceptionObject is Exception ex)
                {
                    AppLog.WriteCrash(ex);
                }
                else
                {
                    AppLog.Write("Unhandled non-exception crash object: " + e.ExceptionObject?.ToString());
                }
            };

            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                AppLog.WriteCrash(e.Exception);
                Sentry.SentrySdk.CaptureException(e.Exception);
                // Marking the exception observed stops it from escalating further once it has been
                // logged and reported.
                e.SetObserved();
            };

            this.UnhandledException += (s, e) =>
            {
                AppLog.WriteCrash(e.Exception);
                Sentry.SentrySdk.CaptureException(e.Exception);
                // Leaving Handled false keeps the framework's default crash handling after logging
                // and reporting.
                e.Handled = false;
            };

            InitializeComponent();
        }

        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            AppLog.Write("SelriZo Control Center v1.61 started.");
            AppLog.Write("Process path: " + Environment.ProcessPath);
            AppLog.Write("SelriZo home: " + SelriZoPaths.Root);

            // Touch the singletons once so they are created at startup.
            _ = AppServices.HeartbeatService;
            _ = AppServices.NewsService;

            _window = new MainWindow();
            CurrentWindow = _window;
            _window.Activate();
        }
    }
}
