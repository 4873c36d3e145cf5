// Stand-in for the VoxelBusters Native Plugins asset (namespace VoxelBusters.NativePlugins): not the vendor's code;
// only what the game calls. The native share sheet is a device feature: a shown view is recorded (LastShownView,
// stand-in only) and completes on the frame loop as closed by the user.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED }

    public interface IShareView
    {
    }

    /// <summary>A share view that carries text and, on request, a screenshot of the screen.</summary>
    public abstract class ShareImageUtility : IShareView
    {
        public string Text { get; set; }

        /// <summary>Stand-in only: whether AttachScreenShot was called.</summary>
        public bool IsScreenShotAttached { get; private set; }

        public void AttachScreenShot()
        {
            this.IsScreenShotAttached = true;
        }
    }

    public class ShareSheet : ShareImageUtility { }

    public class FBShareComposer : ShareImageUtility { }

    public class TwitterShareComposer : ShareImageUtility { }

    public class WhatsAppShareComposer : ShareImageUtility { }

    public class Sharing
    {
        public delegate void SharingCompletion(eShareResult result);

        /// <summary>Stand-in only: the view handed to the last ShowView.</summary>
        public IShareView LastShownView { get; private set; }

        public void ShowView(IShareView view, SharingCompletion onCompletion)
        {
            this.LastShownView = view;
            EngineStandIn.Post(() => { if (onCompletion != null) onCompletion(eShareResult.CLOSED); });
        }
    }

    public class UI
    {
        /// <summary>Anchors popovers on tablets; there is no popover here.</summary>
        public void SetPopoverPointAtLastTouchPosition() { }
    }

    public static class NPBinding
    {
        private static readonly Sharing sharing = new Sharing();
        private static readonly UI ui = new UI();

        public static Sharing Sharing { get { return sharing; } }

        public static UI UI { get { return ui; } }
    }
}
