using System;
using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
    /// <summary>
    /// The SoundClip class can be used to directly modify the playback behaviour of an audio resource.
    /// The values for pitch and volume are always relative to the base values of the sound resource.
    /// </summary>
    public class SoundClip
    {
        /// <summary>
        /// Used in place of a null or empty identifier so ToString always has a name to print.
        /// </summary>
        private const string DEFAULT_IDENTIFIER = "SoundClip";

        private readonly SoundResource resource;
        private readonly string identifier;

        private float startPosition;
        private Action<SoundClipInstance> onComplete;
        private bool doLoop;
        /// <summary>
        /// Pitch and volume are multipliers on the resource's base values, so 1 leaves the base
        /// unchanged.
        /// </summary>
        private float pitch = 1.0f;
        private float volume = 1.0f;
        private float panValue;

        /// <summary>
        /// The resource is not checked for null here; the first read of AudioClip, Pitch or Volume
        /// depends on it.
        /// </summary>
        public SoundClip(SoundResource resource, string identifier = null)
        {
            this.resource = resource;

            if(!string.IsNullOrEmpty(identifier))
            {
                this.identifier = identifier;
            }
            else
            {
                this.identifier = DEFAULT_IDENTIFIER;
            }
        }

        public AudioClip AudioClip
        {
            get { return resource.AudioClip; }
        }

        /// <summary>
        /// Gets the pitch, relative to the base pitch of this clip.
        /// </summary>
        public float Pitch
        {
            // Example: a base pitch of 1.2 with SetPitch(0.5f) gives 0.6.
            get { return resource.BasePitch * pitch; }
        }

        /// <summary>
        /// Gets the volume, relative to the base volume of this clip.
        /// </summary>
        public float Volume
        {
            // Example: a base volume of 0.8 with SetVolume(0.5f) gives 0.4.
            get { return resource.BaseVolume * volume; }
        }

        public float StartPosition
        {
            get { return startPosition; }
        }

        public Action<SoundClipInstance> OnComplete
        {
            get { return onComplete; }
        }

        public bool DoLoop
        {
            get { return doLoop; }
        }

        public float PanValue
        {
            get { return panValue; }
        }

        /// <summary>
        /// The setters return this so calls can be chained, as in SetPitch(1.1f).SetLoop(true).
        /// </summary>
        public SoundClip SetPitch(float pitch)
        {
            this.pitch = pitch;
            return this;
        }

        public SoundClip SetVolume(float volume)
        {
            this.volume = volume;
            return this;
        }

        /// <summary>
        /// Sets the start position of the audio clip in seconds. Play the clip from in second 0 is the default behaviour.
        /// </summary>
        public SoundClip SetStartPosition(float startPosition)
        {
            // In seconds, counted from the start of the audio clip.
            this.startPosition = startPosition;
            return this;
        }

        /// <summary>
        /// Sets the action to be called when this clip has completed.
        /// </summary>
        public SoundClip SetOnComplete(Action<SoundClipInstance> onComplete)
        {
            this.onComplete = onComplete;
            return this;
        }

        /// <summary>
        /// Sets whether this clip should loop. Not recommended to be used for longer sound clips (e.g. longer than 1 second),
        /// do not use if you plan to stop the clip after a specified duration before or while it is playing.
        /// </summary>
        public SoundClip SetLoop(bool doLoop)
        {
            this.doLoop = doLoop;
            return this;
        }

        /// <summary>
        /// Sets a world position for this clip. If set, the clip (or its parent SoundEmitter) will be rendered at
        /// this specific position, producing a stereo pan effect.
        /// Be sure to turn up desired emitter.source.panStereo value to increase effect strength.
        /// </summary>
        public SoundClip SetWorldPosition(Vector3 worldPosition)
        {
            // Viewport x runs from 0 at the left edge of the main camera's view to 1 at the right
            // edge, and goes past that range for points outside the view.
            Vector3 viewportPos = Camera.main.WorldToViewportPoint(worldPosition);
            float horizontalPos = viewportPos.x;

            //Convert to signed
            panValue = horizontalPos * 2f - 1;

            return this;
        }

        public override string ToString()
        {
            // Prints the clip's own pitch and volume factors, not the values combined with the
            // resource's base values.
            return string.Format("[SoundClip: identifier={0}, resource={1}, pitch={2}, volume={3}]", identifier, resource, pitch, volume);
        }
    }
}
