/*
 * Runs a timed Resources memory cycle. After a delay it loads one prefab and instantiates it 100
 * times, then waits again. It then destroys the instances and asks Unity to unload unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Braravex
{
    public class ResourceManagementTestMB : MonoBehaviour
    {
        private const string RESOURCE_PATH = "ResourceManagementTestObject";
    
        private List<GameObject> instances;
    
        void Start()
        {
            instances = new List<GameObject>();
        
            StartCoroutine(RunTestCo());
        }
    
        private IEnumerator RunTestCo()
        {
            yield return new WaitForSeconds(4f);
        
            Debug.Log("Loading 1000 Sprites from Resources");

            GameObject prefab = Resources.Load<GameObject>(RESOURCE_PATH);
            
            for (int i = 0; i < 100; i++)
            {
               GameObject instance = GameObject.Instantiate(prefab);
               instances.Add(instance);
            }
            
            yield return new WaitForSeconds(4f);
    
            foreach (var item in instances)
            {
                GameObject.Destroy(item);
            }
            
            instances.Clear();
            // Destroy takes effect at the end of the frame, so this wait lets the instances
            // disappear before the unused-asset sweep looks for unreferenced assets; clearing the
            // list also drops this script's references.
            yield return new WaitForEndOfFrame();
            
            Resources.UnloadUnusedAssets();
        
            Debug.Log("Unloading Sprites");
        } 
    }
}
