/*
 * Joins path segments from left to right with Path.Combine; for example, "a", "b", "c" gives a/b/c
 * with the platform's separator.
 */
using System;
using System.IO;

////////////////////////////////////////////////////////////
// Helper Classes
////////////////////////////////////////////////////////////

namespace Braravex
{
    public static class PathUtil
    {
        public static string Combine(params string[] pathSegments) 
        {
            // Zero segments throw; a single segment is returned as given, without checking it.
            if (pathSegments.Length == 0)
            {
                throw new ArgumentOutOfRangeException("pathSegments");
            }
            if (pathSegments.Length == 1)
            {
                return pathSegments[0];
            }
            var mergedPath = pathSegments[0];
            for (var i = 1; i < pathSegments.Length; i++) 
            {
                var nextSegment = pathSegments[i];
                // Path.Combine drops what was merged so far when a later segment is rooted, so
                // only the last rooted segment and the ones after it remain.
                mergedPath = Path.Combine(mergedPath, nextSegment);
            }
            return mergedPath;
        }
    }

}
