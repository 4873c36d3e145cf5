using System;
using UnityEngine;

namespace Braravex
{
    /// <summary>
    /// The <see cref="Main"/> class is supposed to be the one and only global entry point for all systems and managers.
    /// A <see cref="AppController"/>is used internally to provide an abstraction layer over the <see cref="SystemLocator"/>.
    /// </summary>
    public static class Main
    {
        private static UnityBootstrapper bootstrapper;

        /// <summary>
        /// Resolves the bootstrapper on first use with a scene-wide search, then caches it.
        /// </summary>
        public static AppController Controller { get { return Bootstrapper.AppController; } }

        private static UnityBootstrapper Bootstrapper
        {
            get
            {
                if (bootstrapper == null)
                {
                    var bootstrappers = UnityEngine.Object.FindObjectsOfType<UnityBootstrapper>();
                    // Throws on zero or more than one bootstrapper, so an accidental duplicate is
                    // not silently picked.
                    if (bootstrappers == null || bootstrappers.Length != 1)
                    {
                        throw new Exception("Please make sure that there is exactly 1 Component of Type <UnityBootstrapper> present in the Scene.");
                    }
                    else
                    {
                        bootstrapper = bootstrappers[0];
                    }
                }

                return bootstrapper;
            }
        }

        public static T GetSystem<T>() where T : ISystem
        {
            return Controller.GetSystem<T>();
        }

        public static bool TryGetSystem<T>(out T system) where T : ISystem
        {
            return Controller.TryGetSystem<T>(out system);
        }
    }
}
