/*
 * Binds the lock idle timeout and image path, presenting the stored time span as a DateTime on
 * today's date.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class LockConfigVm : ObservableObject
{
    public DateTime IdleTimeout
    {
        get => DateTime.Now.Date.Add(App.Config.Lock.IdleTimeout);
        // Only TimeOfDay is kept, so picking 00:15 stores a 15-minute span and the date part is
        // dropped.
        set => SetProperty(App.Config.Lock.IdleTimeout, value.TimeOfDay, x => App.Config.Lock.IdleTimeout = x);
    }

    public string ImagePath
    {
        get => App.Config.Lock.ImagePath;
        set => SetProperty(App.Config.Lock.ImagePath, value, x => App.Config.Lock.ImagePath = x);
    }
}
