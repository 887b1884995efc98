/*
 * Adds or removes a value under the current user's Run registry key that points at this assembly,
 * so Windows starts the program when that user logs on.
 */
using Microsoft.Win32;

namespace GarleVan.Utils
{
    public static class AutoRun
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "GarleVan";

        /// <summary>
        /// Starts the program at the user's logon, or stops doing so.
        /// </summary>
        public static void ApplyAutoRun(bool enabled)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (enabled)
                {
                    // The quotes keep a path that contains spaces together as one command.
                    key.SetValue(ValueName, $"\"{typeof(AutoRun).Assembly.Location}\"");
                }
                else
                {
                    // The false argument makes removal do nothing when the value is absent,
                    // instead of throwing.
                    key.DeleteValue(ValueName, false);
                }
            }
        }
    }
}
