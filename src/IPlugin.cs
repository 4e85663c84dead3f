using System;

namespace GisCore
{
    /// <summary>
    /// プラグインが、GIS Coreのイベントシステムを使用するために実装すべきメソッドを定義します。
    /// </summary>
    public interface IPlugin : IDisposable, IEventHandler
    {
        /// <summary>
        /// プラグインIDを取得します。
        /// 各プラグインは、このプロパティで返すIDのイベントに対してNotifyEventメソッドが呼出されます。
        /// </summary>
        string Id { get; }

        /// <summary>
        /// このメソッドは、すべてのプラグインのロードが完了した後で呼出されます。
        /// プラグインの初期化処理などを記述します。
        /// </summary>
        void Initialized();
    }
}
