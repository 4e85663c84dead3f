using System.Windows;

namespace GisCore.Utils
{
    /// <summary>
    /// Helper class to show dialogs
    /// </summary>
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Show question message box.
        /// </summary>
        /// <param name="text">Message.</param>
        /// <param name="caption">Box title.</param>
        /// <returns>Return "true" if the user pressed button yes; otherwise "false".</returns>
        public static bool ShowQuestionMB(string text, string caption)
        {
            MessageBoxResult result = MessageBox.Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

            // Closing the dialog also returns false, because only Yes counts.
            return result == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Show warning message box.
        /// </summary>
        /// <param name="text">Message.</param>
        /// <param name="caption">Box title.</param>
        public static void ShowWarningMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Show error message box.
        /// </summary>
        /// <param name="text">Message.</param>
        /// <param name="caption">Box title.</param>
        public static void ShowErrorMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Show information message box.
        /// </summary>
        /// <param name="text">Message.</param>
        /// <param name="caption">Box title.</param>
        public static void ShowInfoMB(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
