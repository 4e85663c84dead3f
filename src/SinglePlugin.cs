/*
 * Provides an abstract plugin base whose identity comes from its runtime type name. Its disposal
 * follows the standard dispose pattern, with a finalizer as fallback. Derived classes supply the
 * title, the disposal work, the import and initialization callbacks and event handling. They
 * receive the event manager through a MEF import.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;

namespace GisCore
{
    /// <summary>
    /// シングルインスタンス保証プラグインです。
    /// </summary>
    public abstract class SinglePlugin : ISinglePlugin
    {
        ~SinglePlugin()
        {
            DisposeImpl(false);
        }

        #region Disposable

        /// <summary>
        /// The derived Dispose(bool) runs at most once; disposed is set afterwards whether or not
        /// it ran, so a second Dispose or the finalizer does nothing.
        /// </summary>
        private void DisposeImpl(bool disposing)
        {
            if (!disposed)
            {
                Dispose(disposing);
            }

            disposed = true;
        }

        public void Dispose()
        {
            DisposeImpl(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);

        #endregion

        #region IPlugin members

        public string Id
        {
            // Id equals Name, the derived class's full type name; a subclass Foo in namespace Bar
            // gives Bar.Foo.
            get { return Name; }
        }

        public string Name
        {
            get
            {
                return this.GetType().FullName;
            }
        }

        public string Description
        {
            get { return null; }
        }

        public Bitmap Icon
        {
            get { return null; }
        }

        public string Version
        {
            get { return null; }
        }
        public abstract string Title { get; }

        public PluginDependence[] Dependencies
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Filled by MEF composition, so it stays null until imports are satisfied, before
        /// OnImportsSatisfied runs.
        /// </summary>
        [Import(typeof(IPluginEventManager))]
        protected IPluginEventManager _eventManager = null;

        protected bool disposed = false;
        #region IPartImportsSatisfiedNotification members

        public abstract void OnImportsSatisfied();
        #endregion

        #region IPlugin members

        public abstract void Initialized();

        #endregion

        #region IEventHandler members

        public abstract void NotifyEvent(IPluginInfo sender, PluginEvent e);

        #endregion
    }
}
