/*
 * Defines a fixed set of named runtime presets, each a bundle of flags for server choice, debug
 * panels, test-user creation and tournament locking, and a system that picks one of them.
 * RuntimeContextSystem.Context chooses by platform on every read: inside the Unity editor it
 * returns DEV_THROWAWAY_USERS, and on any other build RELEASE_TM. No state is held between calls.
 */
using UnityEngine;

namespace Braravex.SUG
{
    /// <summary>
    /// Immutable flag set: the private constructor and private setters mean the five static presets
    /// below are the only instances, and their values are fixed once the class is initialised.
    /// </summary>
    public sealed class RuntimeContext
    {
        private RuntimeContext()
        {
        }

        public string Name { get; private set; }
        public bool UseDevelopmentServer { get; private set; }
        public bool ShowDebugPanels { get; private set; }
        public bool CreateTestUser { get; private set; }
        public bool LockTournaments { get; private set; }

        public static readonly RuntimeContext RELEASE_DR = new RuntimeContext
        {
            Name = "RELEASE_DR",
            UseDevelopmentServer = false,
            ShowDebugPanels = false,
            CreateTestUser = false,
            LockTournaments = true,
        };

        public static readonly RuntimeContext RELEASE_TM = new RuntimeContext
        {
            Name = "RELEASE_TM",
            UseDevelopmentServer = false,
            ShowDebugPanels = false,
            CreateTestUser = false,
            LockTournaments = false,
        };

        public static readonly RuntimeContext DEV_CLIENT = new RuntimeContext
        {
            Name = "DEV_CLIENT",
            UseDevelopmentServer = true,
            ShowDebugPanels = false,
            CreateTestUser = false,
            LockTournaments = false,
        };

        public static readonly RuntimeContext DEV = new RuntimeContext
        {
            Name = "DEV",
            UseDevelopmentServer = true,
            ShowDebugPanels = true,
            CreateTestUser = false,
            LockTournaments = false,
        };

        public static readonly RuntimeContext DEV_THROWAWAY_USERS = new RuntimeContext
        {
            Name = "DEV_THROWAWAY_USERS",
            UseDevelopmentServer = true,
            ShowDebugPanels = true,
            CreateTestUser = true,
            LockTournaments = false,
        };
    }

    public class RuntimeContextSystem : ISystem
    {
        public RuntimeContextSystem()
        {
        }

        /// <summary>
        /// Evaluated from Application.isEditor on each access; for example a device build reads
        /// RELEASE_TM, so UseDevelopmentServer and LockTournaments are both false there.
        /// </summary>
        public RuntimeContext Context { get { return Application.isEditor ? EditorContext : MobileContext; } }
        private RuntimeContext EditorContext { get { return RuntimeContext.DEV_THROWAWAY_USERS; } }
        private RuntimeContext MobileContext { get { return RuntimeContext.RELEASE_TM; } }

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
