using System.Windows;

namespace SelriZo.Installer
{
    public partial class App : Application
    {
    }
}
