/*
 * Defines the data types for events between plugins. A dependency record holds a name and a
 * version. An event carries a required name, an untyped payload and a keyed data dictionary. An
 * exception type can carry the event it concerns. PluginEvent is the object passed to RaiseEvent
 * and NotifyEvent in the event interfaces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace GisCore
{
    /// <summary>
    /// プラグイン間の依存関係を示すクラス
    /// </summary>
    public class PluginDependence
    {
        private string name;
        private string version;

        /// <summary>
        /// 依存関係を記録します。
        /// </summary>
        /// <param name="name">依存先の名前</param>
        /// <param name="version">依存先のバージョン</param>
        internal PluginDependence(string name, string version)
        {
            this.name = name;
            this.version = version;
        }
    }

    /// <summary>
    /// プラグイン間におけるイベント通知を行うためのクラス
    /// </summary>
    public class PluginEvent
    {
        private string _name;
        private object _customData;
        private Dictionary<string, object> _eventData;

        /// <summary>
        /// PluginEventのインスタンスを初期化します。
        /// </summary>
        /// <param name="name">イベント名</param>
        public PluginEvent(string name)
        {
            // Only null is rejected, and it raises PluginEventException; an empty string passes
            // and becomes the event name.
            if (name == null)
            {
                throw new PluginEventException("Event name can't be null reference");
            }

            this.Name = name;
            // Data starts as an empty dictionary and its setter is private, so readers need no
            // null check, but any holder of the event can still add or change entries.
            this.Data = new Dictionary<string, object>();
        }

        /// <summary>
        /// イベントの名前を取得します。
        /// </summary>
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        /// <summary>
        /// カスタムデータを設定/取得します。
        /// このプロパティは、イベントごとにイベントを送信する側とイベントを受け取る側で
        /// 決めたデータ型をここで設定し受け渡しするためのものです。
        /// </summary>
        public object CustomData
        {
            // The sender and receiver agree on the runtime type of this value per event; nothing
            // here checks it, so receivers must cast it themselves.
            get { return _customData; }
            set { _customData = value; }
        }

        /// <summary>
        /// 追加データ。
        /// イベント情報以上のデータをやりとりしたい場合に利用する。
        /// </summary>
        public Dictionary<string, object> Data
        {
            get { return _eventData; }
            private set { _eventData = value; }
        }

    }

    /// <summary>
    /// プラグイン間のイベント通知で使える例外クラスです。
    /// </summary>
    public class PluginEventException : Exception
    {
        private PluginEvent _pluginEvent;

        public PluginEventException() { }

        public PluginEventException(String message)
            : base(message) { }

        /// <summary>
        /// Chains to the message-only constructor, so no inner exception is set, then stores the
        /// event.
        /// </summary>
        public PluginEventException(String message, PluginEvent e)
            : this(message)
        {
            _pluginEvent = e;
        }

        /// <summary>
        /// Calls the base constructor directly to keep both the message and the inner exception,
        /// then stores the event.
        /// </summary>
        public PluginEventException(String message, PluginEvent e, Exception ex)
            : base(message, ex)
        {
            _pluginEvent = e;
        }

    }

}
