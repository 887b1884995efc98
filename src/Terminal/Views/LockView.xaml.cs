using System.Windows.Controls;

namespace GarleVan.Terminal.Views
{
    /// <summary>
    /// Interaction logic for LockView.xaml
    /// </summary>
    public partial class LockView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the unlock action comes from LockVm's UnlockCommand.
        /// </summary>
        public LockView()
        {
            InitializeComponent();
        }
    }
}
