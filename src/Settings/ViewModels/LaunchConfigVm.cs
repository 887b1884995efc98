/*
 * Binds the launch options in App.Config.Launch. Setting AutoRun also passes the new value to
 * AutoRun.ApplyAutoRun.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Utils;

namespace GarleVan.Settings.ViewModels;

internal class LaunchConfigVm : ObservableObject
    {
        public bool AutoRun
        {
            get => App.Config.Launch.AutoRun;
            set
            {
                SetProperty(App.Config.Launch.AutoRun, value, x => App.Config.Launch.AutoRun = x);
                // Runs after the config is updated and on every set, including when SetProperty
                // found the value unchanged and returned false.
                GarleVan.Utils.AutoRun.ApplyAutoRun(value);
            }
        }
        
        public bool Topmost
        {
            get => App.Config.Launch.Topmost;
            set => SetProperty(App.Config.Launch.Topmost, value, x => App.Config.Launch.Topmost = x);
        }
        
        public bool Guarded
        {
            get => App.Config.Launch.Guarded;
            set => SetProperty(App.Config.Launch.Guarded, value, x => App.Config.Launch.Guarded = x);
        }
    }
