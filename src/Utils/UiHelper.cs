using System.Windows;
using System.Windows.Threading;

namespace GarleVan.Utils
{
    public static class UiHelper
    {
        /// <summary>
        /// The running application's dispatcher, for work that must reach the UI thread.
        /// </summary>
        public static Dispatcher Dispatcher => Application.Current.Dispatcher;
    }
}
