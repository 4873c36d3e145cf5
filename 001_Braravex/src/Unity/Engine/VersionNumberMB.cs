/*
 * Empty MonoBehaviour with no fields or methods; it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Braravex.Unity.Engine;

namespace Braravex.Unity.Engine
{
    public class VersionNumberMB : MonoBehaviour
    {
    }
}
