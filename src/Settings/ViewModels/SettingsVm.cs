/*
 * Root view model of the settings window: it holds one child view model per config section and
 * marks itself Changed whenever any observable child raises PropertyChanged. Changed enables
 * SaveCommand and triggers the unsaved-changes prompt when the window closes. Saving writes
 * App.Config through ConfigFile.Save and clears Changed.
 */
using System.Windows;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.ComponentModel;
using System.Reflection;
using GarleVan.Configuration;

namespace GarleVan.Settings.ViewModels;

internal class SettingsVm : ObservableObject
{
    private bool _changed = false;

    public bool Changed 
    { 
        get => _changed;
        set
        {
            SetProperty(ref _changed, value);
            SaveCommand.NotifyCanExecuteChanged();
        }
    }

    public RelayCommand SaveCommand { get; }

    public RelayCommand<Window> CloseCommand { get; }

    public RelayCommand<CancelEventArgs> ClosingCommand { get; }

    public LaunchConfigVm Launch { get; } = new LaunchConfigVm();

    public LockConfigVm Lock { get; } = new LockConfigVm();

    public BrowserConfigVm Browser { get; } = new BrowserConfigVm();

    public KeyboardConfigVm Keyboard { get; } = new KeyboardConfigVm();

    public PosConfigVm Pos {get; } = new PosConfigVm();

    public FrConfigVm Fr { get; } = new FrConfigVm();

    public ReportConfigVm Report { get; } = new ReportConfigVm();
    
    public CodeScannerConfigVm CodeScanner { get; } = new CodeScannerConfigVm();

    public TerminalConfigVm Terminal { get; } = new TerminalConfigVm();

    public UtilsVm Utils { get; } = new UtilsVm();
    

    public SettingsVm()
    {
        SaveCommand = new RelayCommand(Save, () => Changed);
        ClosingCommand = new RelayCommand<CancelEventArgs>(Closing);
        CloseCommand = new RelayCommand<Window>(w => w.Close());

        // The root is not subscribed because its own Changed property raises PropertyChanged; if
        // it were, setting Changed to false after a save would at once set it back to true.
        WatchChanges(this, true);
    }

    private void WatchChanges(ObservableObject? observable, bool ignoreRoot=false)
    {
        if (observable is null)
            return;

        if (!ignoreRoot)
            observable.PropertyChanged += Watch_OnPropertyChanged;

        foreach (var prop in observable.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only properties whose direct base type is ObservableObject are followed, recursively
            // through their own child properties; UtilsVm, which is not observable, and any
            // deeper-derived view model are not watched.
            if (prop.PropertyType.BaseType == typeof(ObservableObject))
            {
                WatchChanges(prop.GetValue(observable) as ObservableObject);
            }
        }
    }
        
    private void Closing(CancelEventArgs? args)
    {
        if (Changed)
        {
            
            // Yes saves and lets the window close, No closes without saving, and Cancel sets
            // args.Cancel so the window stays open.
            switch (MessageBox.Show("Сохранить изменения", "Есть не сохраненный изменения", MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                case MessageBoxResult.Cancel:
                {
                    args.Cancel = true;
                    break;
                }
                    
                case MessageBoxResult.Yes:
                {
                    Save();
                    break;
                }
            }
        }
    }

    private void Save()
    {
        ConfigFile.Save(App.Config);
        // Clearing Changed disables SaveCommand through the setter.
        Changed = false;
    }

    private void Watch_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        Changed = true;
    }

}
