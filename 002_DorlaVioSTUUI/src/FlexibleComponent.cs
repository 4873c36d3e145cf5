using System;
using UnityEngine;

namespace DorlaVio.STUUI.Flexible
{
    /// <summary>
    /// A template component that styles any component of WorksForType (derived types included),
    /// where a plain template component only styles components of exactly its own type.
    /// </summary>
    public abstract class FlexibleComponent : MonoBehaviour
    {
        public abstract Type WorksForType { get; }

        /// <summary>
        /// Applies this template's style to target, an instance of WorksForType.
        /// </summary>
        public abstract void ApplyTo(Component target);
    }
}
