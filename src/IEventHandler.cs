namespace GisCore
{
    /// <summary>
    /// GIS Core Libraryのイベントシステムでイベントハンドラになるプラグインが実装しなければならないメソッドを
    /// 定義します。
    /// </summary>
    public interface IEventHandler
    {
        /// <summary>
        /// 登録したイベントをフックしたときに呼出されます。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">引数</param>
        void NotifyEvent(IPluginInfo sender, PluginEvent e);
    }
}
