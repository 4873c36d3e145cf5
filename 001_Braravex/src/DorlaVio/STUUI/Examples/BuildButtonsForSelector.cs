/*
 * At startup, fills this object with one button per entry in the selector's collection list,
 * preceded by one for the main collection; clicking a button passes its collection to the
 * selector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorlaVio.STUUI.Examples
{
    public class BuildButtonsForSelector : MonoBehaviour
    {
        public Button buttonPrefab;
        public CollectionSelector selector;

        void Awake()
        {
            if (buttonPrefab == null)
            {
                Debug.LogWarning("BuildButtonsForSelector needs " +
                                 "a Button Prefab!", this);
            }

            if (selector == null)
            {
                Debug.LogWarning("BuildButtonsForSelector needs " +
                                 "a Selector!", this);
            }

            BuildButtons();
        }

        public void BuildButtons()
        {
            if (buttonPrefab == null || selector == null) { return; }

            // Null stands for the main collection: the label reads mainCollection.Name and the
            // click passes null to SelectTemplate.
            BuildButton(null);
            foreach (var col in selector.collectionChoice)
            {
                BuildButton(col);
            }
        }

        void BuildButton(TemplateCollection collection)
        {
            var button = Instantiate(buttonPrefab);
            // Passing false keeps the prefab's local position, scale and rotation under this
            // parent instead of its world placement.
            button.transform.SetParent(transform, false);
            var txt = button.GetComponentInChildren<Text>();
            txt.text = collection != null
                       ? collection.Name
                       : selector.mainCollection.Name;
            var collectionToSelect = collection;
            button.onClick.AddListener(() =>
                {
                    selector.SelectTemplate(collectionToSelect);
                });
        }
    }
}
