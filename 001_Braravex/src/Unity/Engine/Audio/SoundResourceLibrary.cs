/*
 * Holds shared SoundResource instances; TEST uses the resource path "Test".
 */
namespace Braravex.Unity.Engine.Audio
{
    public static class SoundResourceLibrary
    {
        public static SoundResource TEST = new SoundResource(resourcePath: "Test");
    }
}
