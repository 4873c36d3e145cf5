// Stand-in for the Parse Unity SDK (namespace Parse): not the vendor's code; only what the game calls.
// The analytics backend is not reached: SaveAsync completes at once and keeps the object in StandInSaved
// (stand-in only), so a test can see what was logged.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        /// <summary>Stand-in only: every object saved so far, oldest first.</summary>
        public static readonly List<ParseObject> StandInSaved = new List<ParseObject>();

        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            this.ClassName = className;
        }

        /// <summary>A subclass is stored under its own type name.</summary>
        protected ParseObject()
        {
            this.ClassName = this.GetType().Name;
        }

        public string ClassName { get; private set; }

        public object this[string key]
        {
            get { return this.fields[key]; }
            set { this.fields[key] = value; }
        }

        public Task SaveAsync()
        {
            lock (StandInSaved)
            {
                StandInSaved.Add(this);
            }
            return Task.FromResult(0);
        }
    }
}
