/*
 * Unity entry point: in Awake it asks a subclass for its AppController, registers itself with it
 * and initializes it. The base GetAppController throws, so the component only works through a
 * subclass.
 */
using System;
using UnityEngine;

namespace Braravex
{
    public class UnityBootstrapper : ObservableMonoBehaviour
    {
        private AppController appController;

        public UnityBootstrapper()
        {}

        /// <summary>
        /// Null until Awake has run.
        /// </summary>
        public AppController AppController
        {
            get
            {
                return appController;
            }
        }

        protected virtual AppController GetAppController()
        {
            throw new Exception("UnityBootstrapper can't be used directly. Inherit from it and override this method to instantiate the concrete AppController.");
        }

		private void Awake()
        {
			appController = GetAppController();
			appController.RegisterMBCallbacks(this);
			appController.Initialize();
        }
    }
}
