/*
 * Exposes the ShtrihM section of App.Config.FrConfig to data binding. The four properties read and
 * write that config object directly and keep no copy, so each read returns whatever the shared
 * config holds at that moment.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class FrShtrihMConfigVm : ObservableObject
{
    public uint ComNumber
    {
        get => App.Config.FrConfig.ShtrihM.ComNumber;
        // SetProperty compares the old and new values and, when they are equal, skips both the
        // write and the change notification.
        set => SetProperty(App.Config.FrConfig.ShtrihM.ComNumber, value, x => App.Config.FrConfig.ShtrihM.ComNumber = x);
    }
    
    public int BoundRate
    {
        get => App.Config.FrConfig.ShtrihM.BoundRate;
        set => SetProperty(App.Config.FrConfig.ShtrihM.BoundRate, value, x => App.Config.FrConfig.ShtrihM.BoundRate = x);
    }
    
    public int Password
    {
        get => App.Config.FrConfig.ShtrihM.Password;
        set => SetProperty(App.Config.FrConfig.ShtrihM.Password, value, x => App.Config.FrConfig.ShtrihM.Password = x);
    }
    
    public int AdminPassword
    {
        get => App.Config.FrConfig.ShtrihM.AdminPassword;
        set => SetProperty(App.Config.FrConfig.ShtrihM.AdminPassword, value, x => App.Config.FrConfig.ShtrihM.AdminPassword = x);
    }
}
