/*
 * Keeps the most recent items up to a fixed capacity. Add fills slots in order until the array is
 * full, and after that it shifts the contents left to drop the oldest item. Enumeration yields the
 * filled slots from oldest to newest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Braravex.Collections.Generic
{
    public class SlidingWindow<T> : IEnumerable<T>
    {
        private readonly int capacity;
        private int index;
        private T[] elements;

        public SlidingWindow(int capacity)
        {
            this.elements = new T[capacity];
            this.capacity = capacity;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return this.index;
            }
        }

        /// <summary>
        /// When the array is full, the copy moves every slot down one place and the new item goes
        /// into the last slot. For example, capacity 3 holding [a,b,c] becomes [b,c,d] after
        /// Add(d), and Count stays 3.
        /// </summary>
        public void Add(T item)
        {
            if (this.index < this.elements.Length)
            {
                this.elements[this.index] = item;
                this.index++;
            }
            else
            {
                Array.Copy(this.elements, 1, this.elements, 0, this.elements.Length - 1);
                this.elements[this.elements.Length - 1] = item;
            }
        }

        public void Clear()
        {
            this.elements = new T[capacity];
            this.index = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Only the slots filled so far; the rest still hold default values.
            for (int i = 0; i < this.index; i++)
            {
                yield return this.elements[i];
            }
        }

        public T this[int index]
        {
            // Reads the array directly, so an index at or past Count returns the default value.
            get { return this.elements[index]; }
        }
    }
}
