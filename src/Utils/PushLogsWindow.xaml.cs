using System.Windows;
using GarleVan.Settings.ViewModels;

namespace GarleVan.Utils
{
    /// <summary>
    /// The dialog that sends the logs to the log server or saves them as a zip.
    /// </summary>
    public partial class PushLogsWindow : Window
    {
        public PushLogsWindow()
        {
            InitializeComponent();
            DataContext = new PushLogsVm();
        }
    }
}
