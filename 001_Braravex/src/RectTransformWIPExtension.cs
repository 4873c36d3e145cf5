/*
 * Marks UI elements as work in progress by placing an instance of the PnlWIP resource prefab under
 * the element's RectTransform. The Button, Image and Text overloads just forward their
 * RectTransform.
 */
using Braravex.Unity.Engine;
using UnityEngine;
using UnityEngine.UI;

public static class RectTransformWIPExtension
{
    private const string PREFAB_PATH = "PnlWIP";

    public static void FlagAsWIP(this Button button)
    {
        RectTransform target = button.GetComponent<RectTransform>();
        FlagAsWIP(target);
    }

    public static void FlagAsWIP(this Image image)
    {
        RectTransform target = image.GetComponent<RectTransform>();
        FlagAsWIP(target);
    }

    public static void FlagAsWIP(this Text text)
    {
        RectTransform target = text.GetComponent<RectTransform>();
        FlagAsWIP(target);
    }

    public static void FlagAsWIP(this RectTransform target)
    {
        GameObject prefab = ResourceManager.Self.Get<GameObject>(PREFAB_PATH);
        GameObject instance = GameObject.Instantiate(prefab);
        // Passing false keeps the prefab's local layout values, so the marker is laid out relative
        // to the target.
        instance.transform.SetParent(target, false); 
    }
}
