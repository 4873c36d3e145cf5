/*
 * Base entrypoint that owns one SystemLocator and drives it from Unity callbacks. Initialize
 * builds systems through the InitializeSystems override, raises OnGameInitialized, then calls
 * PostInitialize on every registered system. RegisterMBCallbacks hooks an ObservableMonoBehaviour
 * so that each Update advances custom time, ticks all systems and raises OnGameTick, while quit
 * and pause are forwarded as events. Systems are reached through GetSystem and TryGetSystem.
 */
using System;

namespace Braravex
{
    /// <summary>
    /// The <see cref="AppController"/> is the Main class that you should derive from to create the entrypoint of a new project.
    ///
    /// The idea is that a <see cref="SystemLocator"/> is used to keep track of different systems that need to work together.
    /// </summary>
    public class AppController
    {
        private readonly SystemLocator systemLocator;

        #region Constructor

        public AppController()
        {
            this.systemLocator = new SystemLocator();
        }

        #endregion

        #region Events

        public event Action<AppController> OnGameInitialized;
        public event Action<AppController> OnGameTick;

        public event Action<AppController> OnApplicationQuit;

        public event Action<AppController, bool> OnApplicationPause;

        #endregion

        #region Properties
        protected SystemLocator Locator { get { return systemLocator; } }
        #endregion

        #region MonoBehaviour Callbacks

        public void Initialize()
        {
            InitializeSystems();
            if (OnGameInitialized != null)
            {
                OnGameInitialized(this);
            }

            // PostInitialize runs after the OnGameInitialized listeners, and only once every
            // system added in InitializeSystems already exists.
            systemLocator.PostInitialize();
        }

        #endregion

        #region Protected

        protected virtual void InitializeSystems()
        {

        }

        #endregion

        #region Public
        public void EndApplication()
        {
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// Must be called before the behaviour's first Update for ticks to reach the systems;
        /// handlers are added each call, so registering twice ticks twice per frame.
        /// </summary>
        public void RegisterMBCallbacks(ObservableMonoBehaviour monoBehaviour)
        {
            monoBehaviour.OnMBUpdate       += this.HandleUpdate;
            monoBehaviour.OnMBApplicationQuit  += this.HandleOnApplicationQuit;
            monoBehaviour.OnMBApplicationPause += this.HandleOnApplicationPause;
        }

        #endregion

        #region Public / SystemLocator
        public T GetSystem<T>() where T : ISystem
        {
            // Throws if no system is registered under T.
            return Locator.Get<T>();
        }

        public bool TryGetSystem<T>(out T system) where T : ISystem
        {
            return Locator.TryGet<T>(out system);
        }
        #endregion

        #region EventHandlers

        private void HandleUpdate()
        {
            // Custom time is advanced before the systems tick, so their Tick calls run after this
            // frame's time update.
            LorriDex.Engine.CustomTime.Update();

            systemLocator.Tick();

            if (OnGameTick != null)
            {
                OnGameTick(this);
            }
        }

        private void HandleOnApplicationQuit()
        {
            if (OnApplicationQuit != null)
            {
                OnApplicationQuit(this);
            }
        }

        private void HandleOnApplicationPause(bool paused)
        {
            if (OnApplicationPause != null)
            {
                OnApplicationPause(this, paused);
            }
        }

        #endregion

    }
}
