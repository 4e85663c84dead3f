namespace GisCore.PluginProperties
{
    /// <summary>
    /// プラグインのプロパティ情報/インスタンスを管理します。
    /// このクラスはGIS Coreによってそのアセンブリからインスタンスが作成されてプロパティの保存/登録を行います。
    /// </summary>
    public interface IPluginPropertiesManager
    {
        /// <summary>
        /// プロパティ情報設定をシステム初期設定情報から読み込みます。
        /// </summary>
        void Load();

        /// <summary>
        /// プロパティ情報設定を指定したストリームから読み込みます。
        /// </summary>
        /// <param name="reader">IsolatedStorageReaderなど、読み込むストリーム</param>
        void Load(IConfigurationSectionReader reader);

        /// <summary>
        /// プロパティ情報設定を指定したファイルから読み込みます。
        /// </summary>
        /// <param name="fileName">読み込むファイル</param>
        void Load(string fileName);

        /// <summary>
        /// プラグインのプロパティ情報を管理します。
        /// </summary>
        IPluginProperties[] PluginProperties { get; }

        /// <summary>
        /// プロパティ情報設定をシステム初期設定情報へ保存します。
        /// </summary>
        void Save();

        /// <summary>
        /// プロパティ情報設定を指定したストリームへ保存します。
        /// </summary>
        /// <param name="writer">IsolatedStorageWriterなど、書き込むストリーム</param>
        void Save(IConfigurationSectionWriter writer);

        /// <summary>
        /// プロパティ情報設定を指定したファイルへ保存します。
        /// </summary>
        /// <param name="fileName">書き込むファイル</param>
        void Save(string fileName);
    }
}
