namespace Braravex.IO
{
    /// <summary>
    /// Where IOSystem reads a file from. A missing file reads as null (or empty text); a handler
    /// with a fallback reads through the first handler of its chain that has the file.
    /// </summary>
    public abstract class LoadHandler
    {
        public abstract byte[] ReadAllBytes(SaveFileInfo fileInfo);

        public abstract string ReadAllText(SaveFileInfo fileInfo);

        protected abstract bool TryGetFallbackHandler(out LoadHandler loadHandler);

        protected abstract bool DoesFileExist(SaveFileInfo fileInfo);

        /// <summary>
        /// This handler if it has the file, else the first of its fallbacks that has it, else null.
        /// </summary>
        protected LoadHandler FindHandlerWithFile(SaveFileInfo fileInfo)
        {
            LoadHandler handler = this;
            while (handler != null)
            {
                if (handler.DoesFileExist(fileInfo))
                {
                    return handler;
                }

                LoadHandler fallback;
                handler = handler.TryGetFallbackHandler(out fallback) ? fallback : null;
            }
            return null;
        }
    }
}
