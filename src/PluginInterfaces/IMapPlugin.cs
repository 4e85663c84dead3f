using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GisCore.PluginInterfaces
{
    /// <summary>
    /// GISマッププラグインから使用可能な機能を宣言するインターフェイスです。
    /// すべてのGISマッププラグインはこのインターフェイスを実装します。
    /// </summary>
    public interface IMapPlugin
    {
        /// <summary>
        /// マップの準備完了を確認します。
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// マップの現在の分解能を取得します。
        /// </summary>
        double MapResolution { get; }

        /// <summary>
        /// 指定したスケールでマップを拡大縮小します。
        /// </summary>
        /// <param name="value">スケール</param>
        void Zoom(double value);

        /// <summary>
        /// 指定座標・スケールでマップを移動させます。
        /// </summary>
        /// <param name="x">移動先のX座標</param>
        /// <param name="y">移動先のY座標</param>
        /// <param name="scale">移動先のスケール</param>
        /// <returns>移動先へのズームの成否</returns>
        bool ZoomTo(double x, double y, double scale);

        /// <summary>
        /// マップを指定したマップ範囲にズームさせます。
        /// </summary>
        /// <param name="extent">マップ範囲</param>
        /// <returns>移動先へのズームの成否</returns>
        bool ZoomTo(ESRI.ArcGIS.Client.Geometry.Envelope extent);

        /// <summary>
        /// 指定した座標がマップ中心となるようにマップをスライドさせます。
        /// </summary>
        /// <param name="x">指定先のX座標</param>
        /// <param name="y">指定先のY座標</param>
        /// <param name="screenPercentage">指定した座標が表示エリアで占める割合</param>
        /// <returns>移動先へのズームの成否</returns>
        bool CenterTo(double x, double y, double screenPercentage);

        /// <summary>
        /// マップ範囲を設定します。
        /// </summary>
        /// <param name="extent">マップ範囲</param>
        void SetExtent(ESRI.ArcGIS.Client.Geometry.Envelope extent);

        /// <summary>
        /// マップ範囲を取得します。
        /// </summary>
        /// <returns>マップ範囲</returns>
        ESRI.ArcGIS.Client.Geometry.Envelope GetExtent();

        /// <summary>
        /// プラグインが使用中にTrue、待機中にFalseを設定します。
        /// </summary>
        bool IsBusy { get; set; }

        /// <summary>
        /// 表示スケールを設定します。
        /// カレントのマップ表平場に近いスケールに自動的に設定されます。
        /// </summary>
        /// <param name="max">最大スケール</param>
        /// <param name="min">最小スケール</param>
        void SetMapResolution(double max, double min);

        /// <summary>
        /// マップに地図レイヤーを登録します。
        /// </summary>
        /// <param name="layer">マップレイヤー</param>
        void RegisterLayer(ESRI.ArcGIS.Client.Layer layer);

        /// <summary>
        /// 指定したレイヤーIDのレイヤーを削除します。
        /// </summary>
        /// <param name="id">レイヤーID</param>
        void RemoveMapLayer(string id);

        /// <summary>
        /// オーバービューマップにレイヤーを登録します。
        /// </summary>
        /// <param name="layer">レイヤー</param>
        void RegisterOverViewLayer(ESRI.ArcGIS.Client.Layer layer);

        /// <summary>
        /// マップ表示に使用するグリッドに要素を登録します。
        /// </summary>
        /// <param name="control">マップ表示に使用する要素</param>
        void RegisterControlToMainGrid(Control control);

        /// <summary>
        /// マップ座標パネルを変更します。
        /// </summary>
        /// <param name="control">マップ座標パネル</param>
        void ChangeCoordinatePanel(Control control);

        /// <summary>
        /// マップレイヤーの順番を入れ替えます。
        /// 入力するレイヤーIDの配列は下位レイヤー順で並び替えてください。
        /// </summary>
        /// <param name="layerIds"></param>
        void SortMapLayers(string[] layerIds); // レイヤの順番入れ替え用のメソッド

        /// <summary>
        /// 表示マップの傾きを設定します。
        /// </summary>
        /// <param name="rotate">表示マップの傾き</param>
        void SetRotation(double rotate);

        /// <summary>
        /// マップを再描画します。
        /// </summary>
        void RefreshExtent();

        /// <summary>
        /// マップの表示・非表示を切り替えます。
        /// </summary>
        /// <param name="layerId">マップID</param>
        /// <param name="visibility">True:表示、False:非表示</param>
        void VisibilityLayer(string layerId, bool visibility);

        /// <summary>
        /// マップのスケールを取得します。
        /// </summary>
        /// <returns>マップのスケール</returns>
        double GetScale();

        /// <summary>
        /// マップの表示幅を取得します。
        /// </summary>
        /// <returns>マップの表示幅</returns>
        double GetActualWidth();

        /// <summary>
        /// マップの表示高さを取得します。
        /// </summary>
        /// <returns>マップの表示高さ</returns>
        double GetActualHeight();

        /// <summary>
        /// マップの背景色を変更します。
        /// </summary>
        /// <param name="brush">Brush</param>
        void SetMapBackground(Brush brush);

        /// <summary>
        /// 空間参照システム（測地系＋平面直角座標）を取得します。
        /// </summary>
        /// <returns>空間参照システム</returns>
        ESRI.ArcGIS.Client.Geometry.SpatialReference GetSpatialReference();

        /// <summary>
        /// マップのマウスムーブイベントハンドラです。
        /// </summary>
        event MapMouseMoveHandler MapMouseMove;

        /// <summary>
        /// マップのマウスダウンイベントハンドラです。
        /// </summary>
        event MapMouseDownHandler MapMouseDown;

        /// <summary>
        /// マップのマウスアップイベントハンドラです。
        /// </summary>
        event MapMouseUpHandler MapMouseUp;

        /// <summary>
        /// マップのマウスクリックイベントハンドラです。
        /// </summary>
        event MapMouseClickHandler MapMouseClick;

        /// <summary>
        /// マップのジェスチャーイベントハンドラです。
        /// </summary>
        event MapGestureHandler MapGesture;

        /// <summary>
        /// マップの表示域変更中イベントハンドラです。
        /// </summary>
        event MapExtentChangingHandler MapExtentChanging;

        /// <summary>
        /// マップの表示域変更完了時イベントハンドラです。
        /// </summary>
        event MapExtentChangedHandler MapExtentChanged;
    }

    /// <summary>
    /// マップの表示域が変更されたときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="extent">変更した後の地理範囲</param>
    /// <param name="scale">変更した後の縮尺</param>
    /// <param name="resolution">変更した後の分解能</param>
    public delegate void MapExtentChangedHandler(ESRI.ArcGIS.Client.Geometry.Envelope extent, double scale, double resolution);
    /// <summary>
    /// マップの表示域が変更したときに呼ばれるイベントハンドラ
    /// </summary>
    public delegate void MapExtentChangingHandler(ESRI.ArcGIS.Client.Geometry.Envelope extent, double scale, double resolution);
    /// <summary>
    /// マップのジェスチャーがあったときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="position">表示域内の位置座標</param>
    /// <param name="e">イベントの引数</param>
    public delegate void MapGestureHandler(ESRI.ArcGIS.Client.Geometry.MapPoint position, ref ESRI.ArcGIS.Client.Map.MapGestureEventArgs e);
    /// <summary>
    /// マップ上でマウスをクリックされたときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="position">表示域内の位置座標</param>
    /// <param name="handled"></param>
    public delegate void MapMouseClickHandler(ESRI.ArcGIS.Client.Geometry.MapPoint position, ref bool handled);
    /// <summary>
    /// マップ上でマウスボタンが押されたときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="position">表示域内の位置座標</param>
    /// <param name="handled"></param>
    public delegate void MapMouseDownHandler(ESRI.ArcGIS.Client.Geometry.MapPoint position, ref bool handled);
    /// <summary>
    /// マップ上でマウスが移動したときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="position">表示域内の位置座標</param>
    /// <param name="handled"></param>
    public delegate void MapMouseMoveHandler(ESRI.ArcGIS.Client.Geometry.MapPoint position, ref bool handled);
    /// <summary>
    /// マップ上でマウスボタンが離されたときに呼ばれるイベントハンドラ
    /// </summary>
    /// <param name="position">表示域内の位置座標</param>
    /// <param name="handled"></param>
    public delegate void MapMouseUpHandler(ESRI.ArcGIS.Client.Geometry.MapPoint position, ref bool handled);
}
