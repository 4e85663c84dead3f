namespace GisCore.PluginProperties
{
    /// <summary>
    /// Reads and writes the persisted plugin properties; the properties manager imports one, or
    /// uses its default helper when none is exported.
    /// </summary>
    public interface IPluginPropertiesConfigurationSectionHelper : IConfigurationSectionReader, IConfigurationSectionWriter
    {
    }
}
