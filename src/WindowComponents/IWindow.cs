using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace GisCore.WindowComponents
{
    /// <summary>
    /// プラグインが独自のウィンドウを持つ場合に実装しなければならないメソッドを定義します。
    /// </summary>
    [InheritedExport]
    public interface IWindow
    {
        /// <summary>
        /// DockManagerAvalonに登録するソリューションエクスプローラなどのウィンドウのタイトルを取得します。
        /// (表示名を変更する場合の方法)
        /// プラグイン側でウィンドウのタイトルを取得できるようにして下さい。
        /// </summary>
        string Title { get; }

        /// <summary>
        /// DockManagerAvalonに登録するソリューションエクスプローラなどのウィンドウの説明を取得します。
        /// プラグイン側でウィンドウの説明を取得できるようにして下さい。
        /// </summary>
        string Description { get; }

        /// <summary>
        /// DockManagerAvalonに登録するソリューションエクスプローラなどのウィンドウのアイコンを取得します。
        /// </summary>
        BitmapSource Icon { get; }

        /// <summary>
        /// WindowのID
        /// ユニークであること
        /// </summary>
        string Id { get; }
    }
}
