namespace Braravex.IO
{
    /// <summary>
    /// Where IOSystem writes a file to; GetPath is the file the writes go to.
    /// </summary>
    public abstract class SaveHandler
    {
        public abstract void WriteAllBytes(SaveFileInfo fileInfo, byte[] bytes);

        public abstract void WriteAllText(SaveFileInfo fileInfo, string text);

        public abstract string GetPath(SaveFileInfo fileInfo);

        protected abstract bool TryGetFallbackHandler(out SaveHandler saveHandler);
    }
}
