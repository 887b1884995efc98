/*
 * Maximizes the window once it has loaded and applies the configured topmost flag, and only then
 * creates the guard service, which the window keeps in a field.
 */
using GarleVan.Guard.Service;
using System.Windows;
using System.Windows.Controls;

namespace GarleVan.Guard;

/// <summary>
/// Interaction logic for GuardWindow.xaml
/// </summary>
public partial class GuardWindow : Window
{
    private Service.Guard? _guard;
    public GuardWindow()
    {
        InitializeComponent();
        this.Loaded += GuardWindow_Loaded;
    }

    private void GuardWindow_Loaded(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState.Maximized;
        Topmost = App.Config.Launch.Topmost;
        _guard = new Guard.Service.Guard();
    }
}
