using UnityEngine;

namespace Braravex.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The names from below root down to this transform, joined by '/', e.g. "Arm/Hand"; the
        /// full path when root is not an ancestor, and "" for root itself.
        /// </summary>
        public static string GetPath(this Transform transform, Transform root)
        {
            string path = string.Empty;
            for (Transform current = transform; current != null && current != root; current = current.parent)
            {
                path = path.Length == 0 ? current.name : current.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// Copies the local position, rotation and scale onto target.
        /// </summary>
        public static void CopyStateTo(this Transform transform, Transform target)
        {
            target.localPosition = transform.localPosition;
            target.localRotation = transform.localRotation;
            target.localScale = transform.localScale;
        }
    }
}
