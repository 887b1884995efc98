/*
 * Holds a command that opens the push-logs window modally, owned by the application's main window.
 */
using CommunityToolkit.Mvvm.Input;
using GarleVan.Utils;
using GarleVan.Guard;
using System.Security.AccessControl;

namespace GarleVan.Settings.ViewModels;

internal class UtilsVm
{
    public RelayCommand SendLogs { get; } = new RelayCommand(() => new PushLogsWindow
    {
        Owner = System.Windows.Application.Current.MainWindow
    }.ShowDialog());

    public UtilsVm()
    {
    }
}
