/*
 * A UI panel type that adds no members of its own to UIPanel.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class PnlTM_Tutorial : UIPanel
{
}
