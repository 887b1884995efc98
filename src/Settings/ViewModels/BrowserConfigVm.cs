/*
 * Exposes the browser section of the shared App.Config for binding. It keeps no fields: each
 * getter reads App.Config.Browser directly, so every instance sees the same values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Configuration;
using GarleVan.Terminal;

namespace GarleVan.Settings.ViewModels
{
	internal class BrowserConfigVm: ObservableObject
	{
		public string Url
		{
			get => App.Config.Browser.Url;
			// SetProperty compares the current config value with the new one. Only on a change
			// does it store through the callback and raise notification.
			set => SetProperty(App.Config.Browser.Url, value, x => App.Config.Browser.Url = x, nameof(Url));
		}

		public string ErrorImagePath
		{
			get => App.Config.Browser.ErrorImagePath;
			set => SetProperty(App.Config.Browser.ErrorImagePath, value, x => App.Config.Browser.ErrorImagePath = x, nameof(ErrorImagePath));
		}

		public string UserAgent
		{
			get => App.Config.Browser.UserAgent;
			set => SetProperty(App.Config.Browser.UserAgent, value, x => App.Config.Browser.UserAgent = x, nameof(UserAgent));
		}

		public bool AllowDevTools
		{
			get => App.Config.Browser.AllowDevTools;
			set => SetProperty(App.Config.Browser.AllowDevTools, value, x => App.Config.Browser.AllowDevTools = x, nameof(AllowDevTools));
		}

		public bool DisableWebSecurity
		{
			get => App.Config.Browser.DisableWebSecurity;
			set => SetProperty(App.Config.Browser.DisableWebSecurity, value, x => App.Config.Browser.DisableWebSecurity = x, nameof(DisableWebSecurity));
		}
	}
}
