/*
 * MonoBehaviour with no members, so adding it gives no behavior.
 */
using UnityEngine;

namespace Braravex
{
    public class SoundSystemMB : MonoBehaviour
    {

    }
}
