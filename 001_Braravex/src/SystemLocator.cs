using System;
using System.Collections.Generic;

namespace Braravex
{
	/// <summary>
	/// <see cref="SystemLocator"/> is a layer of abstraction around the dictionary of <see cref="ISystem"/> entries.
	/// It provides a way to check for an entry via a simple syntax and also provies some convenience methods for accessing them.
	/// </summary>
    public class SystemLocator
    {
        private Dictionary<Type, ISystem> systems;

        #region Constructor

        public SystemLocator()
        {
            this.systems = new Dictionary<Type, ISystem>();
        }

        #endregion

        #region Public

        /// <summary>
        /// Goes over every registered system; adding or removing systems during the loop makes the
        /// enumeration throw.
        /// </summary>
        public void Tick()
        {
            foreach (var systemEntry in systems.Values)
            {
                systemEntry.Tick();
            }
        }

        public void PostInitialize()
        {
            foreach (var systemEntry in systems.Values)
            {
                systemEntry.PostInitialize();
            }
        }

        public void Reset()
        {
            foreach(var systemEntry in systems.Values)
            {
                systemEntry.Reset();
            }
        }
        #endregion

        #region <Add Methods>
        public void Add<TSystem>() where TSystem : ISystem, new()
        {
            var system = new TSystem();
            this.Add<TSystem>(system);
        }

        public void Add<TSystem>(TSystem system) where TSystem : ISystem
        {
            // Dictionary.Add throws on a duplicate key, so each type can be registered only once.
            this.systems.Add(typeof(TSystem), system);
        }

        // Used to add a system that has an interface and a concrete implementation
        public void Add<TSystem, TConcreteSystem>() where TSystem : ISystem where TConcreteSystem : TSystem, new()
        {
            TConcreteSystem system = new TConcreteSystem();
            this.Add<TSystem, TConcreteSystem>(system);
        }

        // Used to add a system that has an interface and a concrete implementation
        public void Add<TSystem, TConcreteSystem>(TConcreteSystem system) where TSystem : ISystem where TConcreteSystem : TSystem
        {
            // The key is TSystem, so Get<TConcreteSystem>() will not find this entry.
            this.systems.Add(typeof(TSystem), system);
        }
        #endregion

        #region <Access Methods>
        public T Get<T>() where T : ISystem
        {
            ISystem entry = null;
            var found = this.systems.TryGetValue(typeof(T), out entry);
            if (found)
            {
                return (T)entry;
            }
            else
            {
                // Throws when the type is missing; use TryGet when absence is expected.
                throw new Exception("No System found of Type: " + typeof(T));
            }
        }

        public bool TryGet<T>(out T system) where T : ISystem
        {
            system = default(T);
            ISystem entry = null;
            var found = this.systems.TryGetValue(typeof(T), out entry);
            if (found)
            {
                system = (T)entry;
                return true;
            }

            return false;
        }

        #endregion
    }
}
