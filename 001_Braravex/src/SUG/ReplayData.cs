/*
 * Steps through a fixed, non-empty sequence of geo points with a cursor that starts at the first
 * point. Current reads the point at the cursor, Next peeks one ahead without moving, MoveNext
 * advances by one until the last point, and Reset returns to the start.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;
using Braravex.Extensions;

namespace Braravex.SUG
{
    public class ReplayData
    {
        protected List<GeoPoint> data = null;
        
        private int index = 0;

        /// <summary>
        /// Rejects null and empty input so First, Last and Current have an element to read, and
        /// copies the list so the caller's later changes don't affect the replay.
        /// </summary>
        public ReplayData(IList<GeoPoint> data)
        {
			if (data == null)
			{
				throw new ArgumentNullException ("data");
			}
			if (data.Count == 0)
			{
				throw new Exception("data contains no elements.");
			}
			
			this.data = new List<GeoPoint>(data);
        }

        /// <summary>
        /// Returns a new array on each read.
        /// </summary>
        public GeoPoint[] Data
        {
            get { return this.data.ToArray(); }
        }

        public GeoPoint Current
        {
            get { return this.data[this.index]; }
        }

        public GeoPoint First
        {
            get { return this.data[0]; }
        }

        public GeoPoint Last
        {
            get { return this.data[this.data.Count - 1]; }
        }

        public GeoPoint Next
        {
            get
            {
                if (!HasNext)
                {
                    throw new IndexOutOfRangeException("ReplayData has no next element. Please check with HasNext before calling Next.");
                }
                return this.data[this.index + 1];
            }
        }

        public bool HasNext
        {
            get { return this.index < this.data.Count - 1; }
        }

        public override string ToString()
        {
            return string.Format("[ReplayData: data={0}]", data.ToString(","));
        }
		
		public void Reset()
		{
			this.index = 0;
		}
        
        /// <summary>
        /// With three points, two successful calls move the cursor from 0 to 2; a third call
        /// returns false, leaves the cursor at 2 and sets dataPoint to null.
        /// </summary>
        public bool MoveNext(out GeoPoint dataPoint)
        {
            dataPoint = null;

            if (!HasNext)
            {
                return false;
            }
            
            this.index++;
            dataPoint = this.data[this.index];
            return true;
        }
        
        public bool MoveNext()
        {
            if (!HasNext)
            {
                return false;
            }

            this.index++;
            return true;
        }
    }
}
