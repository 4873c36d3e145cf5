/*
 * Copies style from a reference SkinTemplate onto this object's components. Initialize resolves
 * the reference, builds a list of source-to-target component pairs, and then pulls values across
 * once. The reference comes either from a TemplateCollection, looked up by name, or from following
 * the serialized reference chain to its last link. Components pair by type, or by a
 * FlexibleComponent's WorksForType, and optionally through children with equal names. Update pulls
 * again every frame when immediateUpdates is set, and any pair whose copy fails is dropped from
 * the map.
 */
using System;
using System.Collections.Generic;
using DorlaVio.STUUI;
using DorlaVio.STUUI.Flexible;
using UnityEngine;
using UnityEngine.Serialization;

namespace DorlaVio.STUUI
{
    [ExecuteInEditMode]
    public class SkinTemplate : STUUIBase
    {
        [UnityEngine.SerializeField] private SkinTemplate reference = null;
        /// <summary>
        /// Makes sure the loop error is logged only once per instance, not on every Reference read.
        /// </summary>
        bool sentError = false;

        [FormerlySerializedAs("manager")]
        public TemplateCollection collection = null;

        public bool immediateUpdates;
        public bool applyChildren;

        #region Get/Set & Update Code

        public SkinTemplate Reference
        {
            get { return RecurseReference(0); }
        }

        /// <summary>
        /// With no collection, this follows reference links and returns the last template in the
        /// chain. For example, with A→B→C where C has no reference, C yields null, so B returns C,
        /// and A then gets C back. At a depth above 3 it logs once and yields null, which ends
        /// self-loops.
        /// </summary>
        private SkinTemplate RecurseReference(int breakLoopCounter)
        {
            // A collection takes precedence. The lookup uses the referenced template's name, or
            // this object's own name when no reference is set, so the result comes from whichever
            // collection the TemplateCollection currently resolves to.
            if (collection != null)
            {
                if (reference != null)
                {
                    return collection.GetTemplateByName(reference.name);
                }
                return collection.GetTemplateByName(name);
            }
            else
            {
                if (breakLoopCounter > 3)
                {
                    if (!sentError)
                    {
                        Debug.LogError(string.Format("Check your assignments! Apparently {0}.Reference/Pull From loops back to itself!", name), this);
                        sentError = true;
                    }
                    return null;
                }
                if (reference != null)
                {
                    if (reference.RecurseReference(breakLoopCounter + 1) == null)
                    {
                        // when the chain above yields nothing, the direct reference is used
                        return reference;
                    }
                    return reference.RecurseReference(breakLoopCounter + 1);
                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Holds the pairs built by MapComponentsToReference and consumed by
        /// PullStyleFromReference; it stays empty until Initialize finds a reference.
        /// </summary>
        private List<Comp2Comp> componentMap = new List<Comp2Comp>();
        public List<Comp2Comp> ComponentMap
        {
            get { return componentMap; }
        }

        void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// Runs from Awake, also in edit mode, and does nothing when no reference resolves, leaving
        /// the map as it was.
        /// </summary>
        public void Initialize()
        {
            if (Reference != null)
            {
                MapComponentsToReference();
                PullStyleFromReference();
            }
        }

        private void MapComponentsToReference()
        {
            if (Reference != null)
            {
                // Clearing happens only here, not in the recursive overload, so the pairs from all
                // child levels build up into one list.
                componentMap.Clear();
                MapComponentsToReference(Reference.transform, transform, 0);
            }
        }

        /// <summary>
        /// Each supported target component is compared against every source component, so one
        /// target can get several pairs. childLevel records the recursion depth, with 0 for the
        /// root.
        /// </summary>
        private void MapComponentsToReference(Transform source, Transform target, int childLevel)
        {
            var hasMatch = false;
            foreach (var targetComponent in target.GetComponents<Component>())
            {
                if (!Comp2Comp.IsSupportedType(targetComponent)) continue;
                foreach (Component sourceComponent in source.GetComponents<Component>())
                {
                    hasMatch = false;
                    if (sourceComponent is FlexibleComponent)
                    {
                        FlexibleComponent sourceComponentFlex = (FlexibleComponent)sourceComponent;
                        // A flexible source matches any target whose type is WorksForType or
                        // derives from it; other sources need exactly the same type.
                        if (sourceComponentFlex.WorksForType.IsInstanceOfType(targetComponent))
                        {
                            hasMatch = true;
                        }
                    }
                    else
                    {
                        if (targetComponent.GetType().Equals(sourceComponent.GetType()))
                        {
                            hasMatch = true;
                        }
                    }

                    if (hasMatch)
                    {
                        Comp2Comp c2c = new Comp2Comp();
                        c2c.source = sourceComponent;
                        c2c.target = targetComponent;
                        c2c.childLevel = childLevel;
                        componentMap.Add(c2c);
                    }
                }
            }
            if (applyChildren)
            {
                foreach (Transform targetChild in target)
                {
                    foreach (Transform sourceChild in source)
                    {
                        // Children pair by name only, so duplicate names pair every combination.
                        if (targetChild.name.Equals(sourceChild.name))
                        {
                            MapComponentsToReference(sourceChild, targetChild, childLevel + 1);
                        }
                    }
                }
            }
        }

        private void Update()
        {
            if (immediateUpdates)
            { 
                PullStyleFromReference();
            }
        }

        /// <summary>
        /// Kept as a field and cleared on each call. It holds the pairs to drop after the loop,
        /// because componentMap can't be changed while it is being enumerated.
        /// </summary>
        private List<Comp2Comp> componentMapDelete = new List<Comp2Comp>();

        public void PullStyleFromReference()
        {
            componentMapDelete.Clear();
            foreach (Comp2Comp c2c in componentMap)
            {
                // A false result from the pair marks it for removal.
                if (!c2c.ApplySourceToTarget()) {
                    componentMapDelete.Add(c2c);
                }
            }
            if (componentMapDelete.Count > 0)
            {
                Debug.LogWarning(string.Format("You should not remove components / objects during runtime, {0} component-mappings needed to be cleaned up!", componentMapDelete.Count), this);
                foreach (Comp2Comp c2c in componentMapDelete)
                {
                    componentMap.Remove(c2c);
                }
            }
        }
    }
}
