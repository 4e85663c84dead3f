// Stand-in for the Blend SDK's System.Windows.Interactivity, which no package registry serves.
// Only what GisCore's ManualTrigger uses: a trigger that keeps its attached actions and invokes
// each of them.

using System.Collections.Generic;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action that a trigger invokes.
    /// </summary>
    public abstract class TriggerAction
    {
        /// <summary>
        /// Runs the action.
        /// </summary>
        /// <param name="parameter">The parameter the trigger was invoked with.</param>
        public abstract void Invoke(object parameter);
    }

    /// <summary>
    /// A trigger with the actions attached to it.
    /// </summary>
    /// <typeparam name="T">Type of the object the trigger is attached to.</typeparam>
    public abstract class TriggerBase<T> : DependencyObject where T : DependencyObject
    {
        private readonly List<TriggerAction> _actions = new List<TriggerAction>();

        /// <summary>
        /// Gets the actions attached to this trigger.
        /// </summary>
        public List<TriggerAction> Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Invokes each attached action, in the order they were attached.
        /// </summary>
        /// <param name="parameter">The parameter handed to each action.</param>
        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in _actions)
            {
                action.Invoke(parameter);
            }
        }
    }
}
