/*
 * Marks the scene object whose transform parents every polygon marker.
 */
using Braravex.Core;

namespace Braravex.Engine.Map
{
    public class PolygonMarkerRootTag : TagComponent
    {
    }
}
