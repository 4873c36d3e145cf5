/*
 * Declares an empty MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace Braravex.Extensions.Testing
{
    public class TestComponentMB : MonoBehaviour
    {
    }
}
