using System.Windows;

namespace ApneaStaticTrainer
{
    /// <summary>
    /// Opens MainWindow at start (StartupUri in App.xaml).
    /// </summary>
    public partial class App : Application
    {
    }
}
