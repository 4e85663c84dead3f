using System.Windows.Controls;

namespace GisCore.PluginInterfaces
{
    /// <summary>
    /// 地図のパネルを管理するインターフェースです。
    /// </summary>
    public interface IMapContainer
    {
        /// <summary>
        /// 地図の左のパネルです。
        /// </summary>
        StackPanel LeftPanel { get; }
    }
}
