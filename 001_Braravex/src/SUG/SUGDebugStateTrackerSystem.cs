/*
 * Holds a total and a finished hole count as plain values that callers read and set through its
 * properties. The total comes from the constructor and the finished count starts at zero. Its
 * ISystem methods do nothing, so neither count changes unless set from outside.
 */
using Braravex.SUG.TM;

using UnityEngine;

namespace Braravex.SUG
{
    public class SUGDebugStateTrackerSystem : ISystem
    {
        private int totalHoleCount;
        private int finishedHoleCount;

        public SUGDebugStateTrackerSystem(int totalHoleCount)
        {
            this.totalHoleCount = totalHoleCount;
        }

        public int TotalHoleCount
        {
            get
            {
                return totalHoleCount;
            }

            set
            {
                totalHoleCount = value;
            }
        }

        public int FinishedHoleCount
        {
            get
            {
                return finishedHoleCount;
            }

            set
            {
                finishedHoleCount = value;
            }
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
        }

        public void Reset()
        {
        }
    }
}
