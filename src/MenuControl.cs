using System;
using System.Windows.Controls;
using NLog;
using System.ComponentModel.Composition;
using System.Windows;

namespace GisCore
{
    /// <summary>
    /// Represents menu controls for other plugins.
    /// </summary>
    [InheritedExport]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public abstract class MenuControl : IPartImportsSatisfiedNotification
    {

        /// <summary>
        /// Represents a character that indicets a path separator.
        /// </summary>
        public const string PATH_SEPARATOR = "/";

        #region members

        /// <summary>
        /// Represents logger of this class.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets the Control object which you have to provide in a derived class.
        /// </summary>
        private FrameworkElement _control;

        /// <summary>
        /// Gets the MenuControlRegistration object which you have to provide in a derived class.
        /// </summary>
        private MenuControlRegistration _registration;

        /// <summary>
        /// Indicates whether the OnImportsSutisfied method is called or not.
        /// </summary>
        private bool _isInitialized;


        /// <summary>
        /// Implements logic to get GUI control object to register to the GIS Core main menu.
        /// </summary>
        /// <returns></returns>
        protected abstract FrameworkElement GetRegistrationControl();

        /// <summary>
        /// Implements logic to get object to decide how to place your control on the GIS Core main menu.
        /// </summary>
        /// <returns>Registration object.</returns>
        protected abstract MenuControlRegistration GetRegistration();

        #endregion

        #region methods

        /// <summary>
        /// MEF calls this once all imports are set, and it builds the control and registration at
        /// that point.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // If OnImportsSatisfied has been called,
            // Control and Registration properties is surely avalable 
            //
            // If OnImportsSatisfied hasn't been called,
            // these members are not initialized and here is not reliable because the constractor has been called 
            SetRegistration();
        }

        /// <summary>
        /// Check whether specified path is rooted or not.
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <returns></returns>
        public static bool IsRooted(string path)
        {
            // Null, empty and "/" all count as the menu root.
            return string.IsNullOrEmpty(path) || path == PATH_SEPARATOR;
        }

        /// <summary>
        /// Divide specified path into path element list.
        /// </summary>
        /// <param name="path">Path to divide</param>
        /// <returns>Arrya of path elements</returns>
        public static string[] PathElements(string path)
        {
            if (path == null)
            {
                // Return an empty collection
                return new string[0];
            }
            // Empty segments are dropped, so "/a//b/" gives ["a","b"] and "/" gives none.
            return path.Split(new String[] { PATH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Gets the Control object which you have to provide in a derived class.
        /// </summary>
        public FrameworkElement Control
        {
            get
            {
                // The getter still builds the values when reached before MEF, but logs it as an
                // error.
                if (!_isInitialized)
                    MenuControl.logger.Error("OnImportsSutisfied has not been called");

                SetRegistration();
                return _control;
            }
        }

        /// <summary>
        /// Gets the MenuControlRegistration object which you have to provide in a derived class.
        /// </summary>
        public MenuControlRegistration Registration
        {
            get
            {
                if (!_isInitialized)
                    MenuControl.logger.Error("OnImportsSutisfied has not been called");

                SetRegistration();
                return _registration;
            }
        }

        /// <summary>
        /// Check whether current path is rooted or not.
        /// </summary>
        /// <returns></returns>
        public bool IsRooted()
        {
            return MenuControl.IsRooted(this.Registration.Path);
        }

        /// <summary>
        /// Divide current path into path element list.
        /// </summary>
        /// <returns>Arrya of path elements</returns>
        public String[] PathElements()
        {
            return MenuControl.PathElements(this.Registration.Path);
        }
        #endregion

        /// <summary>
        /// Call abstract methods and initializes member variables.
        /// </summary>
        private void SetRegistration()
        {
            // Double-checked lock: the outer check skips locking once built, the inner one makes
            // the abstract getters run only once.
            if (!_isInitialized)
            {
                lock (_locker)
                {
                    if (!_isInitialized)
                    {
                        _control = GetRegistrationControl();
                        _registration = GetRegistration();
                        // Initialized
                        _isInitialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Per-instance lock for SetRegistration.
        /// </summary>
        volatile object _locker = new object();
    }
}
