/*
 * Copies the state of every transform under one root onto the matching transforms under another
 * root, matching them by their path relative to each root. Each synchronizer builds a
 * path-to-transform map once. The hash of the joined path list serves as its identity, so CopyTo
 * goes ahead only when both trees give the same hash. Otherwise it logs an error and, with the
 * detailed log on, the paths found on only one side.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class TransformSynchronizer
    {
        private static bool DETAILED_LOG = true;

        private Transform root;
        private Dictionary<string, Transform> mapping;

        private int hash;

        public TransformSynchronizer(Transform root, List<string> ignoredTransforms = null)
        {
            this.root = root;


            mapping = new Dictionary<string, Transform>();

            var sb = new StringBuilder();

            // The true argument includes inactive children, so disabled parts of the tree are
            // matched as well.
            Transform[] children = root.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in children)
            {
                if (child == root)
                {
                    // Ignore itself
                    continue;
                }

                // Only the named transform is skipped; its children still enter the map under
                // their own paths.
                if (ignoredTransforms != null && ignoredTransforms.Contains(child.name))
                {
                    // Ignore as requested by user
                    continue;
                }

                string key = child.GetPath(root);
                // Two children with the same path make Dictionary.Add throw.
                mapping.Add(key, child);
                sb.AppendLine(key);
            }

            string completeMap = sb.ToString();
            // The hash depends on the paths and on their traversal order, so both trees need the
            // same names in the same order.
            hash = completeMap.GetHashCode();
        }

        public string Name { get { return root.name; } }


        public void CopyTo(TransformSynchronizer target)
        {
            if (!this.Equals(target))
            {
                Debug.LogError("Cannot copy state from " + Name + " to " + target.Name + ": EqualityCheck failed! Please make sure that both transform trees are equally named.");

                if (DETAILED_LOG)
                {                    
                    Debug.LogError(GetDetailedDiff(target));
                }

                return;
            }

            Dictionary<string, Transform> targetTransforms = target.mapping;
            // Walks the target's keys and fetches the source transform with the same key.
            foreach (KeyValuePair<string, Transform> kvp in targetTransforms)
            {
                Transform targetTransform = kvp.Value;
                Transform sourceTransform = this.mapping[kvp.Key];

                sourceTransform.CopyStateTo(targetTransform);
            }
        }

        private string GetDetailedDiff(TransformSynchronizer other)
        {
            List<string> onlyInSource = new List<string>();
            List<string> onlyInTarget = new List<string>();

            foreach (string key in this.mapping.Keys)
            {
                if (!other.mapping.ContainsKey(key))
                    onlyInSource.Add(key);
            }

            foreach (string key in other.mapping.Keys)
            {
                if (!this.mapping.ContainsKey(key))
                    onlyInTarget.Add(key);
            }

            StringBuilder result = new StringBuilder();

            result.Append("Only in Source:"); result.AppendLine();
            foreach (string key in onlyInSource)
            {
                result.Append("\t" + key);
                result.AppendLine();
            }

            result.Append("Only in Target:"); result.AppendLine();
            foreach (string key in onlyInTarget)
            {
                result.Append("\t" + key);
                result.AppendLine();
            }

            return result.ToString();
        }

        // override object.Equals
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact type, so a subclass instance compares equal only when it is this
            // same instance.
            if (obj.GetType() != typeof(TransformSynchronizer))
            {
                return false;
            }

            TransformSynchronizer comparison = obj as TransformSynchronizer;
            // Equality rests only on the path hash, not on any transform values.
            return hash == comparison.hash;
        }

        public override int GetHashCode()
        {
            return hash;
        }
    }
}
