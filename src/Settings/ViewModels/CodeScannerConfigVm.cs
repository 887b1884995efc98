/*
 * Edits the code scanner section of App.Config. CodeScannerType selects the driver, and
 * CodeScanner returns the sub-view-model for that type, so a view can show only that driver's
 * settings. The three sub-view-models are created once and reused.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Configuration;
using GarleVan.Terminal;

namespace GarleVan.Settings.ViewModels
{
	internal class CodeScannerConfigVm: ObservableObject
	{
		public CodeScannerType CodeScannerType
		{
			get => App.Config.CodeScanner.CodeScannerType;
			set
			{
				SetProperty(App.Config.CodeScanner.CodeScannerType, value, x => App.Config.CodeScanner.CodeScannerType = x, nameof(CodeScannerType));

				// Raised even if the type did not change, because CodeScanner is computed from the
				// type and bindings must re-read it after a switch.
				OnPropertyChanged(nameof(CodeScanner));
			}
		}

		public object CodeScanner
		{
			get
			{
				switch (App.Config.CodeScanner.CodeScannerType)
				{
					case CodeScannerType.Test: return Test;
					case CodeScannerType.NewlandUsbHidPos: return NewlandUsbHidPos;
					case CodeScannerType.MindeoUsbCdc: return MindeoUsbCdc;

					// Any enum value outside these three cases makes reading CodeScanner throw.
					default: throw new ApplicationException("Unknown CodeScannerType");
				}
			}
		}

		public CodeScannerTestConfigVm Test { get; } = new();

		public CodeScannerNewlandUsbHidPosConfigVm NewlandUsbHidPos { get; } = new();

		public CodeScannerMindeoUsbCdcConfigVm MindeoUsbCdc { get; } = new();
	}
}
