namespace Braravex.IO
{
    /// <summary>
    /// Reads the saved file under Application.persistentDataPath; while none was saved yet, the copy
    /// shipped in Resources/Data (ResourcesLoadHandler); null when neither has it.
    /// </summary>
    public class PersistentFallbackLoadHandler : PersistentLoadHandler
    {
        private readonly LoadHandler fallbackHandler = new ResourcesLoadHandler();

        public PersistentFallbackLoadHandler() {}

        public override byte[] ReadAllBytes(SaveFileInfo fileInfo)
        {
            var handler = FindHandlerWithFile(fileInfo);
            if (handler == null)
            {
                return null;
            }
            return handler == this ? base.ReadAllBytes(fileInfo) : handler.ReadAllBytes(fileInfo);
        }

        public override string ReadAllText(SaveFileInfo fileInfo)
        {
            var handler = FindHandlerWithFile(fileInfo);
            if (handler == null)
            {
                return null;
            }
            return handler == this ? base.ReadAllText(fileInfo) : handler.ReadAllText(fileInfo);
        }

        protected override bool TryGetFallbackHandler(out LoadHandler loadHandler)
        {
            loadHandler = fallbackHandler;
            return true;
        }
    }
}
