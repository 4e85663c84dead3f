/*
 * Keeps an ObservableCollection whose item changes and change notifications all run on the
 * dispatcher of the thread that constructed it. Each overridden mutator and both notification
 * raisers pass a lambda to DoDispatchedAction, which runs it directly on that thread and otherwise
 * hands it to the dispatcher. The base mutators raise their notifications from inside the
 * dispatched call, so those nested calls already have access and run inline.
 */
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;

namespace GisCore.Collections
{
    public class DispatchingObservableCollection<T> : ObservableCollection<T>
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Fields

        /// <summary>
        /// Captured once in the constructor, so the collection must be created on the thread that
        /// should receive all changes and notifications.
        /// </summary>
        private readonly Dispatcher _currentDispatcher;

        #endregion Fields

        #region Constructors

        public DispatchingObservableCollection()
        {
            _currentDispatcher = Dispatcher.CurrentDispatcher;
        }

        #endregion Constructors

        #region Methods

        private void DoDispatchedAction(Action action)
        {
            // On the owning thread the action runs inline; elsewhere Invoke runs it synchronously
            // at DataBind priority, so the calling thread waits and the change is visible when the
            // mutator returns.
            if (_currentDispatcher.CheckAccess())
                action();
            else
                _currentDispatcher.Invoke(DispatcherPriority.DataBind, action);
        }

        protected override void ClearItems()
        {
            DoDispatchedAction(() => base.ClearItems());
        }

        protected override void InsertItem(int index, T item)
        {
            DoDispatchedAction(() => base.InsertItem(index, item));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            DoDispatchedAction(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void RemoveItem(int index)
        {
            DoDispatchedAction(() => base.RemoveItem(index));
        }

        protected override void SetItem(int index, T item)
        {
            DoDispatchedAction(() => base.SetItem(index, item));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            DoDispatchedAction(() => base.OnCollectionChanged(e));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            DoDispatchedAction(() => base.OnPropertyChanged(e));
        }

        /// <summary>
        /// Hides Collection&lt;T&gt;.Add and inserts at the front; calls made through a base-class
        /// or interface reference reach the inherited Add, which appends at the end instead.
        /// </summary>
        public void Add(T item)
        {
            this.InsertItem(0, item);
        }

        public void UpdateItem(int index, T item)
        {
            //Crash-stop condition. For some reason index can be 29, while there are only 16 items in collection - fatal!!!
            if (index < 0 || index >= this.Count)
            {
                // An index of -1 or Count is logged at fatal level and ignored, leaving the
                // collection unchanged, where SetItem would otherwise throw
                // ArgumentOutOfRangeException.
                logger.Fatal("Quick crash fix - must revise by DEVUSER");
                return;
            }

            this.SetItem(index, item);
        }

        #endregion Methods
    }
}
