/*
 * Builds the settings editor: a new SettingsVm becomes the data context, and each closing of the
 * window passes its cancellable close event to that view-model's ClosingCommand.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;

namespace GarleVan.Settings
{
    public partial class SettingsWindow: Window
    {
		public const string Argument = "--config";

        public SettingsWindow()
        {
            InitializeComponent();
            var settings = new ViewModels.SettingsVm();
            DataContext = settings;
            Closing += (sender, e) => settings.ClosingCommand.Execute(e);
        }
    }
}
