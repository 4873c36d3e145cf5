/*
 * Re-exposes Unity's lifecycle messages on a MonoBehaviour as C# events, so other objects such as
 * an AppController can subscribe without deriving from MonoBehaviour. Unity finds these private
 * methods by name and calls them; each one raises its event only when it has subscribers, passing
 * the focus and pause flags through unchanged.
 */
using System;
using UnityEngine;

namespace Braravex
{
    /// <summary>
    /// <see cref="ObservableMonoBehaviour"/> wraps the MonoBehaviour Type
    /// to provide a way to attach Delegates to its painfull overwrite methods
    /// </summary>
    public class ObservableMonoBehaviour : MonoBehaviour
    {
        #region Events

        public event Action OnMBAwake;
        public event Action OnMBStart;
        public event Action OnMBFixedUpdate;
        public event Action OnMBUpdate;
        public event Action OnMBLateUpdate;
        public event Action<bool> OnMBApplicationFocus;
        public event Action<bool> OnMBApplicationPause;
        public event Action OnMBApplicationQuit;

        #endregion

        #region MonoBehaviour Callbacks

        /// <summary>
        /// Handlers added after this component's Awake has run never receive OnMBAwake, and the
        /// same holds for Start.
        /// </summary>
        private void Awake()
        {
            if (this.OnMBAwake != null)
            {
                this.OnMBAwake();
            }
        }

        private void Start()
        {
            if (this.OnMBStart != null)
            {
                this.OnMBStart();
            }
        }

        private void FixedUpdate()
        {
            if (this.OnMBFixedUpdate != null)
            {
                this.OnMBFixedUpdate();
            }
        }

        /// <summary>
        /// Runs once per frame while the component is enabled; AppController's update handler hangs
        /// off this event.
        /// </summary>
        private void Update()
        {
            if (this.OnMBUpdate != null)
            {
                this.OnMBUpdate();
            }
        }

        private void LateUpdate()
        {
            if (this.OnMBLateUpdate != null)
            {
                this.OnMBLateUpdate();
            }
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            if (this.OnMBApplicationFocus != null)
            {
                this.OnMBApplicationFocus(focusStatus);
            }
        }

        /// <summary>
        /// Unity passes true when the application pauses and false when it resumes.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (this.OnMBApplicationPause != null)
            {
                this.OnMBApplicationPause(pauseStatus);
            }
        }

        private void OnApplicationQuit()
        {
            if (this.OnMBApplicationQuit != null)
            {
                this.OnMBApplicationQuit();
            }
        }

        #endregion
    }
}
