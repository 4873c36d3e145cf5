using UnityEngine;

namespace Braravex.Extensions
{
    using Object = UnityEngine.Object;

    public static class GetOrAddComponentExtensions
    {
        /// <summary>
        /// Gets a component of type T. If component doesn't already exist it is added.
        /// </summary>
        /// <returns>The component of type T. If it didn't exist before a new instance is returned.</returns>
        /// <param name="gameObject">Game object to add or get the component from.</param>
        /// <typeparam name="T">The component type.</typeparam>
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
			// Unity's overloaded != treats a destroyed component as null, so a new one gets added.
			// Writing this with ?? would skip that check and return the destroyed one.
			return component != null ? component : gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Gets a component of type T. If component doesn't already exist it is added.
        /// </summary>
        /// <returns>The component of type T. If it didn't exist before a new instance is returned.</returns>
        /// <param name="transform">Transform whose game object to add or get the component from.</param>
        /// <typeparam name="T">The component type.</typeparam>
        public static T GetOrAddComponent<T>(this Transform transform) where T : Component
        {
            // A null transform fails on .gameObject, because an extension method still runs when
            // called on null.
            return transform.gameObject.GetOrAddComponent<T>();
        }
    }
}
