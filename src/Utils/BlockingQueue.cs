using System.Collections.Generic;

namespace GisCore.Utils
{
    /// <summary>
    /// A simple blocking queue with unbounded capacity. While new elements
    /// can always be added to the queue, trying to retrieve an element
    /// from an empty queue causes the thread to block until an element
    /// gets added to the queue.
    /// </summary>
    public class BlockingQueue<T>
    {
        /// <summary>
        /// The lock is always taken on this object, so q must not be reassigned.
        /// </summary>
        private volatile Queue<T> q = new Queue<T>();

        /// <summary>
        /// Adds the specified element at the end of this queue.
        /// </summary>
        /// <param name="element">element to enqueue</param>
        public void Enqueue(T element)
        {
            lock (q)
            {
                q.Enqueue(element);
                // Pulse wakes one waiting Get(); each Enqueue adds exactly one item, so one waiter
                // is enough.
                System.Threading.Monitor.Pulse(q);
            }
        }

        /// <summary>
        /// Gets and removes the element at the front of this queue.
        /// Blocks if the queue is empty.
        /// </summary>
        /// <returns>element retrieved from the queue</returns>
        public T Get()
        {
            lock (q)
            {
                // The count is checked again in a loop because another consumer may take the item
                // between Pulse and wake-up.
                while (q.Count == 0)
                {
                    System.Threading.Monitor.Wait(q);
                }

                return q.Dequeue();
            }
        }

        /// <summary>
        /// Removes all elements from the queue.
        /// </summary>
        public void Clear()
        {
            lock (q)
            {
                q.Clear();
            }
        }

        /// <summary>
        /// Gets the number of elements in the queue.
        /// </summary>
        public int Count
        {
            // Read without the lock, so the value may already be stale when the caller uses it.
            get { return q.Count; }
        }

        /// <summary>
        /// Checks whether an element is in this queue.
        /// </summary>
        /// <param name="element">element we are looking for</param>
        /// <returns>true if the element is contained in this queue, false otherwise</returns>
        public bool Contains(T element)
        {
            lock (q)
            {
                return q.Contains(element);
            }
        }

        /// <summary>
        /// Checks whether the specified comparator is this queue.
        /// </summary>
        /// <param name="comparator">comparator we are looking for</param>
        /// <returns>true if the comparator is contained in this queue, false otherwise</returns>
        public bool Contains(System.IComparable<T> comparator)
        {
            // copy the queue before checking for containment - will make the continament check
            // slower, but this is the only way to ensure thread safety without blocking the queue
            // too long
            T[] current = ToArray();
            foreach (T element in current)
            {
                // The comparator is called with each queued element; a result of 0 counts as a
                // match.
                if (comparator.CompareTo(element) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates one dimensional array from the items in queue.
        /// </summary>
        /// <returns></returns>
        public T[] ToArray()
        {
            lock (q)
            {
                return  q.ToArray();
            }
        }
    }
}
