using System.ComponentModel.Composition;

namespace GisCore
{
    /// <summary>
    /// Contract of a single-instance plugin: a plugin with its descriptive data that MEF notifies
    /// once its imports are set. Every class that implements it is exported as ISinglePlugin.
    /// </summary>
    [InheritedExport]
    public interface ISinglePlugin : IPlugin, IPluginInfo, IPartImportsSatisfiedNotification
    {
    }
}
