/*
 * Keeps a pool of items split into a free queue and a used list. Get blocks until an item is free,
 * moves it to the used list and returns it. Release moves it back and wakes waiters. The free
 * queue is also the monitor for waiting and pulsing, and SyncRoot exposes it so callers can lock
 * on the same object.
 */
using System.Collections.Generic;

namespace GisCore.Utils
{
    /// <summary>
    /// Thread safe resource pool.
    /// </summary>
    public class ResourcePool<T>
    {
        private BlockingQueue<T> freeResource = new BlockingQueue<T>();
        /// <summary>
        /// Holds the items handed out by Get; Release only requeues items found here, so releasing
        /// an item not taken from this pool returns false.
        /// </summary>
        private List<T> usedResource = new List<T>();

        public object SyncRoot
        {
            get
            {
                return freeResource;
            }
        }

        public bool IsFree
        {
            get
            {
                return freeResource.Count > 0;
            }
        }

        /// <summary>
        /// モジュール プールにモジュールを加えます。
        /// </summary>
        /// <param name="resource">モジュール</param>
        public void Add(T resource)
        {
            lock (freeResource)
            {
                freeResource.Enqueue(resource);
                // PulseAll wakes every blocked Get and Wait; each one rechecks Count in its loop,
                // so with one new item a single Get takes it and the others wait again.
                System.Threading.Monitor.PulseAll(freeResource);
            }
        }

        /// <summary>
        /// モジュール プール内にモジュールが加えられるまで待機します。
        /// </summary>
        public void Wait()
        {
            lock (freeResource)
            {
                while (freeResource.Count == 0)
                {
                    System.Threading.Monitor.Wait(freeResource);
                }
            }
        }

        /// <summary>
        /// モジュール プール内に特定のモジュールが存在するかを確認します。
        /// </summary>
        /// <param name="resource">モジュール</param>
        /// <returns>真(True):存在する、偽(False):存在しない</returns>
        public bool Contains(T resource)
        {
            bool result = false;
            // Holding both locks gives a single view of the two collections, so an item is checked
            // against the used list and the free queue at the same moment.
            lock (usedResource)
            {
                lock (freeResource)
                {
                    if (usedResource.Contains(resource))
                    {
                        result = true;
                    }
                    else if (freeResource.Contains(resource))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// モジュールを取得します。
        /// もし未使用のモジュールが存在しない場合は、モジュールが解放されるまで待機します。
        /// </summary>
        /// <returns>モジュール</returns>
        public T Get()
        {
            T resource;
            lock (freeResource)
            {
                // 空きリソースが取得するまで待機
                while (freeResource.Count == 0)
                {
                    System.Threading.Monitor.Wait(freeResource);
                }
                // Takes the item while still holding the lock, after the loop has seen Count above
                // zero.
                resource = freeResource.Get();
            }
            lock (usedResource)
            {
                usedResource.Add(resource);
            }

            return resource;
        }

        /// <summary>
        /// モジュールをプールに戻します。
        /// 戻ったモジュールは未使用モジュールのリストに移されます。
        /// </summary>
        /// <param name="resource"></param>
        public bool Release(T resource)
        {
            // Returns true only when the item was in the used list; releasing the same item twice
            // returns false the second time.
            bool succeed = false;
            lock (usedResource)
            {
                //モジュールが存在するなら、リストを変更
                if (usedResource.Remove(resource))
                {
                    freeResource.Enqueue(resource);
                    succeed = true;
                }
            }
            lock (freeResource)
            {
                // Wakes every waiter in Get and Wait, since a Wait caller leaves the item free;
                // the pulse is sent even when nothing was requeued.
                System.Threading.Monitor.PulseAll(freeResource);
            }
            return succeed;
        }

        public T[] GetUsed()
        {
            lock (usedResource)
            {
                return usedResource.ToArray();
            }
        }

        public int GetFreeCount()
        {
            // Reads Count without taking the lock; a concurrent Add, Get or Release can change it
            // right after.
            return freeResource.Count;
        }
    }
}
