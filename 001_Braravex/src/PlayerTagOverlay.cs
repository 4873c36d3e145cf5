using Braravex.SUG.Core.UI.PopupStack;
using Braravex.SUG.PopupPages;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Braravex.Core.Diagnostics;
using Braravex.Persistence;
using Braravex.SUG.Map;
using Braravex.Utility;
using Braravex.Extensions;
using Action = Braravex.Core.Network.Authentication.Action;
using Braravex.Core.Networking;
using Braravex.SUG.Networking;
using Braravex.SUG.UI;
using RSG;
using Parse;
using Braravex.Core.Utility;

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
