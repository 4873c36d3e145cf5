/*
 * Loads read-only text assets from the Resources folder "Data" with Resources.Load, keyed by the
 * file's Filename rather than FullFilename. A missing asset gives null bytes but empty text;
 * IOSystem.LoadText turns the empty text into null. No fallback handler is offered.
 */
using UnityEngine;

////////////////////////////////////////////////////////////
// Persistent Data Classes
////////////////////////////////////////////////////////////

namespace Braravex.IO
{
    public class ResourcesLoadHandler: LoadHandler 
    {
        public ResourcesLoadHandler() {}

        private static string DataPath
        {
            get 
            {
                return "Data";
            }
        }

        #region implemented abstract members of LoadHandler

        public override byte[] ReadAllBytes(SaveFileInfo fileInfo) 
        {
            var textAsset = this.ReadTextAsset(fileInfo);
            return textAsset != null? textAsset.bytes : null;
        }

        public override string ReadAllText(SaveFileInfo fileInfo) 
        {
            var textAsset = this.ReadTextAsset(fileInfo);
            return textAsset != null? textAsset.text : string.Empty;
        }

        protected override bool TryGetFallbackHandler(out LoadHandler loadHandler) 
        {
            loadHandler = null;
            return false;
        }

        /// <summary>
        /// Unlike ReadTextAsset, this loads without a type and joins the path with PathUtil, so any
        /// asset at the path counts as present.
        /// </summary>
        protected override bool DoesFileExist(SaveFileInfo fileInfo) 
        {
            var path = PathUtil.Combine(DataPath, fileInfo.Filename);
            var target = Resources.Load(path);
            return target != null;
        }
        #endregion

        /// <summary>
        /// Resources.Load&lt;TextAsset&gt; gives null when no text asset exists at the path, and
        /// the callers then return their own empty value.
        /// </summary>
        private TextAsset ReadTextAsset(SaveFileInfo fileInfo) 
        {
            var path = DataPath + "/" + fileInfo.Filename;
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                return null;
            }
            return textAsset;
        }

    }
}
