using System;
using System.Drawing;

namespace GisCore
{
    /// <summary>
    /// Descriptive data of a plugin, given as the sender of plugin events.
    /// </summary>
    public interface IPluginInfo
    {
        /// <summary>
        /// プラグイン名を取得します。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// プラグイン名（日本語）
        /// </summary>
        string Title { get; }

        /// <summary>
        /// プラグインの説明を取得します。
        /// </summary>
        string Description { get; }

        /// <summary>
        /// プラグインのアイコンを取得します。
        /// </summary>
        Bitmap Icon { get; }

        /// <summary>
        /// プラグインのバージョン情報を取得します。
        /// </summary>
        string Version { get; }

        /// <summary>
        /// プラグインの依存関係を取得します。
        /// 他のプラグインとの依存関係がない場合はnullを返します。
        /// </summary>
        PluginDependence[] Dependencies { get; }
    }
}
