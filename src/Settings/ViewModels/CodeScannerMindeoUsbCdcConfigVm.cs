using System;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GarleVan.Configuration;
using GarleVan.Terminal;
using GarleVan.Terminal.APIs.CodeScanner;
using GarleVan.Utils;

namespace GarleVan.Settings.ViewModels
{
	/// <summary>
	/// State check for the CDC scanner.
	/// </summary>
	public class CodeScannerMindeoUsbCdcConfigVm: ObservableObject
	{

		public RelayCommand ShowStateCommand => new(() =>
		{
			try
			{
				// The result is not inspected, so "not found" is always shown unless the call
				// throws.
				var scanner = UsbSetupApiHelper.GetCdcDevices();

				MessageBox.Show("Сканер не найден", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				MessageBox.Show($"Ошибка\r\n{ex}", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		});
	}
}
