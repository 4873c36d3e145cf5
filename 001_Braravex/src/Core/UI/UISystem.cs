/*
 * Shows and hides UI panels in step with game state changes. PostInitialize subscribes to
 * GameStateSystem, lets a subclass load panels through LoadPanel in InitializePrimaryPanels, then
 * initializes each panel and hides it unless it is always visible. Loaded panels are kept in one
 * map keyed by their type and in a second map from each connected state to its panels. On every
 * transition, the second map decides which panels appear and which of the active ones are hidden.
 * Tick refreshes every active panel on each call.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using Braravex.Utility;
using Braravex.Extensions;

namespace Braravex.Core.UI
{
	public class UISystem : ISystem
	{
		private readonly Transform uiRoot;
		/// <summary>
		/// Keyed by panel type, so there is at most one panel per type; loading a type that is
		/// already present throws from Dictionary.Add.
		/// </summary>
		private readonly Dictionary<Type, UIPanel> panels;
		/// <summary>
		/// One panel may appear under several states; a state with no entry has no panels.
		/// </summary>
		private readonly Dictionary<GameState, List<UIPanel>> statePanelMap;
		private readonly bool enableLogging;

		public event Action<UIPanel[]> OnVisiblePanelsChanged;

		/// <summary>
		/// Set in PostInitialize and null until then.
		/// </summary>
		private GameStateSystem gameStateSystem;

		public UISystem () : this(false)
		{}

		public UISystem (bool enableLogging)
		{
			this.enableLogging = enableLogging;

			var rootTag = GameObjectUtility.FindObjectOfTypeSecure<UIRootTag>();

			this.uiRoot = rootTag.transform;
			this.panels = new Dictionary<Type, UIPanel>();
			this.statePanelMap = new Dictionary<GameState, List<UIPanel>>();
		}
		
		public Transform UiRoot
		{
			get
			{
				return uiRoot;
			}
		}

		public void Tick()
		{
			// A panel counts as active only once Init has run and its GameObject is active.
			var panelsToUpdate = panels.Values.Where(x => x.IsActive);

			foreach(var p in panelsToUpdate)
			{
				p.UpdateView();
			}
		}

		public void PostInitialize()
		{
			Debug.Log("PostInitialize@UISystem");
			this.gameStateSystem = Main.GetSystem<GameStateSystem>();
			this.gameStateSystem.OnGameStateTransition += HandleOnGameStateTransition;
			this.gameStateSystem.OnInitialized += HandleOnInitialized;

			// Subclasses load their panels here, before the loop below, which is the only place
			// panels get Init and their first show or hide.
			InitializePrimaryPanels();

			foreach(UIPanel panel in panels.Values)
			{
				PostInitPanel(panel);
			}
		}

		public T GetPanel<T>(string name = null) where T : UIPanel
		{
			UIPanel panel;
			// Lookup is by T alone, so a panel loaded as one type is not found under a base or
			// derived type, and a miss throws KeyNotFoundException.
			if(panels.TryGetValue (typeof(T), out panel))
			{
				return (T)panel;
			}

			throw new KeyNotFoundException(typeof(T).ToString());
		}
		
		public void Reset()
		{}

		protected virtual void InitializePrimaryPanels()
		{}
		
		protected T LoadPanel<T>(params GameState [] connectedGameStates) where T : UIPanel
		{
			return LoadPanel<T>(string.Empty, connectedGameStates);
		}

		protected T LoadPanel<T> (string name, params GameState [] connectedGameStates) where T : UIPanel
		{
			// When the name is empty, the extension is handed an empty string and matches any name.
			T panel;
			uiRoot.TryFindComponent<T>(out panel, name);

			if(panel == null)
			{
				Debug.LogError("No Panel of Type " + typeof(T).ToString() + " found. Please make sure it exists somewhere under the uiRoot!");
				return null;
			}

			// A duplicate panel type throws here, before any state is linked to it.
			panels.Add(typeof(T), panel);

			// With no states given, the panel is still ticked and found by GetPanel, but no
			// transition ever shows it.
			foreach(var s in connectedGameStates)
			{
				if(statePanelMap.ContainsKey(s) == false)
				{
					statePanelMap.Add(s, new List<UIPanel>());
				}

				statePanelMap[s].Add(panel);
			}
			
			return panel;
		}

		private void PostInitPanel<T>(T panel) where T: UIPanel
		{
			// IsAlwaysVisible is read before Init, so overrides must not depend on the
			// RectTransform.
			var alwaysVisible = panel.IsAlwaysVisible;
			// Init comes first because IsActive is false until then, which would make HidePanel
			// skip the panel and leave its GameObject as the scene had it.
			panel.Init();

			if(alwaysVisible == false)
			{
				HidePanel(panel);
			}
			else 
			{
				ShowPanel(panel);
			}
		}

		private void ShowPanel(UIPanel panel)
		{
			// Skipping panels that are already active keeps OnShow from firing twice; HidePanel
			// does the same for OnHide.
			if(panel.IsActive == true)
			{
				return;
			}

			panel.Show();
		}

		private void HidePanel(UIPanel panel)
		{
			if(panel.IsActive == false)
			{
				return;
			}

			panel.Hide();
		}

		private List<UIPanel> GetPanels(GameState gameState)
		{
			// A null source arrives on the first transition, from HandleOnInitialized.
			if(gameState == null)
			{
				return new List<UIPanel>();
			}

			List<UIPanel> result = null;
			if(statePanelMap.TryGetValue(gameState, out result) == true)
			{
				// The stored list itself is returned, so callers must not modify it.
				return result;
			}

			return new List<UIPanel>();
		}

		private void HandleOnInitialized(GameState gameState)
		{
			// With a null source there are no current panels, so every panel of the first state is
			// shown.
			HandleOnGameStateTransition(null, gameState, null);
		}

		private void HandleOnGameStateTransition(GameState source, GameState destination, GameStateTrigger trigger)
		{
			List<UIPanel> currentPanels = GetPanels(source);
			List<UIPanel> upcomingPanels = GetPanels(destination);
			
			// The filters are deferred and run each time the sequence is enumerated. For example,
			// going from A to B while a global panel is active hides the A panel and the global
			// panel, unless they are flagged, and shows the B panel.
			IEnumerable<UIPanel> deactivatePanels = panels.Values
															.Where(x => x.IsActive)
															.Where(x => x.IsAlwaysVisible == false)
															.Where(x => x.DoNotHideOnTransition == false)
															.Except(upcomingPanels);
			// Panels mapped to both states are left alone rather than shown again.
			IEnumerable<UIPanel> activatePanels = upcomingPanels.Except(currentPanels);

			if(enableLogging == true)
			{
				DebugLogTransition(deactivatePanels, activatePanels);
			}

			// All destination panels must agree on IsOverlay; a mix throws before any panel
			// changes.
			int overlayCount = upcomingPanels.Count(x => x.IsOverlay);
			if(overlayCount > 0 && overlayCount < upcomingPanels.Count)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("Only part of the Panels that get activated during this transition are flagged as IsOverlay. Please make sure that either all or none of the Panels are flagged.");

				sb.AppendLine("Panel Overview:");
				foreach(var p in upcomingPanels)
				{
					sb.Append(p.name);
					sb.Append(": isOverlay=");
					sb.Append(p.IsOverlay);
					sb.AppendLine();
				}

				throw new Exception(sb.ToString());
			}

			// When every destination panel is an overlay, nothing is hidden, so they stack over
			// the previous view. With no destination panels both counts are 0, and nothing is
			// hidden either.
			if(overlayCount < upcomingPanels.Count)
			{
				foreach(UIPanel p in deactivatePanels)
				{
					HidePanel(p);
				}
			}
			
			foreach(UIPanel p in activatePanels)
			{
				ShowPanel(p);
			}

			// The event carries the destination's mapped panels only, which need not be all that
			// is visible, since always-visible and kept panels stay shown too.
			if(OnVisiblePanelsChanged != null)
			{
				OnVisiblePanelsChanged(upcomingPanels.ToArray());
			}
		}
		
		private void DebugLogTransition(IEnumerable<UIPanel> deactivatePanels, IEnumerable<UIPanel> activatePanels)
		{
			StringBuilder debugOutput = new StringBuilder();
			debugOutput.AppendLine("HandleOnGameStateTransition@UISystem:");
			debugOutput.AppendLine("Deactivated Panels:");
			
			foreach(var p in deactivatePanels)
			{
				debugOutput.Append("\t");
				debugOutput.AppendLine(p.ToString());
			}
			
			debugOutput.AppendLine("Activated Panels:");
			
			foreach(var p in activatePanels)
			{
				debugOutput.Append("\t");
				debugOutput.AppendLine(p.ToString());
			}
			
			Debug.Log(debugOutput.ToString());
		}
	}
}
