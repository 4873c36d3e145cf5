using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
    /// <summary>
    /// Wrapper class of a Sound Clip, encapsulating one of many instances that are playing
    /// or have been played during runtime. Can be in two states, Engaged (playing) or Disengaged (not playing).
    /// </summary>
    public class SoundClipInstance
    {
        private readonly SoundClip soundClip;

        private Coroutine stopCoroutine;

        public SoundClipInstance(SoundClip soundClip)
        {
            this.soundClip = soundClip;
        }

        public SoundClip SoundClip
        {
            get { return soundClip; }
        }

        /// <summary>
        /// Holds the coroutine set through SetCoroutine. It is null until one is set.
        /// </summary>
        public Coroutine StopCoroutine
        {
            get { return stopCoroutine; }
        }

        public void SetCoroutine(Coroutine stopCoroutine)
        {
            this.stopCoroutine = stopCoroutine;
        }

        /// <summary>
        /// Runs the clip's completion callback, if there is one, and passes this instance to it.
        /// </summary>
        public void OnComplete()
        {
            if(soundClip.OnComplete != null)
            {
                soundClip.OnComplete(this);
            }

        }

        public override string ToString()
        {
            return string.Format("[SoundClipInstance: soundClip={0}]", soundClip);
        }
    }
}
