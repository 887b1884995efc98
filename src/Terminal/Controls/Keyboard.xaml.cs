/*
 * Provides an on-screen keyboard whose key rows come from fixed layouts, with Shift choosing upper
 * or lower case and Special swapping in a symbol layout. Each key press is wrapped in a
 * KeyEventArg, holding either a character or a Back or Return control key, and passed to whatever
 * command the host binds to KeyPressedCommand. Size and colours are read from the keyboard
 * settings at construction. Shift and layout return to their configured defaults whenever the
 * control shrinks to zero width or height.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GarleVan.Terminal.Controls
{
    /// <summary>
    /// Interaction logic for Keyboard.xaml
    /// </summary>
    public partial class Keyboard : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each layout is four rows of key characters, stored once and recased by Chars, so digits
        /// and symbols look the same whatever Shift holds.
        /// </summary>
        private static readonly Dictionary<KeyboardLayout, string[]> Layouts = new Dictionary<KeyboardLayout, string[]>
        {
            {
                KeyboardLayout.Rus,

                new[]
                {
                    "1234567890",
                    "ЙЦУКЕНГШЩЗХ",
                    "ФЫВАПРОЛДЖЭ",
                    "ЯЧСМИТЬБЮ"
                }
            },
            {
                KeyboardLayout.Eng,

                new[]
                {
                    "1234567890",
                    "QWERTYUIOP\\",
                    "ASDFGHJKL.,",
                    "ZXCVBNM_-"
                }
            },
            {
                KeyboardLayout.Special,

                new[]
                {
                    "1234567890",
                    "!@#$%^&*()-",
                    "+\"'`:;?[]{}",
                    "<>№/\\|,._="
                }
            }
        };

        public ICommand KeyPressedCommand
        {
            get => (ICommand)GetValue(KeyPressedCommandProperty);
            set => SetValue(KeyPressedCommandProperty, value);
        }

        /// <summary>
        /// Host-bound command that receives every key press; when it is unset, presses are dropped
        /// because each command calls it through ?.
        /// </summary>
        public static readonly DependencyProperty KeyPressedCommandProperty =
            DependencyProperty.Register(nameof(KeyPressedCommand), typeof(ICommand), typeof(Keyboard), new PropertyMetadata(default(ICommand)));


        public event PropertyChangedEventHandler PropertyChanged;

        private KeyboardLayout _layout;
        private bool _shift;
        private bool _special;

        public KeyboardLayout Layout
        {
            get => _layout;
            set
            {
                _layout = value;

                RaisePropertyChanged();

                // Chars depends on Layout, Shift and Special, so each of their setters also
                // announces a Chars change; without it the keys would keep showing the old case or
                // layout.
                RaisePropertyChanged(nameof(Chars));
            }
        }

        public bool Shift
        {
            get => _shift;
            set
            {
                _shift = value;

                RaisePropertyChanged();

                RaisePropertyChanged(nameof(Chars));
            }
        }

        public bool Special
        {
            get => _special;
            set
            {
                _special = value;

                RaisePropertyChanged();

                RaisePropertyChanged(nameof(Chars));
            }
        }

        /// <summary>
        /// Example: with Layout Eng and Shift false, the second row becomes qwertyuiop\ in lower
        /// case. With Special true the symbol rows are used whatever Layout holds. A new array is
        /// built on every read.
        /// </summary>
        public char[][] Chars => (Special ? Layouts[KeyboardLayout.Special] : Layouts[Layout])
            .Select(line => line.Select(c => Shift ? char.ToUpper(c) : char.ToLower(c))
                .ToArray())
            .ToArray();


        public RelayCommand BackspaceCommand { get; }

        public RelayCommand EnterCommand { get; }

        public RelayCommand SpaceCommand { get; }

        public RelayCommand ToggleShiftCommand { get; }

        public RelayCommand SwitchLayoutCommand { get; }

        public RelayCommand ToggleSpecialCommand { get; }

        public RelayCommand<char> SendCharCommand { get; }

        public Keyboard()
        {
            Reset();

            ToggleShiftCommand = new RelayCommand(() => Shift = !Shift);
            ToggleSpecialCommand = new RelayCommand(() => Special = !Special);
            SwitchLayoutCommand = new RelayCommand(SwitchLayout);
            SpaceCommand = new RelayCommand(() => KeyPressedCommand?.Execute(new KeyEventArg(' ')));
            SendCharCommand = new RelayCommand<char>(c => KeyPressedCommand?.Execute(new KeyEventArg(c)));
            BackspaceCommand = new RelayCommand(() => KeyPressedCommand?.Execute(new KeyEventArg(Key.Back)));
            EnterCommand = new RelayCommand(() => KeyPressedCommand?.Execute(new KeyEventArg(Key.Return)));

            // The commands raise no change, so they exist before the view binds to them; size and
            // colours come from the keyboard settings.
            var config = App.Config.Keyboard;
            // Example: a 1920-pixel-wide primary screen with WidthPercent 50 gives a width of 960.
            Width = SystemParameters.PrimaryScreenWidth * config.WidthPercent / 100;
            Height = SystemParameters.PrimaryScreenHeight * config.HeightPercent / 100;
            // The brushes go into Resources before InitializeComponent loads the XAML, so resource
            // lookups made during loading can find them.
            Resources["KeyboardBackground"] = ToBrush(config.BackgroundColor);
            Resources["ButtonBackground"] = ToBrush(config.ButtonBackgroundColor);
            Resources["ButtonPressedBackground"] = ToBrush(config.ButtonPressedBackgroundColor);
            Resources["ButtonText"] = ToBrush(config.ButtonTextColor);
            Resources["ButtonPressedText"] = ToBrush(config.ButtonPressedTextColor);

            InitializeComponent();

            SizeChanged += Keyboard_SizeChanged;
        }

        private void Keyboard_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A zero width or height, as when the keyboard is collapsed, restores the configured
            // Shift and layout, so the next showing starts from the defaults.
            if (e.NewSize.Width == 0 || e.NewSize.Height == 0)
            {
                Reset();
            }
        }

        private void Reset()
        {
            Shift = App.Config.Keyboard.CapsLock;

            Layout = App.Config.Keyboard.DefaultLayout;
        }

        private void SwitchLayout()
        {
            Layout = NextLayout(Layout);
        }

        /// <summary>
        /// Cycles only between Rus and Eng: Eng or any other value, Special included, goes to Rus.
        /// The symbol set is reached through the Special flag instead.
        /// </summary>
        private KeyboardLayout NextLayout(KeyboardLayout current)
        {
            switch (current)
            {
                case KeyboardLayout.Rus:
                    return KeyboardLayout.Eng;

                case KeyboardLayout.Eng:
                default:
                    return KeyboardLayout.Rus;
            }
        }

        /// <summary>
        /// Example: 0xFF336699 gives alpha 0xFF, red 0x33, green 0x66 and blue 0x99; each byte cast
        /// keeps only the low 8 bits of the shifted value.
        /// </summary>
        private static SolidColorBrush ToBrush(uint argb) => new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));

        private void RaisePropertyChanged([CallerMemberName] string property = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
    }

    /// <summary>
    /// Exactly one of Char and ControlKey is set, depending on the constructor used, and the other
    /// stays null; this is how receivers tell a typed character from a control key.
    /// </summary>
    public class KeyEventArg
    {
        public char? Char { get; }

        public Key? ControlKey { get; }

        internal KeyEventArg(char c)
        {
            Char = c;
        }

        internal KeyEventArg(Key key)
        {
            ControlKey = key;
        }
    }
}
