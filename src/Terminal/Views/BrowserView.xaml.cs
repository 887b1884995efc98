using System.Windows.Controls;

namespace GarleVan.Terminal.Views
{
    /// <summary>
    /// Interaction logic for BrowserView.xaml
    /// </summary>
    public partial class BrowserView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; browser setup lives in BrowserVm, which receives the
        /// control through its WebBrowser setter.
        /// </summary>
        public BrowserView()
        {
            InitializeComponent();
        }
    }
}
