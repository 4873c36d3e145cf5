/*
 * Describes a sound either by a path under the Sounds/ Resources folder or by an AudioClip given
 * directly, along with the base volume and pitch that SoundClip multiplies its own values into.
 */
using UnityEngine;

namespace Braravex.Unity.Engine.Audio
{
    /// <summary>
    /// Represents an AudioClip held in the project resources.
    /// Also contains base value for pitch and volume, to which
    /// changes in a SoundClip are applied.
    /// </summary>
    public class SoundResource
    {
        private const string RESOURCE_BASE_PATH = "Sounds/";

        private readonly string audioClipPath;
        private AudioClip audioClip;
        private readonly float baseVolume;
        private readonly float basePitch;

        public SoundResource(string resourcePath, float baseVolume = 1f, float basePitch = 1f)
        {
            this.audioClipPath = resourcePath;
            this.baseVolume = baseVolume;
            this.basePitch = basePitch;
        }

        public SoundResource(AudioClip audioClip, float baseVolume, float basePitch)
        {
            this.audioClip = audioClip;
            this.baseVolume = baseVolume;
            this.basePitch = basePitch;
        }

        public AudioClip AudioClip
        {
            get
            {
                // Loading is lazy: the first access calls Resources.Load, and if that fails an
                // error is logged, null is returned, and the load is tried again on every later
                // access.
                if(audioClip == null)
                {
                    audioClip = Resources.Load<AudioClip>(FullPath);

                    if(audioClip == null)
                    {
                        Debug.LogError("AudioClip could not be initialized (Path: " + FullPath + ")");
                    }
                }

                return audioClip;
            }
        }
        
        public float BaseVolume
        {
            get { return baseVolume; }
        }

        public float BasePitch
        {
            get { return basePitch; }
        }

        private string FullPath
        {
            // Resources.Load takes a path relative to a Resources folder without file extension,
            // so "Shot" becomes "Sounds/Shot".
            get { return RESOURCE_BASE_PATH + audioClipPath; }
        }

        public override string ToString()
        {
            return string.Format("[SoundResource: FullPath={0}]", FullPath);
        }
    }
}
