using System.Windows;
using System.Windows.Interactivity;

namespace GisCore.Utils
{
    /// <summary>
    /// Invokes the action manually. Handy for MVVM!
    /// </summary>
    public class ManualTrigger : TriggerBase<DependencyObject>
    {
        #region Methods

        /// <summary>
        /// Invoke the trigger
        /// </summary>
        public void Invoke(object parameter)
        {
            // Lets view-model or code-behind fire the attached actions directly, without waiting
            // for a UI event.
            InvokeActions(parameter);
        }

        #endregion Methods
    }
}
