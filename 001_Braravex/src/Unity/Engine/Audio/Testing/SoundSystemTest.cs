/*
 * Exercises the sound system synchronously. It fills 8 of 16 sources, checks the active count and
 * the final volume of a ninth instance, and stops every instance of the clip. It then plays and at
 * once stops a second clip before destroying the system.
 */
using UnityEngine;
using Braravex.Testing;

namespace Braravex.Unity.Engine.Audio.Testing
{
    public class SoundSystemTest : Test
    {
        public override TestResult Run()
        {
            var soundSystem = new SoundSystem(channelCount: 16, canGrow: false, generateListener: false);

            var resource = new SoundResource("Test", 0.5f, 2f);
            var clip = new SoundClip(resource)
                            .SetOnComplete(OnComplete)
                            .SetPitch(1.5f)
                            .SetVolume(0.5f);

            // Play
            for (int i = 0; i < 8; i++)
            {
                // Return values are ignored; each successful play holds one source, leaving 8
                // free.
                soundSystem.TryPlay(clip);
            }

            // ActiveSourceCount
            var activeSourceCount = soundSystem.ActiveSourceCount;
            Assert(activeSourceCount, 8, "ActiveSourceCount");

            // Volume
            var instance = soundSystem.TryPlay(clip);
            var volume = soundSystem.GetFinalVolume(instance);
            // GetFinalVolume reads the source volume that TryPlay copied from SoundClip.Volume, so
            // 0.25 is what that property yields for this clip.
            Assert(volume, 0.25f, "Volume");
            // Stops all nine instances of clip through instanceMap.
            soundSystem.TryStop(clip);

            // With stop coroutine
            var shortClip = new SoundClip(resource, "StopCoroutineTestClip")
                                    .SetOnComplete(OnComplete);
            var shortClipInstance = soundSystem.TryPlay(shortClip);

            soundSystem.TryStop(shortClipInstance);

            // Return
            var testResult = GetResult();

            soundSystem.Destroy();

            return testResult;
        }

        void OnComplete(SoundClipInstance soundClipInstance)
        {

        }
    }
}
