/*
 * Declares window information that tells whether the window shows the map.
 */
namespace GisCore.WindowComponents
{
    public interface IWindowInfo
    {
        /// <summary>
        /// Mapの表示
        /// </summary>
        bool IsMap { get; }
    }
}
