namespace GisCore
{

    /// <summary>
    /// Represents control types for tools.
    /// </summary>
    public enum MenuControlType
    {

        /// <summary>
        /// Represents a MenuControl instance will be added to Menu.
        /// </summary>
        Menu,

        /// <summary>
        /// Represents a MenuControl instance will be added to Application Menu.
        /// </summary>
        ApplicationMenu,

        /// <summary>
        /// Represents a MenuControl instance will be added to Map Context Menu.
        /// </summary>
        MapContextMenu,

        /// <summary>
        /// Value with no description; callers treat it like the other menu places.
        /// </summary>
        ContextualGroup,

        /// <summary>
        /// Represents a MenuControl instance will be added to Map Left Panel.
        /// </summary>
        MapLeftPanel,
    }
}
