namespace GisCore.PluginProperties
{
    /// <summary>
    /// オプションウィンドを管理するインターフェースです。
    /// </summary>
    public interface IOptionsWindow
    {
        /// <summary>
        /// オーケー・キャンセルボタンの有効・無効を設定・取得します。
        /// </summary>
        bool IsOkCancelEnabled { get; set; }
    }

 }
