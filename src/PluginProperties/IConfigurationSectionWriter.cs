namespace GisCore.PluginProperties
{
    /// <summary>
    /// Represents a custom App.config User Settings writer.
    /// </summary>
    public interface IConfigurationSectionWriter
    {
        /// <summary>
        /// Writes settings to the App.config.
        /// </summary>
        /// <param name="data"></param>
        void Write(string data);
    }
}
