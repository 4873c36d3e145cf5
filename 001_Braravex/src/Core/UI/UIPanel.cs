/*
 * Base for UI panels whose visibility is the active flag of their own GameObject. Init must run
 * before Show or Hide, because it caches the RectTransform both use, and until then IsActive
 * reports false. Show and Hide toggle the object and then raise OnShow or OnHide. Subclasses
 * override the virtual flags to steer how UISystem treats them on state transitions.
 */
using System;
using UnityEngine;

using Braravex.Extensions;

namespace Braravex.Core.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class UIPanel : MonoBehaviour
	{
		private RectTransform rectTransform;
		public event Action<UIPanel> OnShow;
		public event Action<UIPanel> OnHide;

		protected UIPanel()
		{}

		public RectTransform RectTransform
		{
			get
			{
				return rectTransform;
			}
		}

		public bool IsActive
		{
			get
			{
				if(rectTransform == null)
				{
					return false;
				}

				return rectTransform.gameObject.activeSelf;
			}
		}

		public virtual bool IsAlwaysVisible
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsOverlay
		{
			get
			{
				return false;
			}
		}

		public virtual bool DoNotHideOnTransition
		{
			get
			{
				return false;
			}
		}

		public virtual void Init()
		{
			rectTransform = GetComponent<RectTransform>();
		}

		public virtual void Show ()
		{
			rectTransform.gameObject.SetActive(true);
			
			if(OnShow != null)
			{
				OnShow(this);
			}
		}

		public virtual void Hide()
		{
			rectTransform.gameObject.SetActive(false);
			
			if(OnHide != null)
			{
				OnHide(this);
			}
		}

		public virtual void UpdateView()
		{}

		public override string ToString()
		{
			return string.Format ("[UIPanel: name={0}, type={1}]", name, this.GetType().ToString());
		}

		protected T FindComponent<T>(string name = null) where T : Component
		{
			return transform.FindComponent<T>(name);
		}
	}
}
