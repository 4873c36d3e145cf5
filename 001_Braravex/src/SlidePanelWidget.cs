/*
 * Slides a panel between its shown position and a hidden one offset toward an anchor direction,
 * animated by a coroutine on SlaveMB.Self. Stretched panels move their anchor box, a unit box
 * centred on (0.5, 0.5) when shown. Other panels move anchoredPosition by their own size along the
 * direction. Show activates the base first and then slides in. Hide slides out, then calls base
 * Hide and raises OnHideComplete. Each call stops any running slide, so the latest call wins and
 * continues from wherever the panel currently is.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Braravex
{
  public class SlidePanelWidget : UIWidget
  {
    public enum Anchor
    {
      TOP_LEFT,
      TOP_CENTER,
      TOP_RIGHT,

      MIDDLE_LEFT,
      MIDDLE_RIGHT,

      BOTTOM_LEFT,
      BOTTOM_CENTER,
      BOTTOM_RIGHT,
    }

    /// <summary>
    /// Maps each anchor to a direction whose components are -1, 0 or 1; there is no middle-centre
    /// entry.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<Anchor, Vector2> offsetValues;
    private readonly Vector2 startPosition;
    private readonly Vector2 targetPosition;
    private readonly float animationDuration;
    private readonly bool isStretched;
    private Coroutine coroutine;

    public SlidePanelWidget(RectTransform rootInstance, Anchor anchor, float animationDuration, bool isStretched, bool initialState = true) : base(rootInstance)
    {
      this.offsetValues = new System.Collections.Generic.Dictionary<Anchor, Vector2>()
      {
        {Anchor.TOP_LEFT, new Vector2(-1, 1) },
        {Anchor.TOP_CENTER, new Vector2(0, 1) },
        {Anchor.TOP_RIGHT, new Vector2(1, 1) },
        {Anchor.MIDDLE_LEFT, new Vector2(-1, 0) },
        {Anchor.MIDDLE_RIGHT, new Vector2(1, 0) },
        {Anchor.BOTTOM_LEFT, new Vector2(-1, -1) },
        {Anchor.BOTTOM_CENTER, new Vector2(0, -1) },
        {Anchor.BOTTOM_RIGHT, new Vector2(1, -1) }
      };
      

      this.isStretched = isStretched;
      if (isStretched)
      {
        // The shown centre (0.5, 0.5) makes SetAnchors produce anchors from 0 to 1, filling the
        // parent.
        this.startPosition = (Vector2.one * 0.5f);
      }
      else
      {
        this.startPosition = rootInstance.anchoredPosition;
      }
      this.animationDuration = animationDuration;
      var offsetValue = offsetValues[anchor];

      if (isStretched)
      {
        // A whole unit of offset moves the box a full parent size: TOP_RIGHT gives (1.5, 1.5), so
        // the anchors span (1, 1) to (2, 2), just past the parent's top-right corner.
        this.targetPosition = startPosition + offsetValue;
      }
      else
      {
        // The offset is scaled by the panel's size: sizeDelta (200, 100) with MIDDLE_LEFT gives a
        // target 200 units left of the start.
        this.targetPosition = this.startPosition + Vector2.Scale(rootInstance.sizeDelta, offsetValue);
      }

      // Starting hidden puts the panel at its target at once, with no animation and no events.
      if (initialState == false)
      {
        if (isStretched)
        {
          this.SetAnchors(this.targetPosition);
        }
        else
        {
          rootInstance.anchoredPosition = this.targetPosition;
        }
      }

      Debug.Log("ctor@SlidePanelWidget(" + Root.name + "): StartPosition = " + this.startPosition + ", TargetPosition = " + this.targetPosition);
    }

    public event Action<SlidePanelWidget> OnHideComplete;
    public event Action<SlidePanelWidget> OnShowComplete;

    public override void Show()
    {
      // Stopping the old slide keeps two coroutines from moving the panel at the same time.
      if (this.coroutine != null)
      {
        SlaveMB.Self.StopCoroutine(this.coroutine);
      }

      this.coroutine = SlaveMB.Self.StartCoroutine(this.ShowHideCo(true));
    }

    public override void Hide()
    {
      if (this.coroutine != null)
      {
        SlaveMB.Self.StopCoroutine(this.coroutine);
      }

      this.coroutine = SlaveMB.Self.StartCoroutine(this.ShowHideCo(false));
    }

    /// <summary>
    /// Builds a 1x1 anchor box around the given centre point.
    /// </summary>
    private void SetAnchors(Vector2 centerAnchorPosition)
    {
      var newMin = centerAnchorPosition - Vector2.one * 0.5f;
      var newMax = centerAnchorPosition + Vector2.one * 0.5f;
      this.Root.anchorMin = newMin;
      this.Root.anchorMax = newMax;
    }

    public override void Destroy()
    {
      // The slide is stopped before the root is destroyed, so no later frame moves the panel.
      if (this.coroutine != null)
      {
        SlaveMB.Self.StopCoroutine(this.coroutine);
      }

      base.Destroy();
    }

    private IEnumerator ShowHideCo(bool isShow)
    { 
      if(isShow)
      {
        // The panel is made visible before sliding in, so the whole motion can be seen.
        base.Show();
      }

      var origin = default(Vector2);
      if (this.isStretched)
      {
        // Origin is the centre of the current anchor box, the same point SetAnchors takes.
        origin = new Vector2(
          Root.anchorMin.x + ((Root.anchorMax.x - Root.anchorMin.x) * 0.5f),
          Root.anchorMin.y + ((Root.anchorMax.y - Root.anchorMin.y) * 0.5f));
      }
      else
      {
        origin = this.Root.anchoredPosition;
      }

      var target = isShow ? this.startPosition : this.targetPosition;

      if (origin == target)
      {
        // When the panel is already at its target, the coroutine ends here: no completion event
        // fires, and a hide does not reach base Hide.
        yield break;
      }

      // Time.time is scaled, so a time scale of 0 stalls the slide.
      var startTime = Time.time;

      while (true)
      {
        // The motion is linear: with a duration of 0.5 s, 0.25 s in gives progress 0.5, so the
        // panel is halfway.
        var progress = Mathf.Clamp01((Time.time - startTime) / this.animationDuration);
        var newPosition = Vector2.Lerp(origin, target, progress);
        if (this.isStretched)
        {
          this.SetAnchors(newPosition);
        }
        else
        {
          this.Root.anchoredPosition = newPosition;
        }
        // Clamp01 reaches exactly 1 once the elapsed time reaches the duration, so the last frame
        // lands exactly on the target before the loop exits.
        if(progress == 1f)
        {
          break;
        }

        yield return null;
      }

      if (isShow)
      {
        if (this.OnShowComplete != null)
        {
          this.OnShowComplete.Invoke(this);
        }
      }
      else
      {
        // The panel is deactivated only after it has fully slid out.
        base.Hide();

        if (this.OnHideComplete != null)
        {
          this.OnHideComplete.Invoke(this);
        }
      }
    }
  }
}
