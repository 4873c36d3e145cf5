using System.Collections.Generic;
using UnityEngine;

namespace DorlaVio.STUUI
{
    /// <summary>
    /// Switches the skin: the templates of mainCollection resolve to the chosen collection's
    /// templates of the same name, and every SkinTemplate of mainCollection pulls its style anew.
    /// </summary>
    public class CollectionSelector : MonoBehaviour
    {
        public TemplateCollection mainCollection;
        public List<TemplateCollection> collectionChoice = new List<TemplateCollection>();

        /// <summary>
        /// null selects mainCollection itself.
        /// </summary>
        public void SelectTemplate(TemplateCollection collection)
        {
            mainCollection.CurrentCollection = collection != null ? collection : mainCollection;

            foreach (var skinTemplate in FindObjectsOfType<SkinTemplate>())
            {
                if (skinTemplate.collection == mainCollection)
                {
                    skinTemplate.Initialize();
                }
            }
        }
    }
}
