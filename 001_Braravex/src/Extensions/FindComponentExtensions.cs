using System;
using System.Linq;

namespace Braravex.Extensions
{
    using UnityEngine;

    public static class FindComponentExtensions
    {
        /// <summary>
        /// Finds all matching components under the current root object.
        /// </summary>
        /// <returns>The object that is wanted.</returns>
        /// <param name="transform">Root to search from.</param>
        /// <param name="name">Name of the child object.</param>
        /// <typeparam name="T">Type of component to find.</typeparam>
        public static T[] FindComponents<T>(this Transform transform, string name = null) where T : Component
        {
            // Turns a null root into ArgumentNullException instead of a failure on
            // transform.gameObject.
            if (transform == null)
                throw new ArgumentNullException("transform");
            // The Transform overloads never pass allowWildcard, so a name here always has to match
            // exactly.
            return FindComponents<T>(transform.gameObject, name);
        }

        /// <summary>
        /// Finds the component that matches the given criterion.
        /// Can only find one component. If more than one result found, exception will be thrown.
        /// </summary>
        /// <returns>The object that is wanted.</returns>
        /// <param name="transform">Root to search from.</param>
        /// <param name="name">Name of the child object.</param>
        /// <typeparam name="T">Type of component to find.</typeparam>
        public static T FindComponent<T>(this Transform transform, string name = null) where T : Component
        {
            if (transform == null)
                throw new ArgumentNullException("transform");
            return FindComponent<T>(transform.gameObject, name);
        }

        /// <summary>
        /// Tries to find the component that matches the given criterion.
        /// Can only find one component. If more than one result found, exception will be thrown.
        /// </summary>
        /// <returns>true if component found, else false.</returns>
        /// <param name="transform">Root to search from.</param>
        /// <param name="result">found component.</param>
        /// <param name="name">Name of the child object.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static bool TryFindComponent<T>(this Transform transform, out T result, string name = null) where T : Component
        {
            // Returns false only when nothing matches. More than one match still throws.
            if (transform == null)
                throw new ArgumentNullException("transform");
            return TryFindComponent<T>(transform.gameObject, out result, name);
        }

        /// <summary>
        /// Finds all matching components under the current root object.
        /// </summary>
        /// <returns>The components that match the criterion.</returns>
        /// <param name="gameObject">GameObject to search from.</param>
        /// <param name="name">Name of the child object.</param>
        /// <param name="allowWildcard">If set to true. name can be trated as a 
        /// wildcard where name*. Default being name is the full name of an 
        /// object.
        /// </param>
        /// <typeparam name="T">Type of component to find.</typeparam>
        public static T[] FindComponents<T>(this GameObject gameObject, String name = null, Boolean allowWildcard = false) where T : Component
        {
            if (gameObject == null)
                throw new ArgumentNullException("gameObject");

            // Passing true includes inactive objects. The root's own components are part of the
            // result.
            T[] allComponents = gameObject.GetComponentsInChildren<T>(true);

            // A null or empty name means no filtering, so every T in the hierarchy is returned.
            if (String.IsNullOrEmpty(name))
                return allComponents;

            // component.name is the owning GameObject's name. Wildcard means prefix matching, so
            // "Door" also matches "Door_01".
            if (allowWildcard)
                return allComponents.Where(component => component.name.StartsWith(name)).ToArray();

            return allComponents.Where(component => component.name == name).ToArray();
        }

        /// <summary>
        /// Finds the component that matches the given criterion.
        /// Can only find one component. If more than one result found, exception will be thrown.
        /// </summary>
        /// <returns>The component that match the criterion.</returns>
        /// <param name="gameObject">GameObject to search from.</param>
        /// <param name="name">Name of the child object.</param>
        /// <param name="allowWildcard">If set to true. name can be trated as a 
        /// wildcard where name*. Default being name is the full name of an 
        /// object.
        /// </param>
        /// <typeparam name="T">Type of component to find.</typeparam>
        public static T FindComponent<T>(this GameObject gameObject, String name = null, Boolean allowWildcard = false) where T : Component
        {
            if (gameObject == null)
                throw new ArgumentNullException("gameObject");

            T result = null;

            // Zero matches throw here. More than one match throws inside TryFindComponent, so
            // success means exactly one.
            if (!TryFindComponent<T>(gameObject, out result, name, allowWildcard))
                throw new Exception(String.Format(
                    "Request has no match: root={0}, componentType={1}, name={2}, allowWildcard={3}",
                    gameObject.name, typeof(T).ToString(), name, allowWildcard));

            return result;
        }

        /// <summary>
        /// Tries to find the component that matches the given criterion.
        /// Can only find one component. If more than one result found, exception will be thrown.
        /// </summary>
        /// <returns>true if component found, else false.</returns>
        /// <param name="gameObject">GameObject to search from.</param>
        /// <param name="result">found component.</param>
        /// <param name="name">Name of the child object.</param>
        /// <param name="allowWildcard">If set to true. name can be trated as a 
        /// wildcard where name*. Default being name is the full name of an 
        /// object.
        /// </param>
        /// <typeparam name="T">Type of component to find.</typeparam>

        public static Boolean TryFindComponent<T>(this GameObject gameObject, out T result, String name = null,
            Boolean allowWildcard = false) where T : Component
        {
            if (gameObject == null)
                throw new ArgumentNullException("gameObject");

            // The out parameter must be set before the early return and before the throw.
            result = null;
            T[] allComponents = gameObject.GetComponentsInChildren<T>(true);

            // The filter rules are the same as in FindComponents.
            if (!String.IsNullOrEmpty(name))
            {
                allComponents = allowWildcard
                    ? allComponents.Where(component => component.name.StartsWith(name)).ToArray()
                    : allComponents.Where(component => component.name == name).ToArray();
            }

            if (allComponents.Length == 0)
                return false;
            // Ambiguity counts as an error, not a miss, so callers of the Try form must still
            // expect an exception.
            if (allComponents.Length > 1)
                throw new Exception(String.Format(
                    "Request has more than 1 match: root={0}, componentType={1}, name={2}, allowWildcard={3}",
                    gameObject.name, typeof(T).ToString(), name, allowWildcard));

            result = allComponents[0];
            return true;
        }
    }
}
