/*
 * Drives a loading screen from the events of the AppInitializerMB on the ApplicationInitialization
 * object. Progress updates fill a bar and show a rounded percentage, and a loading wheel spins
 * faster once loading is done. The level-loaded event turns the view green, shows DONE! and
 * activates the scene after DELAY_AFTER_LOADING seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Braravex.Extensions;

using Braravex.Unity.Engine;

namespace Braravex.Unity.Engine
{
    public class LoadingBarViewMB : MonoBehaviour
    {
        const float LOADING_WHEEL_SPEED_LOADING = 180f;
        const float LOADING_WHEEL_SPEED_DONE = 720f;
        const float DELAY_AFTER_LOADING = 3f;
        
        Image imgProgressBar;
        Image imgLoadingWheel;
        Text txtProgress;

        Func<float, string> progressTextFormatter;

        bool isLoaded;

        void Awake()
        {
            // Requires that object to exist when this view wakes; otherwise GameObject.Find
            // returns null and the GetComponent call throws.
            var initMB = GameObject.Find("ApplicationInitialization").GetComponent<AppInitializerMB>();
            initMB.OnProgressUpdated += HandleOnProgressUpdated;
            initMB.OnLevelLoaded += HandleOnLevelLoaded;
            initMB.OnLevelActivated += HandleOnLevelActivated;

            imgProgressBar = transform.FindComponent<Image>("ImgProgressFG");
            imgLoadingWheel = transform.FindComponent<Image>("ImgLoadingWheel");
            txtProgress = transform.FindComponent<Text>("TxtProgress");
            
            progressTextFormatter = (float progress) =>
            {
                // Example: a progress of 0.456 gives 45.6, which the "0" format rounds to "46 %".
                return string.Format("{0} %", (progress * 100f).ToString("0"));
            };
        }

        void Update()
        {
            var loadingSpeed = isLoaded ? LOADING_WHEEL_SPEED_DONE : LOADING_WHEEL_SPEED_LOADING;

            // Degrees per second about z: 180 is half a turn each second while loading, and 720 is
            // two turns once loaded.
            imgLoadingWheel.rectTransform.eulerAngles += Vector3.forward * Time.deltaTime * loadingSpeed;
        }

        void HandleOnProgressUpdated(AppInitializerMB initMB, float progress)
        {
            imgProgressBar.fillAmount = progress;
            txtProgress.text = progressTextFormatter(progress);
        }

        void HandleOnLevelLoaded(AppInitializerMB initMB)
        {
            imgProgressBar.color = Color.green;
            imgLoadingWheel.color = Color.green;
            txtProgress.text = "DONE!";
            isLoaded = true;

            // The coroutine runs on this MonoBehaviour, so disabling or destroying its GameObject
            // within the delay skips ActivateScene.
            StartCoroutine(DelaySceneActivationCo(initMB));
        }

        void HandleOnLevelActivated(AppInitializerMB initMB)
        {
        }

        IEnumerator DelaySceneActivationCo(AppInitializerMB initMB)
        {
            yield return new WaitForSeconds(DELAY_AFTER_LOADING);
            
            initMB.ActivateScene(true);
        }
    }
}
