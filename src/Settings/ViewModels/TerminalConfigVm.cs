/*
 * Binds the terminal id and auth token straight to App.Config.Terminal, raising PropertyChanged
 * only when a new value differs, which SettingsVm counts as a change.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class TerminalConfigVm : ObservableObject
{
    public string? TerminalId
    {
        get => App.Config.Terminal.TerminalId;
        set => SetProperty(App.Config.Terminal.TerminalId, value, x => App.Config.Terminal.TerminalId = x);
    }

    public string? AuthToken
    {
        get => App.Config.Terminal.AuthToken;
        set => SetProperty(App.Config.Terminal.AuthToken, value, x => App.Config.Terminal.AuthToken = x);
    }
}
