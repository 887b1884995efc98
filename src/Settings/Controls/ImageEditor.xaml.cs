/*
 * A user control that holds an image file path in Value, which binds two-way by default.
 * ChangeCommand opens a single-file dialog limited to bmp, jpeg, jpg and png files, starting from
 * the current path if there is one, and writes the chosen path back to Value only when the user
 * confirms.
 */
using System.Windows;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.Input;

using Microsoft.Win32;

namespace GarleVan.Settings.Controls;

/// <summary>
/// Логика взаимодействия для ImageEditor.xaml
/// </summary>
public partial class ImageEditor : UserControl
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value),
        typeof(string),
        typeof(ImageEditor),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public string? Value
    {
        get => (string) GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public RelayCommand ChangeCommand { get; }

    public ImageEditor()
    {
        // The command raises no change, so it exists before the view binds to it.
        ChangeCommand = new RelayCommand(Change);
        InitializeComponent();
    }

    private void Change()
    {
        var openFileDialog = new OpenFileDialog
        {
            Multiselect = false,
            CheckFileExists = true,
            Filter = "Изображения|*.bmp;*.jpeg;*.jpg;*.png"
        };

        // A null or empty Value is skipped, so the dialog opens without a preset file name.
        if (!string.IsNullOrEmpty(Value))
        {
            openFileDialog.FileName = Value;
        }

        // ShowDialog returns a nullable bool, and Cancel or closing the dialog gives false, so
        // Value keeps its old path.
        if (openFileDialog.ShowDialog() == true)
        {
            Value = openFileDialog.FileName;
        }

    }
}
