namespace GisCore.PluginProperties
{
    /// <summary>
    /// Represents a custom App.config User Settings reader.
    /// </summary>
    public interface IConfigurationSectionReader
    {
        /// <summary>
        /// Reads the entire settings section from the App.config.
        /// nullが帰ってきたら、置き換えできなかったことを指します。
        /// </summary>
        string Read();
    }
}
