/*
 * Probes the first matching HID scanner and shows one of three results: ready, not found, or found
 * but not both open and connected.
 */
using System.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GarleVan.Configuration;
using GarleVan.Terminal;
using GarleVan.Terminal.APIs.CodeScanner;

namespace GarleVan.Settings.ViewModels
{
	public class CodeScannerNewlandUsbHidPosConfigVm: ObservableObject
	{

		public RelayCommand ShowStateCommand => new(() =>
		{
			// Select is lazy, so FirstOrDefault constructs only the first HidScanner. That
			// constructor opens the device and starts a report read before IsReady is checked.
			var scanner = HidScanner.EnumerateDevices().FirstOrDefault();

			if (scanner?.IsReady == true)
			{
				MessageBox.Show("Сканер доступен", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Information);
			}
			else
			{
				if (scanner == null)
				{
					MessageBox.Show("Сканер не найден", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					MessageBox.Show("Сканер недоступен", "Сканер штрихкодов", MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		});
	}
}
