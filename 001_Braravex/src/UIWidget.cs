/*
 * Wraps a UI RectTransform so it can be shown, hidden, reparented and destroyed through one
 * object. The constructors chain from a resource path to a loaded prefab, then to a fresh instance
 * of it, then to the RectTransform kept as root. A path that ResourceManager can't find makes the
 * first constructor throw.
 */
namespace Braravex
{
    using UnityEngine;
    using Unity.Engine;

    public class UIWidget
    {
        private readonly RectTransform root;

        public UIWidget(string rootPrefabPath) : this(ResourceManager.Self.Get<GameObject>(rootPrefabPath)) { } 
        
        /// <summary>
        /// Instantiate without a parent places the object at the scene root; call SetParent to put
        /// it under a canvas.
        /// </summary>
        public UIWidget(GameObject rootPrefab) : this(Object.Instantiate(rootPrefab).GetComponent<RectTransform>()) {}
        
        public UIWidget(RectTransform rootInstance)
        {
            this.root = rootInstance;
        }

        public virtual bool IsActive
        {
            get
            {
                return this.Root.gameObject.activeSelf;
            }
        }

        protected RectTransform Root
        {
            get
            {
                return this.root;
            }
        }
        
        public void SetParent(RectTransform parent, bool worldPositionStays = true)
        {
            this.root.SetParent(parent, worldPositionStays);
        }
        
        public virtual void Show()
        {
            this.root.gameObject.SetActive(true);
        }
        
        public virtual void Hide()
        {
            this.root.gameObject.SetActive(false);
        }

        public virtual void Reset()
        {

        }

        public virtual void Destroy()
        {
            Object.Destroy(this.Root.gameObject);
        }
    }
}
