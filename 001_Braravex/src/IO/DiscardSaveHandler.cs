////////////////////////////////////////////////////////////
// Discard Save Handler
////////////////////////////////////////////////////////////

namespace Braravex.IO
{
    /// <summary>
    /// Drops every write, so nothing reaches disk. A later load returns whatever the load handler
    /// already finds there.
    /// </summary>
    public class DiscardSaveHandler : SaveHandler
    {
        public DiscardSaveHandler() {}

        #region implemented abstract members of SaveHandler

        public override void WriteAllBytes(SaveFileInfo fileType, byte[] bytes) { }

        public override void WriteAllText(SaveFileInfo fileType, string text) { }

        public override string GetPath(SaveFileInfo fileType) 
        {
            return string.Empty;
        }

        protected override bool TryGetFallbackHandler(out SaveHandler saveHandler) 
        {
            saveHandler = null;
            return false;
        }
        #endregion
    }
}
