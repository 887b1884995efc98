/*
 * Offers a command that checks whether any USB CDC serial device is present and reports found, not
 * found, or the exception text in a message box.
 */
using System;
using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GarleVan.Configuration;
using GarleVan.Terminal;
using GarleVan.Terminal.APIs.CodeScanner;
using GarleVan.Utils;

namespace GarleVan.Settings.ViewModels
{
	public class CodeScannerMindeoUsbCdcConfigVm: ObservableObject
	{

		/// <summary>
		/// The getter builds a new RelayCommand on each read; the command keeps no state between
		/// runs.
		/// </summary>
		public RelayCommand ShowStateCommand => new(() =>
		{
			try
			{
				// Any USB CDC serial device counts as the scanner, as the scanner itself takes the
				// first one.
				var scanner = UsbSetupApiHelper.GetCdcDevices().FirstOrDefault();

				// Only presence in the enumeration is tested; the port is never opened here.
				if (scanner != null)
				{
					MessageBox.Show("Сканер доступен", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
				{
					MessageBox.Show("Сканер не найден", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show($"Ошибка\r\n{ex}", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		});
	}
}
