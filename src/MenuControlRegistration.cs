namespace GisCore
{
    /// <summary>
    /// Represents a menu control registration.
    /// </summary>
    public struct MenuControlRegistration
    {
        /// <summary>
        /// Represents a path.
        /// </summary>
        public string Path;

        /// <summary>
        /// Represents an index on the menu/context menu.
        /// </summary>
        public int Index;

        /// <summary>
        /// Represents menu place type.
        /// </summary>
        public MenuControlType MenuType;
    }
}
