using System;
using System.Timers;

namespace GisCore.PluginEvents
{
	/// <summary>
	/// Base for event managers: owns the statistics timer and runs Dispose once before the derived
	/// cleanup.
	/// </summary>
	public abstract class APluginEventManager : IPluginEventManager, IDisposable
	{
		protected bool IsDisposed { get; set; }

		public APluginEventManager()
		{
			IsDisposed = false;
			// Stats starts its timer at once, so each manager keeps a timer running until it is
			// disposed.
			Stats = new EventManagerStats(this);
		}

		internal EventManagerStats Stats { get; set; }

		public void Dispose()
		{
			// Dispose of the managed and unmanaged resources
			DisposeImpl(true);

			// Tell the garbage collector that the object doesn't require any
			// cleanup when collected since Dispose was called explicitly.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The flag is set before the cleanup, so a second Dispose call does nothing.
		/// </summary>
		private void DisposeImpl(bool disposing)
		{
			// If we have not already disposed ourselves...

			if (!IsDisposed)
			{
				IsDisposed = true;
				// The timer is stopped before derived cleanup so no rate update runs on a disposed
				// manager.
				if (Stats != null) Stats.Stop();
				// Call the derived class's protected Dispose method to
				// clean up derived class fields.
				Dispose(disposing);
			}
		}

		public abstract void RegisterEvent(IEventHandler handler, string name);

		public abstract void ReleaseEvent(IEventHandler handler, string name);

		public abstract void ReleaseEventHandler(IEventHandler handler);

		public abstract void RaiseEvent(object sender, PluginEvent e);

		/// <summary>
		/// Called once, with true from Dispose; no finalizer calls it here.
		/// </summary>
		protected abstract void Dispose(bool disposing);

		/// <summary>
		/// Counts events and works out rates from the counter differences over a 10-second window.
		/// </summary>
		public class EventManagerStats
		{
			private DateTime _lastTime;
			private Timer _avgTimer;
			private APluginEventManager _manager;
			private long _lastReceived = 0;
			private long _lastProcessed = 0;

			public EventManagerStats(APluginEventManager manager)
			{
				_manager = manager;
				// The timer raises Elapsed every 10000 ms on a thread-pool thread.
				_avgTimer = new Timer(10000);
				_avgTimer.Elapsed += _avgTimer_Elapsed;
				_avgTimer.Enabled = true;
				_lastTime = DateTime.Now;
			}
			public long Received { get; internal set; }
			public double ReceivedInSecond { get; internal set; }
			public long Processed { get; internal set; }
			public double ProcessedInSecond { get; internal set; }
			public long Notifications { get; internal set; }

			internal long InQueue
			{
				get
				{
					// Received - Processed. Neither counter is updated under a lock, so this value
					// is approximate.
					return Received - Processed;
				}
			}

			public void Reset()
			{
				Received = 0;
				ReceivedInSecond = 0;
				Processed = 0;
				ProcessedInSecond = 0;
				Notifications = 0;
				_lastReceived = 0;
				_lastProcessed = 0;
			}

			public void Stop()
			{
				if (_avgTimer != null)
				{
					_avgTimer.Stop();
					_avgTimer.Dispose();
				}
			}

			private void _avgTimer_Elapsed(object sender, ElapsedEventArgs e)
			{
				DateTime now = DateTime.Now;
				double dif = (now - _lastTime).TotalSeconds;

				// Rates are per second over the actual interval: 500 processed in 10 s gives 50.
				this.ProcessedInSecond = (Processed - _lastProcessed) / dif;
				this.ReceivedInSecond = (Received - _lastReceived) / dif;

				// The counters are stored as the new baseline; Reset clears it with the counters.
				_lastTime = now;
				_lastProcessed = Processed;
				_lastReceived = Received;
			}
		}
	}
}
