/*
 * Edits the FrConfig section of App.Config. FrType picks the device kind and FrConfig returns the
 * matching sub-view-model, while ShiftChange and its time are stored directly.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Configuration;
using GarleVan.Terminal;

namespace GarleVan.Settings.ViewModels
{
	internal class FrConfigVm: ObservableObject
	{
		public FrType FrType
		{
			get => App.Config.FrConfig.FrType;
			set
			{
				SetProperty(App.Config.FrConfig.FrType, value, x => App.Config.FrConfig.FrType = x, nameof(FrType));

				// FrConfig is computed from FrType, so bindings to it must re-read after every
				// set.
				OnPropertyChanged(nameof(FrConfig));
			}
		}

		public object FrConfig
		{
			get
			{
				switch (App.Config.FrConfig.FrType)
				{
					case FrType.Test: return Test;
					case FrType.ShtrihM: return ShtrihM;

					// Any FrType other than these two makes reading FrConfig throw.
					default: throw new ApplicationException("Unknown FrType");
				}
			}
		}

		public bool ShiftChange
		{
			get => App.Config.FrConfig.ShiftChange;
			set => SetProperty(App.Config.FrConfig.ShiftChange, value, x => App.Config.FrConfig.ShiftChange = x, nameof(ShiftChange));
		}

		public DateTime ShiftChangeTime
		{
			// The config holds only a time of day, and it is shown on today's date; for example, a
			// stored 09:30 reads back as today at 09:30.
			get => DateTime.Now.Date.Add(App.Config.FrConfig.ShiftChangeTime);
			// Only TimeOfDay is kept, so a picked date is dropped. Because the comparison is on
			// TimeSpans, changing only the date raises no notification.
			set => SetProperty(App.Config.FrConfig.ShiftChangeTime, value.TimeOfDay, x => App.Config.FrConfig.ShiftChangeTime = x, nameof(ShiftChangeTime));
		}

		public FrTestConfigVm Test { get; } = new();

		public FrShtrihMConfigVm ShtrihM { get; } = new();
	}
}
