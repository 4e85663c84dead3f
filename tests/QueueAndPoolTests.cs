/*
 * Tests BlockingQueue, whose Get hands items out first in, first out and blocks while the queue is
 * empty. Also tests ResourcePool, whose Get hands out only free items and blocks until one is
 * released or added. A 200 ms wait checks that a call is still blocked.
 */
using System;
using System.Threading.Tasks;
using GisCore.Utils;
using Xunit;

namespace GisCore.Tests
{
    public class QueueAndPoolTests
    {
        /// <summary>
        /// The upper bound on how long a blocked call may take to finish once it is woken; it is
        /// generous so that slow machines still pass.
        /// </summary>
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

        [Fact]
        public void QueueHandsOutInOrder()
        {
            var queue = new BlockingQueue<int>();
            queue.Enqueue(1);
            queue.Enqueue(2);

            Assert.Equal(1, queue.Get());
            Assert.Equal(2, queue.Get());
            Assert.Equal(0, queue.Count);
        }

        [Fact]
        public void GetBlocksUntilAnotherThreadEnqueues()
        {
            var queue = new BlockingQueue<string>();
            Task<string> taken = Task.Run(() => queue.Get());

            // The task is still blocked after 200 ms because the queue is empty.
            Assert.False(taken.Wait(200));
            queue.Enqueue("a");

            Assert.True(taken.Wait(Patience));
            Assert.Equal("a", taken.Result);
        }

        [Fact]
        public void PoolHandsOutOnlyFreeItemsAndWaitsForARelease()
        {
            var pool = new ResourcePool<string>();
            pool.Add("a");
            pool.Add("b");

            string first = pool.Get();
            string second = pool.Get();
            // Two Gets from a two-item pool give out both items, so none is free.
            Assert.NotEqual(first, second);
            Assert.False(pool.IsFree);

            Task<string> third = Task.Run(() => pool.Get());
            Assert.False(third.Wait(200));

            // Release returns true for an item that was handed out, and the blocked Get then
            // receives that item.
            Assert.True(pool.Release(first));
            Assert.True(third.Wait(Patience));
            Assert.Equal(first, third.Result);
        }

        [Fact]
        public void AnItemGivenBackWakesAGetThatWaitsBehindAWait()
        {
            // Release and Add each give an item back; Wait leaves it free, so Get must wake too.
            foreach (Action<ResourcePool<string>, string> giveBack in new Action<ResourcePool<string>, string>[] { (p, i) => p.Release(i), (p, i) => p.Add(i) })
            {
                var pool = new ResourcePool<string>();
                pool.Add("a");
                string item = pool.Get();

                // LongRunning asks for a dedicated thread for each blocking call.
                Task waited = Task.Factory.StartNew(() => pool.Wait(), TaskCreationOptions.LongRunning);
                Assert.False(waited.Wait(200));
                Task<string> taken = Task.Factory.StartNew(() => pool.Get(), TaskCreationOptions.LongRunning);
                Assert.False(taken.Wait(200));

                giveBack(pool, item);

                Assert.True(taken.Wait(Patience));
                // Get may take the item before Wait sees it free, so Wait ends with the next one.
                pool.Add("b");
                Assert.True(waited.Wait(Patience));
            }
        }

        [Fact]
        public void ReleaseOfAnItemNeverHandedOutIsFalse()
        {
            var pool = new ResourcePool<string>();
            pool.Add("a");

            // Release refuses an item that is in the pool but free, as well as one that was never
            // added, and the free count stays at 1.
            Assert.False(pool.Release("a"));
            Assert.False(pool.Release("b"));
            Assert.Equal(1, pool.GetFreeCount());
        }
    }
}
