/*
 * Binds four boolean switches in App.Config.PosConfig.Test, the section PosConfigVm shows when
 * PosType is Test. Each property reads and writes the shared config directly, and SetProperty
 * raises PropertyChanged only when the value actually changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class PosTestConfigVm : ObservableObject
{
    public bool IsAvailable
    {
        get => App.Config.PosConfig.Test.IsAvailable;
        set => SetProperty(App.Config.PosConfig.Test.IsAvailable, value, x => App.Config.PosConfig.Test.IsAvailable = x);
    }

    public bool ErrorOnSale
    {
        get => App.Config.PosConfig.Test.ErrorOnSale;
        set => SetProperty(App.Config.PosConfig.Test.ErrorOnSale, value, x => App.Config.PosConfig.Test.ErrorOnSale = x);
    }

    public bool ErrorOnReturn
    {
        get => App.Config.PosConfig.Test.ErrorOnReturn;
        set => SetProperty(App.Config.PosConfig.Test.ErrorOnReturn, value, x => App.Config.PosConfig.Test.ErrorOnReturn = x);
    }

    /// <summary>
    /// Unlike FrTestConfigVm, this section has a shift-change error flag and no open-shift or
    /// open-document flags.
    /// </summary>
    public bool ErrorOnShiftChange
    {
        get => App.Config.PosConfig.Test.ErrorOnShiftChange;
        set => SetProperty(App.Config.PosConfig.Test.ErrorOnShiftChange, value, x => App.Config.PosConfig.Test.ErrorOnShiftChange = x);
    }
}
