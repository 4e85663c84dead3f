using System;

namespace GisCore
{

    /// <summary>
    /// GIS Core Libraryのプラグイン間イベントを管理する最上位のインターフェースです。
    /// イベントの登録、通知を行います。
    /// </summary>
    public interface IPluginEventManager : IDisposable
    {
        /// <summary>
        /// 登録されたすべてのハンドラにイベントを通知します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">通知イベント</param>
        void RaiseEvent(object sender, GisCore.PluginEvent e);

        /// <summary>
        /// 指定したハンドラを、指定したイベント名の通知先として登録します。
        /// イベントが発生すると、登録されたハンドラのコールバックメソッドが呼び出されます。
        /// </summary>
        /// <param name="handler">コールバックメソッドを実装したオブジェクト</param>
        /// <param name="name">イベント名</param>
        void RegisterEvent(IEventHandler handler, string name);

        /// <summary>
        /// 指定したハンドラの指定したイベントの通知先から取り消します。
        /// </summary>
        /// <param name="handler">コールバックメソッドを実装したオブジェクト</param>
        /// <param name="name">イベント名</param>
        void ReleaseEvent(IEventHandler handler, string name);

        /// <summary>
        /// 指定したハンドラのコールバックを、通知先のリストから削除します。
        /// </summary>
        /// <param name="handler">コールバックメソッドを実装したオブジェクト</param>
        void ReleaseEventHandler(IEventHandler handler);
    }
}
