/*
 * Binds the Test section of App.Config.FrConfig as six boolean switches. Each property passes
 * straight through: the getter reads the shared config, and the setter calls SetProperty.
 * SetProperty writes through the lambda and raises PropertyChanged only when the new value
 * differs, so setting the current value again does nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarleVan.Settings.ViewModels;

internal class FrTestConfigVm : ObservableObject
{
    public bool IsAvailable
    {
        get => App.Config.FrConfig.Test.IsAvailable;
        set => SetProperty(App.Config.FrConfig.Test.IsAvailable, value, x => App.Config.FrConfig.Test.IsAvailable = x);
    }

    public bool ErrorOnSale
    {
        get => App.Config.FrConfig.Test.ErrorOnSale;
        set => SetProperty(App.Config.FrConfig.Test.ErrorOnSale, value, x => App.Config.FrConfig.Test.ErrorOnSale = x);
    }

    public bool ErrorOnReturn
    {
        get => App.Config.FrConfig.Test.ErrorOnReturn;
        set => SetProperty(App.Config.FrConfig.Test.ErrorOnReturn, value, x => App.Config.FrConfig.Test.ErrorOnReturn = x);
    }

    public bool HasOpenShift
    {
        get => App.Config.FrConfig.Test.HasOpenShift;
        set => SetProperty(App.Config.FrConfig.Test.HasOpenShift, value, x => App.Config.FrConfig.Test.HasOpenShift = x);
    }

    /// <summary>
    /// This flag is stored separately from HasOpenShift, and nothing here makes one imply the
    /// other.
    /// </summary>
    public bool HasOpenShiftOver24Hours
    {
        get => App.Config.FrConfig.Test.HasOpenShiftOver24Hours;
        set => SetProperty(App.Config.FrConfig.Test.HasOpenShiftOver24Hours, value, x => App.Config.FrConfig.Test.HasOpenShiftOver24Hours = x);
    }

    public bool HasOpenDocument
    {
        get => App.Config.FrConfig.Test.HasOpenDocument;
        set => SetProperty(App.Config.FrConfig.Test.HasOpenDocument, value, x => App.Config.FrConfig.Test.HasOpenDocument = x);
    }
}
