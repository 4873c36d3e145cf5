using UnityEngine;

namespace Braravex.Utility
{
    public static class GameObjectUtility
    {
        /// <summary>
        /// The active object of type T in the scene; throws, naming T, when there is none, since
        /// the callers need it to set up.
        /// </summary>
        public static T FindObjectOfTypeSecure<T>() where T : Object
        {
            T result = Object.FindObjectOfType<T>();
            if (result == null)
            {
                throw new System.InvalidOperationException("No object of type " + typeof(T).Name + " found in the scene.");
            }
            return result;
        }
    }
}
