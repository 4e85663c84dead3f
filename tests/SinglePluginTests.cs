/*
 * Tests SinglePlugin. MEF exports a subclass as ISinglePlugin and imports the shared
 * PluginEventManager before OnImportsSatisfied runs. The plugin's Id is its class's full name, and
 * repeated Dispose calls reach Dispose(bool) only once.
 */
using System.ComponentModel.Composition.Hosting;
using GisCore.PluginEvents;
using Xunit;

namespace GisCore.Tests
{
    public class SinglePluginTests
    {
        /// <summary>
        /// Records the manager it sees at import time and counts its Dispose(bool) calls.
        /// </summary>
        public class SamplePlugin : SinglePlugin
        {
            public IPluginEventManager ManagerAtImport { get; private set; }

            public int Disposals { get; private set; }

            public override string Title
            {
                get { return "Sample"; }
            }

            public override void OnImportsSatisfied()
            {
                // Reading the imported field here shows that MEF sets it before sending the
                // notification.
                ManagerAtImport = _eventManager;
            }

            public override void Initialized()
            {
            }

            public override void NotifyEvent(IPluginInfo sender, PluginEvent e)
            {
            }

            protected override void Dispose(bool disposing)
            {
                Disposals++;
            }
        }

        [Fact]
        public void MefExportsThePluginWithTheSharedEventManager()
        {
            using (var container = new CompositionContainer(new TypeCatalog(typeof(SamplePlugin), typeof(PluginEventManager))))
            {
                var plugin = (SamplePlugin)container.GetExportedValue<ISinglePlugin>();

                Assert.NotNull(plugin.ManagerAtImport);
                // The plugin holds the same manager instance that the container exports, not a
                // separate one.
                Assert.Same(container.GetExportedValue<IPluginEventManager>(), plugin.ManagerAtImport);
                Assert.Equal(typeof(SamplePlugin).FullName, plugin.Id);
            }
        }

        [Fact]
        public void DisposeRunsOnce()
        {
            var plugin = new SamplePlugin();

            plugin.Dispose();
            plugin.Dispose();

            Assert.Equal(1, plugin.Disposals);
        }
    }
}
