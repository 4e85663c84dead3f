/*
 * Keeps a registry of which handlers listen to which event names, queues raised events, and runs
 * one background dispatch loop that takes each queued event, looks up the handlers registered
 * under its name and notifies them. Both dictionaries are read and changed only under _locker, so
 * registration calls from any thread stay consistent with dispatch. The inherited Stats counters
 * track events received and processed. Three further ThreadWorker instances are prepared in a
 * pool, each wired to notify one handler and to return itself to the pool when done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using GisCore.Utils;
using NLog;

namespace GisCore.PluginEvents
{
    /// <summary>
    /// With the Shared policy, MEF gives every importer of IPluginEventManager in a container the
    /// same instance, so all plugins use one registry and one queue.
    /// </summary>
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
	[Export(typeof(IPluginEventManager))]
	public sealed class PluginEventManager : APluginEventManager
	{
        private const int EVENT_WORKER_COUNT = 3;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private object _locker = new object();
        /// <summary>
        /// Reverse index of _register, mapping each handler to the names it listens to. Registering
        /// the same pair twice adds duplicate entries to both lists, and each ReleaseEvent removes
        /// one of each.
        /// </summary>
        private Dictionary<IEventHandler, List<string>> _handlers = new Dictionary<IEventHandler, List<string>>();
        /// <summary>
        /// Maps an event name to its handlers; worker_DoWork reads it once per dequeued event.
        /// </summary>
        private Dictionary<string, List<IEventHandler>> _register = new Dictionary<string, List<IEventHandler>>();
	    private BlockingQueue<PluginEvent> _eventsQueue = new BlockingQueue<PluginEvent>();
	    private ThreadWorker _worker = new ThreadWorker();
        private ResourcePool<ThreadWorker> _eventWorkerPool = new ResourcePool<ThreadWorker>();

		public PluginEventManager()
			: base()
		{
			// Dispatch starts in the constructor, so events raised right after construction are
			// already processed.
			_worker.DoWork += worker_DoWork;
			_worker.RunWorkerAsync(null);

            ThreadWorker eventWorker;
            for (int i = 0; i < EVENT_WORKER_COUNT; i++)
            {
			    eventWorker = new ThreadWorker();
                eventWorker.DoWork += this.eventWorker_DoNotify;
                eventWorker.RunWorkerCompleted += this.eventWorker_RunWorkerCompleted;
                _eventWorkerPool.Add(eventWorker);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Get stale reference to members
				ThreadWorker worker = _worker;

				// Try to set the core members to null first
				_worker = null;

				if (worker != null)
				{
					worker.Abort();
				}
			}
		}

		public override void RegisterEvent(IEventHandler handler, string name)
		{
			// After disposal, registration is a silent no-op rather than an error.
			if (IsDisposed) return;
			if (handler == null) throw new PluginEventException("Handler can't be NULL.");
			if (name == null) throw new PluginEventException("Event name can't be NULL.");
			List<IEventHandler> handlers;
			List<string> names;

			lock (_locker)
			{
				// create register
				if (!_register.TryGetValue(name, out handlers))
				{
					handlers = new List<IEventHandler>();
					// Name lists are created on first use; ReleaseEvent never removes the name
					// key, so an empty list can remain here.
					_register.Add(name, handlers);
				}
				// register handler
				handlers.Add(handler);

				//create handler in dictionary
				if (!_handlers.TryGetValue(handler, out names))
				{
					names = new List<string>();
					_handlers.Add(handler, names);
				}
				//insert name with handler
				names.Add(name);
			}
		}

		public override void ReleaseEventHandler(IEventHandler handler)
		{
			if (handler == null) throw new PluginEventException("Handler can't be NULL.");
			List<string> names;

			lock (_locker)
			{
				if (_handlers.TryGetValue(handler, out names))
				{
					// Copied to an array because ReleaseEvent removes from this same list;
					// enumerating it live would throw. The nested lock in ReleaseEvent is
					// re-entered on the same thread, which Monitor allows.
					foreach (string name in names.ToArray())
					{
						ReleaseEvent(handler, name);
					}
				}
			}
		}

		public override void ReleaseEvent(IEventHandler handler, string name)
		{
			if (handler == null) throw new PluginEventException("Handler can't be NULL.");
			if (name == null) throw new PluginEventException("Event name can't be NULL.");
			List<IEventHandler> handlers;
			List<string> names;

			lock (_locker)
			{
				if (_register.TryGetValue(name, out handlers))
				{
					handlers.Remove(handler);
				}

				if (_handlers.TryGetValue(handler, out names))
				{
					names.Remove(name);
					// Dropping the entry at zero names means a later ReleaseEventHandler for this
					// handler finds nothing.
					if (names.Count == 0)
					{
						_handlers.Remove(handler);
					}
				}
			}
		}

		public override void RaiseEvent(object sender, PluginEvent e)
		{
			if (sender == null) throw new PluginEventException("Message sender can't be NULL", e);
			if (e == null) throw new PluginEventException("Raised event can't be null reference", e);
			// Only the event is queued; handlers later receive null as the sender.
			_eventsQueue.Enqueue(e);
			Stats.Received += 1;
		}

		private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			IEventHandler[] handlers;
            List<IEventHandler> temp;

            // A running background thread reports Background, because Running is the zero value of
            // ThreadState.
            while (Thread.CurrentThread.ThreadState == ThreadState.Running || Thread.CurrentThread.ThreadState == ThreadState.Background)
			{
				try
				{
					PluginEvent pe = _eventsQueue.Get();
                    lock (_locker)
                    {
                        // The list is copied under the lock so handlers are notified outside it,
                        // and registration changes during notification do not affect this event.
                        _register.TryGetValue(pe.Name, out temp);
                        if (temp != null)
                        {
                            handlers = temp.ToArray();
                        }
                        else
                        {
                            handlers = null;
                        }
                    }

					if (handlers != null)
					{
						// Handlers of one event run concurrently, but the loop waits for all of
						// them before taking the next event, so events are dispatched in queue
						// order.
						Parallel.ForEach(handlers, eh => {

                            if(eh == null)
                            {
                                logger.Fatal("EventHandler is NULL reference");
                            }

							DateTime start = DateTime.Now;

							// A handler's exception is logged and shown here, so the remaining
							// handlers of the same event still run.
							try
							{
                           eh.NotifyEvent(null, pe);
						}
							catch (Exception ex)
							{
							    logger.ErrorException(ex.Message, ex);
							    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Error: Notify event");
						}
							// Elapsed time is logged in ticks of 100 ns, so a 2 ms notification
							// logs 20000.
							if (logger.IsTraceEnabled)
							{
								IPlugin plugin = eh as IPlugin;
								if (plugin == null)
								{
									logger.Trace("Notified[Event.Name={0}] => [time={1}]", pe.Name, (DateTime.Now - start).Ticks);
								}
								else
								{
									logger.Trace("Notified[Plugin.ID={0}, Event.Name={1}] => [time={2}]", plugin.Id, pe.Name, (DateTime.Now - start).Ticks);
								}
							}
						} );
					}
				}
		        catch (ThreadAbortException)
		        {
		            logger.Info("PluginManager worker thread has been terminated.");
		        }
				catch (Exception ex)
				{
				    logger.ErrorException(ex.Message, ex);
				    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Error");
				}

				// Counted even when no handler matched or dispatch failed, so Stats.InQueue
				// (Received minus Processed) counts only events not yet taken.
				Stats.Processed += 1;
			}
		}

        /// <summary>
        /// Carries the handler and event to a pooled worker as its DoWork argument.
        /// </summary>
        private class EventWorker
        {
            public IEventHandler EventHandler { get; set; }
            public PluginEvent PluginEvent { get; set; }
        }

        private void eventWorker_DoNotify(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if(!(sender is ThreadWorker))
            {
                logger.FatalException("Sender must be type of 'ThreadWorker'", new ArgumentException());
            }
            else
            {
                try
                {
                    if (!(e.Argument is EventWorker)) throw new ArgumentException("Event background worker must get 'EventWorker' instance as argument.");
                    var eventWorker = (EventWorker)e.Argument;
                    eventWorker.EventHandler.NotifyEvent(null, eventWorker.PluginEvent);
                }
                catch (Exception ex)
                {
                    logger.ErrorException(ex.Message, ex);
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Error");
                }
            }
        }

        private void eventWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Whatever the sender check says, the cast and release below still run, returning the
            // worker to the pool for reuse.
            if (!(sender is ThreadWorker))
            {
                logger.FatalException("Sender must be type of 'ThreadWorker'", new ArgumentException());
            }

            // release event worker
            _eventWorkerPool.Release((ThreadWorker)sender);
        }
	}
}
