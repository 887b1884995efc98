/*
 * Binds the DualConnector terminal ID and currency code strings in App.Config.PosConfig.
 * PosConfigVm holds one instance of this class and returns it from PosConfig when that connector
 * type is selected.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class PosDualConnectorConfigVm : ObservableObject
{
    public string TerminalId
    {
        get => App.Config.PosConfig.DualConnector.TerminalId;
        set => SetProperty(App.Config.PosConfig.DualConnector.TerminalId, value, x => App.Config.PosConfig.DualConnector.TerminalId = x);
    }
    
    public string CurrencyCode
    {
        get => App.Config.PosConfig.DualConnector.CurrencyCode;
        set => SetProperty(App.Config.PosConfig.DualConnector.CurrencyCode, value, x => App.Config.PosConfig.DualConnector.CurrencyCode = x);
    }
}
