/*
 * Binds three values of App.Config.CodeScanner.Test. Each is read from and written straight into
 * the shared config through SetProperty, which notifies only on a real change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Configuration;
using GarleVan.Terminal;

namespace GarleVan.Settings.ViewModels
{
	/// <summary>
	/// Has no fields, so any two instances edit the same config values.
	/// </summary>
	public class CodeScannerTestConfigVm: ObservableObject
	{
		public bool IsAvailable
		{
			get => App.Config.CodeScanner.Test.IsAvailable;
			set => SetProperty(App.Config.CodeScanner.Test.IsAvailable, value, x => App.Config.CodeScanner.Test.IsAvailable = x, nameof(IsAvailable));
		}

		public bool ErrorOnScan
		{
			get => App.Config.CodeScanner.Test.ErrorOnScan;
			set => SetProperty(App.Config.CodeScanner.Test.ErrorOnScan, value, x => App.Config.CodeScanner.Test.ErrorOnScan = x, nameof(ErrorOnScan));
		}

		public string ScanResult
		{
			get => App.Config.CodeScanner.Test.ScanResult;
			set => SetProperty(App.Config.CodeScanner.Test.ScanResult, value, x => App.Config.CodeScanner.Test.ScanResult = x, nameof(ScanResult));
		}
	}
}
