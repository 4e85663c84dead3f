using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace GisCore.PluginProperties
{
    /// <summary>
    /// プラグインのプロパティを保持します。
    /// </summary>
    [InheritedExport()]
    public interface IPluginProperties : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// プラグインの情報を取得します。
        /// </summary>
        /// <returns>プラグインの情報</returns>
        IPluginInfo GetPluginInfo();

        /// <summary>
        /// オプションプロパティに表示するコントロールを返します。
        /// </summary>
        /// <returns>表示するコントロール</returns>
        UserControl GetControl();

        /// <summary>
        /// プロパティの設定を更新します。
        /// </summary>
        void Update();
        /// <summary>
        /// プロパティの設定を更新します。
        /// </summary>
        /// <param name="obj"></param>
        void Update(Object obj);
    }
}
