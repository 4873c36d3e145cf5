using System.Linq;
using DorlaVio.STUUI;
using DorlaVio.STUUI.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    public class SkinTests
    {
        /// <summary>
        /// Builds a "Button" with an Image of the given colour under a new parent of the given
        /// name, and a "Label" child whose Text has the given font size.
        /// </summary>
        private static GameObject Button(string parentName, Color color, int fontSize)
        {
            var button = new GameObject("Button");
            button.transform.SetParent(new GameObject(parentName).transform);
            button.AddComponent<Image>().color = color;
            var label = new GameObject("Label");
            label.transform.SetParent(button.transform);
            label.AddComponent<Text>().fontSize = fontSize;
            return button;
        }

        /// <summary>
        /// The parent carries the TemplateCollection, and the button itself is its only skin
        /// template, so the collection stands for that colour and font size.
        /// </summary>
        private static TemplateCollection Collection(string name, Color color, int fontSize)
        {
            var template = Button(name, color, fontSize);
            var collection = template.transform.parent.gameObject.AddComponent<TemplateCollection>();
            collection.skinTemplates.Add(template.AddComponent<SkinTemplate>());
            return collection;
        }

        [Fact]
        public void SelectingACollectionRestylesTheSkinnedComponents()
        {
            EngineStandIn.Reset();
            var main = Collection("Main", Color.red, 20);
            var dark = Collection("Dark", Color.black, 30);

            var skinned = Button("Screen", Color.white, 14);
            var skin = skinned.AddComponent<SkinTemplate>();
            skin.collection = main;
            skin.applyChildren = true;
            var label = skinned.transform.Find("Label").GetComponent<Text>();

            var selector = new GameObject("Selector").AddComponent<CollectionSelector>();
            selector.mainCollection = main;
            selector.collectionChoice.Add(dark);
            var prefab = Button("Prefabs", Color.white, 14).AddComponent<Button>();
            var menu = new GameObject("Menu");
            // Kept inactive while the builder is added and filled in: Unity runs its Awake and
            // OnEnable only at SetActive(true), once the prefab and selector are set.
            menu.SetActive(false);
            var builder = menu.AddComponent<BuildButtonsForSelector>();
            (builder.buttonPrefab, builder.selector) = (prefab, selector);
            menu.SetActive(true);
            var buttons = menu.GetComponentsInChildren<Button>();
            // One button per collection, the main one first, each labelled with the name of the
            // collection's object.
            Assert.Equal(new[] { "Main", "Dark" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));

            // An empty slot (of a deleted template asset) is passed over.
            dark.skinTemplates.Insert(0, null);
            // Dark's button: the image takes its colour, and with applyChildren the label takes
            // its font size too.
            buttons[1].onClick.Invoke();
            Assert.Equal(Color.black, skinned.GetComponent<Image>().color);
            Assert.Equal(30, label.fontSize);

            // Main again restyles back, so a choice is not one-way.
            buttons[0].onClick.Invoke();
            Assert.Equal(Color.red, skinned.GetComponent<Image>().color);
            Assert.Equal(20, label.fontSize);
            EngineStandIn.Reset();
        }
    }
}
