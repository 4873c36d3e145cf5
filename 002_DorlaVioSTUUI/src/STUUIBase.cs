using UnityEngine;

namespace DorlaVio.STUUI
{
    /// <summary>
    /// Base of the skin library's behaviours (templates and collections).
    /// </summary>
    public abstract class STUUIBase : MonoBehaviour
    {
    }
}
