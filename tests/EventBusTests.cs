/*
 * Tests PluginEventManager. It registers handlers under event names, raises events to them, and
 * releases one name or a whole handler. Null arguments throw PluginEventException, and after
 * Dispose a registration is dropped quietly.
 */
using GisCore.PluginEvents;
using Xunit;

namespace GisCore.Tests
{
    public class EventBusTests
    {
        /// <summary>
        /// Does nothing when notified; these tests only check that the manager's calls complete
        /// without throwing.
        /// </summary>
        private class Handler : IEventHandler
        {
            public void NotifyEvent(IPluginInfo sender, PluginEvent e)
            {
            }
        }

        [Fact]
        public void HandlerRegistersRaisesAndReleases()
        {
            var handler = new Handler();
            using (var manager = new PluginEventManager())
            {
                manager.RegisterEvent(handler, "a");
                // One handler may be registered under several event names.
                manager.RegisterEvent(handler, "b");
                manager.RaiseEvent(this, new PluginEvent("a"));
                manager.ReleaseEvent(handler, "a");
                manager.ReleaseEventHandler(handler);
                // Releasing the same handler a second time does not throw.
                manager.ReleaseEventHandler(handler);
            }
        }

        [Fact]
        public void PluginEventRefusesANullNameAndStartsWithEmptyData()
        {
            Assert.Throws<PluginEventException>(() => new PluginEvent(null));
            // A new event's Data is empty, not null.
            Assert.Empty(new PluginEvent("a").Data);
        }

        [Fact]
        public void ManagerRefusesNullArguments()
        {
            var handler = new Handler();
            using (var manager = new PluginEventManager())
            {
                Assert.Throws<PluginEventException>(() => manager.RegisterEvent(null, "a"));
                Assert.Throws<PluginEventException>(() => manager.RegisterEvent(handler, null));
                Assert.Throws<PluginEventException>(() => manager.ReleaseEvent(null, "a"));
                Assert.Throws<PluginEventException>(() => manager.ReleaseEvent(handler, null));
                Assert.Throws<PluginEventException>(() => manager.ReleaseEventHandler(null));
                Assert.Throws<PluginEventException>(() => manager.RaiseEvent(null, new PluginEvent("a")));
                Assert.Throws<PluginEventException>(() => manager.RaiseEvent(this, null));
            }
        }

        [Fact]
        public void RegistrationAfterDisposeIsDroppedWithoutError()
        {
            var manager = new PluginEventManager();
            manager.Dispose();

            // Dropped before the arguments are checked, so not even a null handler throws.
            manager.RegisterEvent(null, "a");
            // Disposing a second time is allowed.
            manager.Dispose();
        }
    }
}
