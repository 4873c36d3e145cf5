////////////////////////////////////////////////////////////
// Discard Save Handler
////////////////////////////////////////////////////////////

namespace Braravex.IO
{
    /// <summary>
    /// Save handler that throws writes away: both write methods do nothing, and it offers no
    /// fallback handler.
    /// </summary>
    public class DiscardSaveHandler : SaveHandler
    {
        public DiscardSaveHandler() {}

        #region implemented abstract members of SaveHandler

        public override void WriteAllBytes(SaveFileInfo fileInfo, byte[] bytes) { }

        public override void WriteAllText(SaveFileInfo fileInfo, string text) { }

        /// <summary>
        /// File.Exists is false for an empty path, so IOSystem.TryDelete returns false with this
        /// handler and Delete throws.
        /// </summary>
        public override string GetPath(SaveFileInfo fileInfo) 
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
