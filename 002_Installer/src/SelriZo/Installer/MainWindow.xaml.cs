using System.Windows;

namespace SelriZo.Installer
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the window from its XAML markup; no other setup happens here.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
