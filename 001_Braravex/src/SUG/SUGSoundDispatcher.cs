/*
 * Maps game events to sound effects. PostInitialize loads the clips and subscribes to info popups,
 * driving range outcomes, valid swings and panel visibility changes. Each handler asks SoundSystem
 * to try playing its clip. Whenever the visible panels change, the click listener moves from the
 * old buttons to every button under the new panels.
 */
using System;
using System.Linq;
using Braravex.Core;
using Braravex.Unity.Engine.Audio;
using Braravex.Core.UI;
using UnityEngine.UI;
using Braravex.SUG.DR;
using Braravex.SUG;
using Braravex.Extensions;
namespace Braravex.SUG {
	public class SUGSoundDispatcher : ISystem
	{
		SoundSystem soundSystem;
		Button[] buttons;
		SoundClip sndClick;
		public void Tick()
		{
		}

		public void PostInitialize()
		{
			soundSystem = Main.GetSystem<SoundSystem>();
			// Only the click clip is kept in a field, because HandleOnGenericBtnPressed uses it
			// outside this method. The other clips in use are captured by the closures below.
			sndClick = new SoundClip(new SoundResource("click"), null);
			SoundClip sndCollect = new SoundClip(new SoundResource("collect"), null);
			SoundClip sndHit1 = new SoundClip(new SoundResource("hit1"), null);
			SoundClip sndHit2 = new SoundClip(new SoundResource("hit2"), null);
			SoundClip sndInfo = new SoundClip(new SoundResource("info"), null);
			SoundClip sndLanding = new SoundClip(new SoundResource("landing"), null);
			SoundClip sndSafety = new SoundClip(new SoundResource("safety"), null);
			SoundClip sndStrike = new SoundClip(new SoundResource("strike"), null);
			SoundClip sndSuccess = new SoundClip(new SoundResource("success"), null);
			SoundClip sndUnavailable = new SoundClip(new SoundResource("unavailable"), null);
			SoundClip sndWarning = new SoundClip(new SoundResource("warning"), null);
			SoundClip sndWater = new SoundClip(new SoundResource("water"), null);

			Main.GetSystem<InfoPanelDisplaySystem>().OnShowInfoFullscreenIntent += (BaseInfoFullscreenPopupData data, System.Action onBtn1Press, Action onBtn2Press) => {
				// Popup types other than INFO, WARNING and SUCCESS play nothing.
				switch(data.Type){
					case EventType.INFO:
					soundSystem.TryPlay( sndInfo);
					break;
					case EventType.WARNING:
					soundSystem.TryPlay( sndWarning);
					break;
					case EventType.SUCCESS:
					soundSystem.TryPlay( sndSuccess);
					break;
				}
			};

			DrivingRangeSystem drivingRangeSystem = Main.GetSystem<DrivingRangeSystem>();

			drivingRangeSystem.OnReplayHitTarget+= () => {
				soundSystem.TryPlay(sndStrike);
			};
			
			drivingRangeSystem.OnReplayMissTarget+= () => {
				soundSystem.TryPlay(sndLanding);
			};

			drivingRangeSystem.OnActiveTargetCompleted+= (DrivingRangeTarget obj) => {
				soundSystem.TryPlay(sndSuccess);
			};

			Main.GetSystem<SwingRecorderSystem>().OnValidSwingRecorded += (RawSwing obj) => {
				// Compares references against the club registered under uid PUTTER. If the config
				// has no such club, GetByUID throws inside this handler.
				bool clubIsPutter = Main.GetSystem<ClubSelectorSystem>().ActiveClub == Main.GetSystem<ClubSelectorSystem>().GetByUID("PUTTER");
				soundSystem.TryPlay( clubIsPutter ? sndHit2 : sndHit1);
			};

			Main.GetSystem<UISystem>().OnVisiblePanelsChanged+= RescanButtons;
		}

		private void RescanButtons(UIPanel[] visiblePanels){
			// Null only before the first panel change. After that, listeners are removed from the
			// previous scan so that repeated rescans don't stack duplicate handlers.
			if(buttons != null){
				foreach(var btn in buttons){
					btn.onClick.RemoveListener(HandleOnGenericBtnPressed);
				}
			}

			buttons = visiblePanels.SelectMany( (panel) => panel.RectTransform.FindComponents<Button>() ).ToArray();

			foreach(var btn in buttons){
					btn.onClick.AddListener(HandleOnGenericBtnPressed);
				}
		}

		private void HandleOnGenericBtnPressed(){
			soundSystem.TryPlay(sndClick);
		}

		public void Reset()
		{
		}
	}
}
