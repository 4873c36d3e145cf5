/*
 * Caches assets loaded from Unity's Resources folders by path, through one lazily created instance
 * reached via Self. TryGet serves a cached object, or else loads and caches it; Get does the same
 * but throws when nothing is found. The unload methods drop an entry from the cache, found either
 * by object or by path, and release it from memory.
 */
using System;
using UnityEngine;

namespace Braravex.Unity.Engine
{  
    public class ResourceManager
    {
        private static ResourceManager self;
        
        private readonly BiDictionary<string, UnityEngine.Object> objects;
        
        private ResourceManager()
        {
            objects = new BiDictionary<string, UnityEngine.Object>();
        }

        public static ResourceManager Self
        {
            get
            {
                if (self == null)
                {
                    self = new ResourceManager();
                }
                
                return self;
            }
        }
        
        public T Get<T>(string path) where T : UnityEngine.Object
        {
            T asset = null;  
             
            if (!TryGet(path, out asset))
            {
                throw new Exception(
                     String.Format("Couldn't find Asset of Type {0} at Path: {1}",
                         typeof(T),
                         path));
            }
            
            return asset;
        }

        public bool TryGet<T>(string path, out T asset) where T:UnityEngine.Object
        {
            asset = null;
            UnityEngine.Object obj = null;
            
            if (!objects.TryGetValue(path, out obj))
            {
                // Resources.Load returns null for a missing path; misses are not cached, so every
                // later call tries to load again.
                obj = Resources.Load<T>(path);
                
                if (obj == null)
                {
                    return false;
                }
                
                objects.Add(path, obj);
            }
            
            // A path is cached under the type that first loaded it, so asking later for an
            // incompatible T fails at this cast.
            asset = (T) obj;
            
            return true;
        }

        public void UnloadAsset<T>(T asset) where T : UnityEngine.Object
        {
            if (asset == null)
                throw new ArgumentNullException("asset");
            
            if (!objects.ContainsValue(asset))
            {
                return;
            }
            
            UnloadResource(asset);
        }
        
        public void UnloadAsset(string assetPath)
        {
            if (assetPath == null)
                throw new ArgumentNullException("assetPath");
            
            if (!objects.ContainsKey(assetPath))
            {
                return;
            }

            var asset = objects[assetPath];
            
            UnloadResource(asset);
        }

        public void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
        
        private void UnloadResource<T>(T asset) where T : UnityEngine.Object
        {
            objects.Remove(asset);

            // Resources.UnloadAsset can't release GameObjects, so for prefabs the entry is dropped
            // and an unused-asset sweep runs instead; the prefab is freed only once nothing else
            // references it.
            if (asset.GetType() == typeof(GameObject))
            {
                Resources.UnloadUnusedAssets();
            }
            else
            {
              Resources.UnloadAsset(asset);
            }
        }
    }
}
