/*
 * Shows labelled live values: Register adds a text row under the widget's root, Tick re-reads
 * every registered function and rewrites its row, and Destroy removes the rows before the widget
 * itself.
 */
using System;
using System.Collections.Generic;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Engine.UI
{
	public class DataLoggerWidget : UIWidget
	{
		/// <summary>
		/// Rows are kept in registration order and are added only by Register.
		/// </summary>
		private List<Element> elements;

		public DataLoggerWidget (RectTransform rootInstance) : base (rootInstance)
		{
			this.elements = new List<Element> ();
		}

		public override void Show ()
		{
			base.Show ();
		}

		public override void Hide ()
		{
			base.Hide ();
		}

		public void Register (string label, Func<object> func)
		{
			Element element = new Element (label, func);
			element.SetParent (Root, false);
			this.elements.Add (element);
		}

		public void Tick ()
		{
			foreach (Element element in this.elements) {
				element.Tick ();
			}
		}

		public override void Destroy ()
		{
			foreach (Element element in this.elements) {
				element.Destroy ();
			}
			base.Destroy ();
		}

		class Element : UIWidget
		{
			private const string PREFAB_PATH = "SimpleTextWidget";
			private readonly string label;
			private readonly Text txt;
			private readonly Func<object> func;

			/// <summary>
			/// Each row builds its own instance from PREFAB_PATH, which must contain a Text
			/// component.
			/// </summary>
			public Element (string label, Func<object> func) : base (PREFAB_PATH)
			{
				this.label = label;
				this.txt = this.Root.FindComponent <Text>();
				this.func = func;
			}

			public void Tick ()
			{
				// A function returning null throws here, since ToString is called on its result;
				// label "FPS" with value 60 shows "FPS: 60".
				this.txt.text = this.label + ": " + this.func ().ToString ();
			}
		}
	}
}
