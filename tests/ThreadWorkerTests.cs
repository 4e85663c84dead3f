/*
 * Tests ThreadWorker through one helper that attaches the work and completion handlers, starts the
 * job, waits until the work has begun, optionally acts on the running worker, then blocks in Wait
 * and returns the completion arguments. The cases cover a result, a thrown exception, Cancel and
 * Abort ending as cancelled, and Wait and Cancel blocking until the job ends.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using GisCore.Utils;
using Xunit;

namespace GisCore.Tests
{
    public class ThreadWorkerTests
    {
        /// <summary>
        /// Runs the work on a new worker and returns what RunWorkerCompleted carried.
        /// </summary>
        private static RunWorkerCompletedEventArgs Run(ThreadWorker worker, DoWorkEventHandler work, object argument, Action<ThreadWorker> whileRunning = null)
        {
            RunWorkerCompletedEventArgs completed = null;
            // This event is set from inside DoWork, so whileRunning only acts on a job that is
            // already running. The 10-second wait makes the test fail instead of hanging.
            var started = new ManualResetEvent(false);
            worker.DoWork += (s, e) => { started.Set(); work(s, e); };
            worker.RunWorkerCompleted += (s, e) => completed = e;

            Assert.True(worker.RunWorkerAsync(argument));
            Assert.True(started.WaitOne(TimeSpan.FromSeconds(10)));
            if (whileRunning != null)
            {
                whileRunning(worker);
            }
            worker.Wait();

            Assert.False(worker.IsBusy);
            // This value is read after Wait, so the tests depend on the completion handler having
            // run before Wait returns.
            return completed;
        }

        private static void WaitForCancellation(object sender, DoWorkEventArgs e)
        {
            var worker = (ThreadWorker)sender;
            // Polls every 10 ms for at most 1000 rounds, about 10 seconds, so the job still ends
            // if a cancellation never arrives.
            for (int i = 0; i < 1000 && !worker.CancellationPending; i++)
            {
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void CompletionCarriesTheResult()
        {
            var completed = Run(new ThreadWorker(), (s, e) => e.Result = (int)e.Argument * 2, 21);

            Assert.Null(completed.Error);
            Assert.False(completed.Cancelled);
            Assert.Equal(42, completed.Result);
        }

        [Fact]
        public void CompletionCarriesTheException()
        {
            var completed = Run(new ThreadWorker(), (s, e) => { throw new InvalidOperationException("failed"); }, null);

            Assert.IsType<InvalidOperationException>(completed.Error);
        }

        [Fact]
        public void TheEndOfTheJobWakesEveryWaiter()
        {
            var gate = new ManualResetEvent(false);
            Run(new ThreadWorker(), (s, e) => gate.WaitOne(), null, w =>
            {
                // Own threads, so neither waiter waits for a free pool thread to start.
                Task waited = Task.Factory.StartNew(() => w.Wait(), TaskCreationOptions.LongRunning);
                Task cancelled = Task.Factory.StartNew(() => w.Cancel(), TaskCreationOptions.LongRunning);
                // While the job is blocked on the gate, neither call may return within 200 ms.
                Assert.False(Task.WaitAll(new[] { waited, cancelled }, 200));

                gate.Set();

                Assert.True(Task.WaitAll(new[] { waited, cancelled }, TimeSpan.FromSeconds(10)));
            });
        }

        [Fact]
        public void CancelAndAbortEndAsCancelled()
        {
            Assert.True(Run(new ThreadWorker(), WaitForCancellation, null, w => w.Cancel()).Cancelled);
            // This job never checks CancellationPending, so only Abort can end it before its
            // 10-second sleep is over. It still reports Cancelled.
            Assert.True(Run(new ThreadWorker(), (s, e) => Thread.Sleep(10000), null, w => w.Abort()).Cancelled);
        }
    }
}
