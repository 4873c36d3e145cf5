/*
 * Draws a preview line on the map from the GPS marker toward where the selected club's optimal
 * shot would land. Handlers for marker position and rotation, club changes, map redraws and round
 * starts only store values and set redrawFlag. Tick then redraws at most once per tick, and only
 * while the map is active. The Vectrosity line is built once in the constructor and moved under
 * the map's ClubPreviewLineDrawerRoot when the map plugin initializes. PostInitialize wires the
 * events and seeds the current position, bearing and club.
 */
using Braravex.Engine.Map;
using Braravex.Engine.Map.Integrations;
using Braravex.Extensions;

using Braravex.SUG;
using Braravex.SUG.Constants;

using Braravex.SUG.DR;
using Braravex.Unity.Engine;

using UnityEngine;

using Vectrosity;


namespace Braravex.SUG.Map
{
	public class ClubDistancePreviewLineDrawerSystem : ISystem
	{
		// NOTE: The base of the line will be multiplied by the screen res height / 1080, then applied to the Vectrosity sytem
		//       (which uses the global screen resolution instead of fixed meters width).
		private const float LINE_WIDTH_BASE = 50.0f;
		
		private readonly VectorLine vectorLine;
		
		/// <summary>
		/// Set by every handler and cleared by Tick after one redraw, so several events within a
		/// tick collapse into a single draw.
		/// </summary>
		private bool redrawFlag;
		
		private GeoPoint centerPoint;
		private float bearing;
		private Club clubType;
		
		private MapControlSystem mapControlSystem;
		
		private const string RESOURCE_PATH_BASE = "Images/Textures/SwingPreviewLine/T_UI_SwingLine_";
		private const string RESOURCE_PATH_MAIN = "Images/Textures/SwingPreviewLine/T_UI_SwingLine_Main_Cropped";
		private const string RESOURCE_PATH_END_CAP = "Images/Textures/SwingPreviewLine/T_UI_SwingLine_EndCap_Cropped";
		
		public ClubDistancePreviewLineDrawerSystem()
		{
			var textureMain = ResourceManager.Self.Get<Texture2D>(RESOURCE_PATH_MAIN);
			var textureEndCap = ResourceManager.Self.Get<Texture2D>(RESOURCE_PATH_END_CAP);
			
			VectorLine.SetEndCap(
				"SwingLine", EndCap.Back, -0.5f,
				textureMain, textureEndCap
			);
			
			// LineWidth is read only here, so the width follows the screen height at construction
			// time; CanvasSetupSystem must already be reachable through Main.
			var newLine = new VectorLine("SwingPreviewLine", new System.Collections.Generic.List<Vector3>(), LineWidth);

			newLine.lineType = LineType.Continuous;

			newLine.textureScale = 1.0f;
			newLine.Draw3D();
			
			Debug.Log("DrawTransform: " + newLine.drawTransform);
			
			newLine.endCap = "SwingLine";
			vectorLine = newLine;
			Debug.Log("DrawTransform: " + vectorLine.rectTransform, vectorLine.rectTransform);
		}
		
		private float LineWidth
		{
			get {
				// For example, a 2160-pixel-high screen with ReferenceHeight 1080 gives 50 * 2 =
				// 100.
				return LINE_WIDTH_BASE * ((float)Screen.height / Main.GetSystem<CanvasSetupSystem>().ReferenceHeight);
			}
		}
		
		private void HandleOnMapInitialized(OnlineMaps map)
		{
			var parent = map.transform.FindComponent<Transform>("ClubPreviewLineDrawerRoot");
			vectorLine.rectTransform.SetParent(parent);
		}
		
		public void Tick()
		{
			// Returning before the flag is cleared keeps a pending redraw waiting until the map is
			// active.
			if (!mapControlSystem.IsMapActive) return;
			
			if (this.redrawFlag)
			{
				RedrawLine();
				
				this.redrawFlag = false;
			}
		}
		
