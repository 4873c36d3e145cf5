/*
 * Loads the entry scene in the background as soon as the component wakes. It holds back activation
 * until loading is done, a minimum loading time has passed and, after that, a delay. Progress is
 * reported through OnProgressUpdated, then OnLevelLoaded fires. Without manual activation the
 * delay starts by itself; otherwise ActivateScene must be called. OnLevelActivated is raised just
 * before the scene is allowed to activate.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Braravex.Unity.Engine
{
    public class AppInitializerMB : MonoBehaviour
    {
        /// Unity takes the loading progress until this value in their asynchronous loading process.
        private const float UNITY_ASYNC_LOADING_DONE_THRESHOLD = 0.9f;

        [SerializeField()]
        [Tooltip("The Scene which should be loaded and displayed as soon as it is ready.")]
        private string entryScene;

        [SerializeField()]
        [Tooltip("If enabled, requires a manual call to ActivateScene() after the Scene has been loaded to effectively activate it.")]
        private bool requireManualActivation;

        [Tooltip("The time to wait before switching to the loaded Scene after loading is done.")]
        [SerializeField()]
        private float delayAfterLoading;

        [SerializeField()]
        [Tooltip("The minimum time the loading sequence will take, even if the Scene is loaded quicker.")]
        private float minLoadingDuration;

        private AsyncOperation loadLevelOperation;
        
        public event Action<AppInitializerMB, float> OnProgressUpdated;
        public event Action<AppInitializerMB> OnLevelLoaded;
        public event Action<AppInitializerMB> OnLevelActivated;

        private bool IsLoaded
        {
            get
            {
                if(loadLevelOperation == null){
                    Debug.Log("LoadLevelOperation is null");
                    return false;
                }
                return loadLevelOperation.progress >= UNITY_ASYNC_LOADING_DONE_THRESHOLD;
            }
        }
        
        
        public void ActivateScene(bool doSkipDelayAfterLoading)
        {
            // Throws when activation is automatic or when the scene has not finished loading.
            if(!requireManualActivation)
                throw new Exception("Can't ActivateScene manually because requireManualActivation is not enabled.");
            
            if(!IsLoaded)
                throw new Exception("The Scene is not done loading yet!");

            if (doSkipDelayAfterLoading)
            {
                ActivateLevel();
            }
            else
            {
                StartCoroutine(WaitAfterLoadingCo());
            }
        }
        
        
        private void Awake()
        {            
            StartCoroutine(LoadLevelCo(entryScene));
            // Subscribing after starting the coroutine still works: the coroutine first waits for
            // the end of the frame, so the event cannot fire before this handler is attached.
            OnLevelLoaded += HandleOnLevelLoaded;
        }

        private void HandleOnLevelLoaded(AppInitializerMB initMB)
        {            
            if(requireManualActivation)
                return; 
                               
            StartCoroutine(WaitAfterLoadingCo());
        }

        private void ActivateLevel()
        {            
            if(OnLevelActivated != null)
                OnLevelActivated(this);
            
            // Only now may Unity switch to the loaded scene.
            loadLevelOperation.allowSceneActivation = true;
        }

        private IEnumerator LoadLevelCo(string levelIdentifier)
        {
            yield return new WaitForEndOfFrame();

            loadLevelOperation = Application.LoadLevelAsync(levelIdentifier);
            // With activation held back, the operation's progress stops at 0.9, which is why
            // IsLoaded compares against that threshold.
            loadLevelOperation.allowSceneActivation = false;

            float progress = 0f;
            float startTime = Time.time;
            
            while (!IsLoaded || (Time.time - startTime) < minLoadingDuration)
            {                
                // Reported progress is the smaller of real progress and the elapsed share of the
                // minimum time, and it only rises. Example: minimum 2 s with the load already at
                // 0.9; after 1 s it reports 0.5.
                float newProgress = Mathf.Min(loadLevelOperation.progress, (Time.time - startTime) / minLoadingDuration);
                if (newProgress > progress)
                {
                    progress = newProgress;
                    if(OnProgressUpdated != null)
                        OnProgressUpdated(this, progress);
                }
                
                yield return null;
            }

            // Jumps to 1 once both conditions hold, since the loop alone never reports above 0.9.
            progress = 1f;
            if (OnProgressUpdated != null)
                OnProgressUpdated(this, progress);

            if(OnLevelLoaded != null)
                OnLevelLoaded(this);
        }

        private IEnumerator WaitAfterLoadingCo()
        {
            float startTime = Time.time;
            
            // Waits delayAfterLoading seconds of game time, then activates.
            while ((Time.time - startTime) < delayAfterLoading)
            {                
                yield return null;
            }
            
            ActivateLevel();
        }
    }
}
