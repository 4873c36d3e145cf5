/*
 * On Android only, PostInitialize leaves fullscreen mode and adjusts two panels under the UI root.
 * The system bar offset panel loses its top inset, and the system bar background is hidden. Other
 * platforms are left untouched.
 */
using Braravex;
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
public class AndroidSetupSystem : ISystem {
    public void Tick() {

    }

    private bool IsAndroid { get{ return Application.platform == RuntimePlatform.Android; } }

    public void PostInitialize() {
        if( IsAndroid ){
            Screen.fullScreen = false;
            
            // ANDROID_BAR_BG
            var system = Main.GetSystem<UISystem>();
            // find systembar for Android Hide BottomBar
            var uiRoot = system.UiRoot;
            var systemBarOffsetRectTransform = uiRoot.FindComponent<RectTransform>("PnlSystemBarOffset");
            // Only y is zeroed, and x keeps its current value.
            systemBarOffsetRectTransform.offsetMax = new Vector2(systemBarOffsetRectTransform.offsetMax.x, 0);
            var systemBarBackground = uiRoot.FindComponent<RectTransform>("PnlSystemBarBG");
            systemBarBackground.gameObject.SetActive(false);
        }
    }

    public void Reset() {
        
    }
}
