/*
 * Declares a manager that is initialized, then looks up menu controls by type.
 */
using System.Windows;

namespace GisCore
{
    public interface IControlManager
    {
        void Init();

        MenuControl GetMenuControl(System.Type type);
    }
}
