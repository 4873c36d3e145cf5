using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Lets plain C# code listen to the Unity EventSystem's drag, hover and click callbacks on a
/// GameObject. Each interface method forwards its PointerEventData to the matching event and does
/// nothing when nobody subscribes. Subscribers receive the same PointerEventData instance the
/// EventSystem passed in, so changes they make to it are seen by the rest of that event's handling.
/// </summary>
public class MBEventDispatcher : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public event Action<PointerEventData> OnBeginDragMB;
	public event Action<PointerEventData> OnDragMB;
	public event Action<PointerEventData> OnEndDragMB;
	public event Action<PointerEventData> OnPointerEnterMB;
	public event Action<PointerEventData> OnPointerExitMB;
	public event Action<PointerEventData> OnPointerClickMB;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(OnBeginDragMB != null)
		{
			OnBeginDragMB(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(OnDragMB != null)
		{
			OnDragMB(eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if(OnEndDragMB != null)
		{
			OnEndDragMB(eventData);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if(OnPointerEnterMB != null)
		{
			OnPointerEnterMB(eventData);
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if(OnPointerExitMB != null)
		{
			OnPointerExitMB(eventData);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(OnPointerClickMB != null)
		{
			OnPointerClickMB(eventData);
		}
	}
}
