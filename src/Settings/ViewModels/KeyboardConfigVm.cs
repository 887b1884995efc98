/*
 * Binds the on-screen keyboard settings in App.Config.Keyboard for editing. Each property maps to
 * one config field and holds no local state, so edits go into the shared config at once. A change
 * made to App.Config elsewhere raises no PropertyChanged here until a setter on this object runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using GarleVan.Terminal.Controls;

namespace GarleVan.Settings.ViewModels;

internal class KeyboardConfigVm : ObservableObject
{
    public bool Enabled
    {
        get => App.Config.Keyboard.Enabled;
        set => SetProperty(App.Config.Keyboard.Enabled, value, x => App.Config.Keyboard.Enabled = x);
    }
    
    /// <summary>
    /// The value is passed through unchecked and no range is enforced, so a value outside 0 to 100
    /// reaches the config exactly as given.
    /// </summary>
    public int WidthPercent
    {
        get => App.Config.Keyboard.WidthPercent;
        set => SetProperty(App.Config.Keyboard.WidthPercent, value, x => App.Config.Keyboard.WidthPercent = x);
    }

    public int HeightPercent
    {
        get => App.Config.Keyboard.HeightPercent;
        set => SetProperty(App.Config.Keyboard.HeightPercent, value, x => App.Config.Keyboard.HeightPercent = x);
    }
    
    /// <summary>
    /// Colours are kept as raw uint values, and SetProperty's equality test is a plain numeric
    /// comparison.
    /// </summary>
    public uint BackgroundColor
    {
        get => App.Config.Keyboard.BackgroundColor;
        set => SetProperty(App.Config.Keyboard.BackgroundColor, value, x => App.Config.Keyboard.BackgroundColor = x);
    }

    public uint ButtonBackgroundColor
    {
        get => App.Config.Keyboard.ButtonBackgroundColor;
        set => SetProperty(App.Config.Keyboard.ButtonBackgroundColor, value, x => App.Config.Keyboard.ButtonBackgroundColor = x);
    }

    public uint ButtonPressedBackgroundColor
    {
        get => App.Config.Keyboard.ButtonPressedBackgroundColor;
        set => SetProperty(App.Config.Keyboard.ButtonPressedBackgroundColor, value, x => App.Config.Keyboard.ButtonPressedBackgroundColor = x);
    }
    
    public uint ButtonTextColor
    {
        get => App.Config.Keyboard.ButtonTextColor;
        set => SetProperty(App.Config.Keyboard.ButtonTextColor, value, x => App.Config.Keyboard.ButtonTextColor = x);
    }

    public uint ButtonPressedTextColor
    {
        get => App.Config.Keyboard.ButtonPressedTextColor;
        set => SetProperty(App.Config.Keyboard.ButtonPressedTextColor, value, x => App.Config.Keyboard.ButtonPressedTextColor = x);
    }

    /// <summary>
    /// KeyboardLayout values are stored without validation, so an undefined numeric enum value
    /// would pass through as well.
    /// </summary>
    public KeyboardLayout DefaultLayout
    {
        get => App.Config.Keyboard.DefaultLayout;
        set => SetProperty(App.Config.Keyboard.DefaultLayout, value, x => App.Config.Keyboard.DefaultLayout = x);
    }
    
    /// <summary>
    /// Saved like the other flags, through the same equality-checked SetProperty path.
    /// </summary>
    public bool CapsLock
    {
        get => App.Config.Keyboard.CapsLock;
        set => SetProperty(App.Config.Keyboard.CapsLock, value, x => App.Config.Keyboard.CapsLock = x);
    }
}