		public void PostInitialize()
		{
			GPSPositionMarkerDrawerSystem gpsPositionMarkerDrawerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
			
			gpsPositionMarkerDrawerSystem.OnPositionChanged += delegate(MarkerToken token, GeoPoint position)
			{
				HandleOnMarkerLocationUpdated(position);
			};
			
			gpsPositionMarkerDrawerSystem.OnRotationChanged += delegate(MarkerToken token, float rotation)
			{
				HandleOnMarkerRotationUpdated(rotation);
			};
			
			ClubSelectorSystem clubSelectorSystem = Main.GetSystem<ClubSelectorSystem>();
			clubSelectorSystem.OnClubChanged += HandleOnClubTypeUpdated;
			
			this.mapControlSystem = Main.GetSystem<MapControlSystem>();
			this.mapControlSystem.OnMapRedraw += delegate {
				HandleOnMapViewUpdated();
			};
			
			this.mapControlSystem.OnMapPluginInitialized += HandleOnMapInitialized;
			
			DrivingRangeSystem drivingRangeSystem = Main.GetSystem<DrivingRangeSystem>();
			drivingRangeSystem.OnRoundStarted += HandleOnDRRoundStarted;
			
			// Seeds state from the current values so a line can be drawn before any event fires.
			HandleOnMarkerLocationUpdated(gpsPositionMarkerDrawerSystem.MarkerPosition);
			HandleOnMarkerRotationUpdated(gpsPositionMarkerDrawerSystem.MarkerRotation);
			HandleOnClubTypeUpdated(clubSelectorSystem.ActiveClub);
		}
		
		public void Reset ()
		{
			// Nothing to reset
		}
		
		public void Show()
		{
			vectorLine.rectTransform.gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			vectorLine.rectTransform.gameObject.SetActive(false);
		}
		
		private void HandleOnMarkerLocationUpdated(GeoPoint location)
		{
			this.centerPoint = location;
			
			this.redrawFlag = true;
		}
		
		private void HandleOnDRRoundStarted(DrivingRangeRound round)
		{
			this.redrawFlag = true;
		}
		
		private void HandleOnMarkerRotationUpdated(float bearing)
		{
			Persistency.PlayerSettings settings = Main.GetSystem<SUGPersistentDataSystem>().GetData().PlayerSettings;

			// The LandNavSystem provides bearings facing outward from
			// the body for right-handed users, and outward from the back
			// of the body for left-handed users, instead of providing
			// bearings that are always facing towards the right. We
			// need to account for this difference.
			float offset = settings.isLeftHanded ? -90 : 90;
			
			// For example, a right-handed bearing of 300 reaches Wrap as 390, and a left-handed
			// one as 210. Settings are read again on each call, so a handedness change takes
			// effect from the next rotation event.
			this.bearing = (bearing + offset).Wrap(0, 360);
			
			this.redrawFlag = true;
		}
		
		private void HandleOnClubTypeUpdated(Club clubType)
		{
			this.clubType = clubType;
			
			this.redrawFlag = true;
		}
		
		private void HandleOnMapViewUpdated()
		{
			this.redrawFlag = true;
		}
		
		private void RedrawLine()
		{
			// Tick still clears the flag after this early return, so nothing is drawn until
			// another event sets it again.
			if (this.centerPoint == null) return;
			if (this.clubType == null) return;

			float clubDistance = this.clubType.OptimalDistanceMeters;
			
			float zoomOffset = (float)ZoomLevelDistanceTranslator.Translate(5.0, 22, mapControlSystem.Map.zoom);
			
			// For example, a 200 m club with a zoomOffset of 30 gives 170; an offset of 250 would
			// make the result negative, so it is held at 1.
			float distance = Mathf.Max(1, clubDistance - zoomOffset);
			
			GeoPoint targetPoint = this.centerPoint.Translate(distance, this.bearing);

			// This is a direct cast, so a map control of any other type throws
			// InvalidCastException.
			OnlineMapsTileSetControl onlineMapsControl = (OnlineMapsTileSetControl)this.mapControlSystem.OnlineMapsControl;
			GeoPoint[] positions = {
				this.centerPoint,
				targetPoint
			};
			VectrosityOnlineMapsDrawUtility.DrawLine(vectorLine, onlineMapsControl, positions, Constant.Map.MapElementOffset.CLUB_PREVIEW_LINE);
		}
	}
}
