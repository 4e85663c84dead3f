/*
 * Declares a docking manager that registers plugin windows and a ribbon, applies a default layout,
 * and saves or reloads a user layout when one exists.
 */
using System.Windows.Controls;
using GisCore.WindowComponents;

namespace GisCore
{
    public interface IDockManager
    {
        void RegisterWindow(IWindow pluginWindow, bool isTabbedDocument, CheckBox visibilityToggle = null);

        void RegisterRibbon(Control ribbonControl);
        void SetDefaultLayout();
        void SaveUserLayout();
        void LoadUserLayout();
        bool UserLayoutExist { get; }
    }
}
