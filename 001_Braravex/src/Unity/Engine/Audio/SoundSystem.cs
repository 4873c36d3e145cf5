/*
 * Plays sound clips through a fixed pool of AudioSource children under one root GameObject.
 * TryPlay takes a free source, copies the clip's settings onto it and plays it. For non-looping
 * clips, a coroutine on the root's SoundSystemMB releases the source after the clip's remaining
 * play time, while TryStop and StopAll release early and cancel that coroutine. Three collections
 * move together: a source sits either in freeSources or in playingSources, and each playing
 * instance is also listed under its clip in instanceMap. Every release calls the instance's
 * OnComplete, except when the clip failed to load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
    public class SoundSystem : ISystem
    {
        const string PARENT_NAME = "AudioSystem";
        const string CHILD_NAME = "AudioSource";

        readonly GameObject root;
        readonly SoundSystemMB soundSystemMB;
        readonly List<AudioSource> sources;
        /// <summary>
        /// Sources not held by any instance; TakeSource hands out the first one.
        /// </summary>
        readonly List<AudioSource> freeSources;
        readonly Dictionary<SoundClipInstance, AudioSource> playingSources;
        /// <summary>
        /// Keys stay after their lists empty, so an empty list means the clip has played before but
        /// nothing of it is playing now.
        /// </summary>
        readonly Dictionary<SoundClip, List<SoundClipInstance>> instanceMap;

        public SoundSystem(int channelCount, bool canGrow, bool generateListener)
        {
            sources = new List<AudioSource>();
            freeSources = new List<AudioSource>();
            playingSources = new Dictionary<SoundClipInstance, AudioSource>();
            instanceMap = new Dictionary<SoundClip, List<SoundClipInstance>>();

            root = new GameObject(PARENT_NAME);
            soundSystemMB = root.AddComponent<SoundSystemMB>();

            if (generateListener)
            {
                root.AddComponent<AudioListener>();
            }

            // The pool size is fixed here; with a channelCount of 0, every TryPlay returns null.
            for (int i = 0; i < channelCount; i++)
            {
                AddAudioSource();
            }
        }

        public int ActiveSourceCount
        {
            get { return playingSources.Count; }
        }

        public bool HasFreeSources
        {
            get { return freeSources.Count > 0; }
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

        /// <summary>
        /// The most recent instance TryPlay started, which ForcePlay stops to make room; it is not
        /// cleared when that instance finishes.
        /// </summary>
        SoundClipInstance lastStartedInstance;

        /// <summary>
        /// Returns null when every source is busy or the clip can't be loaded. Callers must handle
        /// a null instance.
        /// </summary>
        public SoundClipInstance TryPlay(SoundClip soundClip)
        {
            if (!HasFreeSources)
            {
                Debug.Log("Can't play SoundClip " + soundClip.ToString() + ": no free sources available.");
                return null;
            }

            var soundClipInstance = new SoundClipInstance(soundClip);
            // TakeSource registers the instance before the clip is checked, so a missing clip has
            // to be undone with ReleaseSource; OnComplete is not called in that case.
            var source = TakeSource(soundClipInstance);
            var audioClip = soundClip.AudioClip;

            if (audioClip == null)
            {
                ReleaseSource(soundClipInstance);
                return null;
            }

            source.clip = audioClip;
            source.volume = soundClip.Volume;
            source.pitch = soundClip.Pitch;
            source.loop = soundClip.DoLoop;
            source.panStereo = soundClip.PanValue;
            // Clamped to the clip length: a StartPosition of 5 on a 3 s clip starts at 3.
            source.time = Mathf.Min(soundClip.StartPosition, audioClip.length);
            
            // Non-looping clips free their source once the rest of the clip from the start
            // position has played at the clip's pitch. Looping clips keep it until TryStop or
            // StopAll.
            if (!soundClip.DoLoop)
            {
                // Example: a length of 2, a start of 0.5 and a pitch of 1.5 give (2 - 0.5) / 1.5 =
                // 1 second.
                float playTime = (audioClip.length - Mathf.Min(soundClip.StartPosition, audioClip.length)) / soundClip.Pitch;
                var stopCoroutine = soundSystemMB.StartCoroutine(StopClipCo(soundClipInstance, playTime));
                soundClipInstance.SetCoroutine(stopCoroutine);
            }

            source.Play();

            lastStartedInstance = soundClipInstance;

            return soundClipInstance;
        }

        public SoundClipInstance ForcePlay(SoundClip soundClip)
        {
            // If lastStartedInstance has already finished, TryStop does nothing, and TryPlay still
            // returns null while every source is busy.
            if (!HasFreeSources && lastStartedInstance != null)
            {
                TryStop(lastStartedInstance);
            }

            return TryPlay(soundClip);
        }

        public void TryStop(SoundClip soundClip)
        {
            if (!instanceMap.ContainsKey(soundClip))
            {
                return;
            }

            // Copied because each TryStop removes its instance from this list through
            // ReleaseSource.
            var instances = instanceMap[soundClip].ToArray();

            for (int i = 0; i < instances.Length; i++)
            {
                var soundClipInstance = instances[i];

                TryStop(soundClipInstance);
            }
        }

        public void TryStop(SoundClipInstance soundClipInstance)
        {
            if (!playingSources.ContainsKey(soundClipInstance))
            {
                return;
            }

            // Without this, the coroutine would later call StopClip for an instance no longer in
            // playingSources, and the lookup in ReleaseSource would throw.
            if (soundClipInstance.StopCoroutine != null)
            {
                soundSystemMB.StopCoroutine(soundClipInstance.StopCoroutine);
            }

            var source = playingSources[soundClipInstance];

            source.Stop();

            // An early stop still raises the instance's OnComplete.
            StopClip(soundClipInstance);
        }

        public void StopAll()
        {
            // The keys are copied because TryStop removes entries from playingSources.
            foreach (var soundClipInstance in new List<SoundClipInstance>(playingSources.Keys))
            {
                TryStop(soundClipInstance);
            }
        }

        public List<SoundClipInstance> GetPlayingInstancesOf(SoundClip soundClip)
        {
            if (!instanceMap.ContainsKey(soundClip))
            {
                return new List<SoundClipInstance>();
            }

            // A copy, so callers can't change the internal list.
            return new List<SoundClipInstance>(instanceMap[soundClip]);
        }

        /// <summary>
        /// Reads the value TryPlay set on the source; returns 0 for an instance that no longer
        /// holds one.
        /// </summary>
        public float GetFinalVolume(SoundClipInstance soundClipInstance)
        {
            if (!playingSources.ContainsKey(soundClipInstance))
            {
                return 0f;
            }

            return playingSources[soundClipInstance].volume;
        }

        public float GetFinalPitch(SoundClipInstance soundClipInstance)
        {
            if (!playingSources.ContainsKey(soundClipInstance))
            {
                return 0f;
            }

            return playingSources[soundClipInstance].pitch;
        }

        /// <summary>
        /// Destroying the root removes the child sources and SoundSystemMB, which ends any pending
        /// stop coroutines; the collections keep their entries.
        /// </summary>
        public void Destroy()
        {
            GameObject.Destroy(root);
        }

        AudioSource TakeSource(SoundClipInstance soundClipInstance)
        {
            if (!HasFreeSources)
            {
                return null;
            }

            var source = freeSources[0];

            freeSources.Remove(source);
            playingSources.Add(soundClipInstance, source);

            if (instanceMap.ContainsKey(soundClipInstance.SoundClip))
            {
                instanceMap[soundClipInstance.SoundClip].Add(soundClipInstance);
            }
            else
            {
                instanceMap.Add(soundClipInstance.SoundClip, new List<SoundClipInstance> { soundClipInstance });
            }

            return source;
        }

        /// <summary>
        /// Precondition: the instance is in playingSources, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        void ReleaseSource(SoundClipInstance soundClipInstance)
        {
            var source = playingSources[soundClipInstance];

            freeSources.Add(source);
            playingSources.Remove(soundClipInstance);
            instanceMap[soundClipInstance.SoundClip].Remove(soundClipInstance);
            source.clip = null;
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so the release follows Time.timeScale.
        /// </summary>
        IEnumerator StopClipCo(SoundClipInstance soundClipInstance, float delay)
        {
            yield return new WaitForSeconds(delay);
            StopClip(soundClipInstance);
        }

        void StopClip(SoundClipInstance soundClipInstance)
        {
            ReleaseSource(soundClipInstance);
            soundClipInstance.OnComplete();
        }

        void AddAudioSource()
        {
            // Children are named by index, for example AudioSource0 and AudioSource1.
            var childGo = new GameObject(CHILD_NAME + sources.Count.ToString());

            childGo.transform.SetParent(root.transform);

            var source = childGo.AddComponent<AudioSource>();

            sources.Add(source);
            freeSources.Add(source);
        }
    }
}
