/*
 * Binds the POS settings and chooses which sub-view-model to show. PosConfig returns the Test or
 * DualConnector instance that matches the stored PosType, and the PosType setter raises a change
 * for PosConfig so that bindings fetch the new instance.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Configuration;

namespace GarleVan.Settings.ViewModels;

internal class PosConfigVm : ObservableObject
{
    public PosType PosType
    {
        get => App.Config.PosConfig.PosType;
        set
        {
            SetProperty(App.Config.PosConfig.PosType, value, x => App.Config.PosConfig.PosType = x);
            // Raised even when SetProperty found no change, so PosConfig is read again on every
            // set.
            OnPropertyChanged(nameof(PosConfig));
        }
    }

    public PosTestConfigVm Test { get; } = new();
    public PosDualConnectorConfigVm DualConnector { get; } = new();

    /// <summary>
    /// An unrecognised PosType makes this getter throw ApplicationException.
    /// </summary>
    public object PosConfig => App.Config.PosConfig.PosType switch
    {
        PosType.Test => Test,
        PosType.DualConnector => DualConnector,
        _ => throw new ApplicationException("Unknown PosType")
    };

    public bool ShiftChange
    {
        get => App.Config.PosConfig.ShiftChange;
        set => SetProperty(App.Config.PosConfig.ShiftChange, value, x => App.Config.PosConfig.ShiftChange = x);
    }
    
    public DateTime ShiftChangeTime
    {
        // A stored 22:30 reads as today at 22:30, and the setter keeps only the time of day.
        get => DateTime.Now.Date.Add(App.Config.PosConfig.ShiftChangeTime);
        set => SetProperty(App.Config.PosConfig.ShiftChangeTime, value.TimeOfDay, x => App.Config.PosConfig.ShiftChangeTime = x);
    }
}
