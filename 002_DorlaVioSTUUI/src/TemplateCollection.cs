/*
 * Holds a list of SkinTemplates and answers name lookups for them. Every lookup is redirected to
 * the collection reached by following currentCollection links. The name-to-template dictionary is
 * built lazily from skinTemplates, and it is rebuilt only when it hasn't been built yet or when a
 * lookup misses. Changing the current collection therefore changes which templates
 * SkinTemplate.Reference resolves to.
 */
using System;
using System.Collections.Generic;
using DorlaVio.STUUI;
using UnityEngine;

namespace DorlaVio.STUUI
{
    public class TemplateCollection : STUUIBase
    {
        [UnityEngine.SerializeField]
        private TemplateCollection currentCollection;
        bool sentError = false;

        [SerializeField] private string displayName = string.Empty;

        public string Name
        {
            // Falls back to the object's own name when displayName is null or empty.
            get { return string.IsNullOrEmpty(displayName) ? name : displayName; }
        }

        public List<SkinTemplate> skinTemplates = new List<SkinTemplate>();

        #region Get/Set Code

        /// <summary>
        /// Setting assigns only the direct link; getting follows the whole chain.
        /// </summary>
        public TemplateCollection CurrentCollection
        {
            get
            {
                return RecurseCollection(0);
            }
            set
            {
                currentCollection = value;
            }
        }

        /// <summary>
        /// Follows links until one is null or points to itself, or until three hops are taken, and
        /// returns the collection reached. For example, with A→B→C→D, D is reached at counter 3, so
        /// the error is logged once and D is returned, even if D links further on.
        /// </summary>
        private TemplateCollection RecurseCollection(int breakLoopCounter)
        {
            if (currentCollection != null && currentCollection != this && breakLoopCounter < 3)
            {
                return currentCollection.RecurseCollection(breakLoopCounter + 1);
            }
            else
            {
                if (breakLoopCounter == 3)
                {
                    if (!sentError)
                    {
                        Debug.LogError(string.Format("Check your assignments! Apparently {0}.CurrentCollection loops back to itself!", name), this);
                        sentError = true;
                    }
                }

                return this;
            }
        }

        #endregion

        private Dictionary<string, SkinTemplate> collectionMap = new Dictionary<string, SkinTemplate>();

        public SkinTemplate GetTemplateByName(string name)
        {
            // Keys are also stored Unicode-normalized, so equal names written in different
            // composed forms still match. A null name throws here.
            name = name.Normalize();
            // Lookups always use the resolved collection's map, never this object's own map unless
            // this object is the end of the chain.
            CurrentCollection.UpdateCollectionMap();

            if (!CurrentCollection.collectionMap.ContainsKey(name))
            {
                // It might be that we added something to the collection after the map was updated - let's try again
                CurrentCollection.collectionMapIsUpToDate = false;
                CurrentCollection.UpdateCollectionMap();
                if (!CurrentCollection.collectionMap.ContainsKey(name))
                {
                    List<string> keys = new List<string>(CurrentCollection.collectionMap.Keys);
                    string options = string.Join("', '", keys.ToArray());

                    string message = string.Format("Could not find '{0}' for collection '{1}' from collection '{2}' - your collections apparently have inconsistent contents, add/remove entries or rename to make consistent (available SkinTemplates: '{3}')", name, CurrentCollection.name, this.name, options);

                    Debug.LogWarning(message, this);
                    // A null result leaves SkinTemplate.Reference null, so Initialize maps
                    // nothing.
                    return null;
                }
            }

            return CurrentCollection.collectionMap[name];
        }

        /// <summary>
        /// Set only by UpdateCollectionMap and cleared only on a failed lookup, so removals and
        /// renames stay in the map until some lookup misses.
        /// </summary>
        bool collectionMapIsUpToDate = false;

        private void UpdateCollectionMap()
        {
            if (!collectionMapIsUpToDate)
            {
                collectionMap.Clear();
                foreach (SkinTemplate skinTemplate in skinTemplates)
                {
                    // An empty slot, e.g. of a deleted asset, holds no template.
                    if (skinTemplate == null) { continue; }
                    // A later entry with the same name overwrites an earlier one.
                    collectionMap[skinTemplate.name.Normalize()] = skinTemplate;
                }
                collectionMapIsUpToDate = true;
            }
        }
    }
}
