using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Braravex.SUG.Map;
using Braravex.Utility;
using Braravex.Extensions;
using Braravex.SUG.Networking;
using Braravex.SUG.UI;
using Parse;

/// <summary>
/// Holds no behaviour; the overlay logic is in PlayerTagOverlaySystem.
/// </summary>
public class PlayerTagOverlay : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }




}
