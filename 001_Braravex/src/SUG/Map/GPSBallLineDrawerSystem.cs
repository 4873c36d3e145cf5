/*
 * Draws a textured dotted line on the map from the GPS position marker to the player's own ball
 * marker. Position changes from both marker systems and map redraws only set redrawFlag, and Tick
 * turns that flag into at most one RedrawLine call per tick, skipped while the map is inactive.
 * Tournament mode events show or hide the line object. PostInitialize must run before Tick,
 * because Tick reads the mapControlSystem it assigns.
 */
namespace Braravex.SUG.Map
{
	using System.Collections.Generic;
	using UnityEngine;
	using Braravex.Engine.Map;
	using Braravex.Engine.Map.Integrations;
	using Braravex.SUG;
	using Braravex.SUG.TM.Map;
	using Vectrosity;
	using Braravex.Unity.Engine;
	using Extensions;
	using Braravex.SUG.TM;

	public class GPSBallLineDrawerSystem : ISystem
	{
		private const float LINE_WIDTH_BASE = 50F;

		private const string RESOURCE_PATH = "Images/Textures/GPSBallLine/T_UI_Ball_Line_Dotted";

		private readonly VectorLine vectorLine;

		/// <summary>
		/// Stays true while the map is inactive, so a change made then is drawn on the first tick
		/// after the map becomes active again.
		/// </summary>
		private bool redrawFlag = false;

		private GeoPoint centerPoint;
		private GeoPoint ballPoint;
		private float bearing;
		private Club clubType;

		private MapControlSystem mapControlSystem;


		public GPSBallLineDrawerSystem()
		{
			// The end cap "BallLine" must be registered before it is assigned to the line below;
			// the same texture serves as both front and back cap.
			var texture = ResourceManager.Self.Get<Texture2D> (RESOURCE_PATH);
			VectorLine.SetEndCap("BallLine", EndCap.Mirror, -0.5f, texture, texture);
			var vectorLine = new VectorLine("SwingPreviewLine", new List<Vector3>(), LineWidth);
			vectorLine.lineType = global::Vectrosity.LineType.Continuous;
			vectorLine.textureScale = 1f;
			vectorLine.Draw3D();
			Debug.Log ("DrawTransform: " + vectorLine.drawTransform);
			vectorLine.endCap = "BallLine";
			this.vectorLine = vectorLine;
			Debug.Log ("DrawTransform: " + this.vectorLine.rectTransform, this.vectorLine.rectTransform);
		}

		/// <summary>
		/// Scales the 50-unit base width by screen height over the canvas reference height, e.g. a
		/// 2160-pixel screen with a 1080 reference gives 100.
		/// </summary>
		private float LineWidth
		{
			get
			{
				return LINE_WIDTH_BASE * (Screen.height / Main.GetSystem<CanvasSetupSystem>().ReferenceHeight);
			}
		}

		void HandleOnMapInitialized (OnlineMaps map)
		{
			// Reparents the line under the map's GPSBallLineDrawerRoot child so it sits inside the
			// map's transform hierarchy.
			Transform drawerRoot = map.transform.FindComponent<Transform>("GPSBallLineDrawerRoot");
			vectorLine.rectTransform.SetParent(drawerRoot);
		}

		public void Tick()
		{
			if (!mapControlSystem.IsMapActive) {
				return;
			}
			if (redrawFlag)
			{
				RedrawLine();
				redrawFlag = false;
			}
		}

		public void PostInitialize()
		{
			var gpsPositionMarkerDrawerSystem = Main.GetSystem<GPSPositionMarkerDrawerSystem>();
			gpsPositionMarkerDrawerSystem.OnPositionChanged += (token, position) => {HandleOnMarkerLocationUpdated(position);};
			mapControlSystem = Main.GetSystem<MapControlSystem> ();
			mapControlSystem.OnMapRedraw += (obj) => { HandleOnMapViewUpdated();};
			mapControlSystem.OnMapPluginInitialized += HandleOnMapInitialized;

			var tmControlSystem = Main.GetSystem<global::Braravex.SUG.TM.TournamentModeControlSystem> ();
			var ownBallMarkerDrawerSystem = Main.GetSystem<global::Braravex.SUG.TM.Map.OwnBallMarkerDrawerSystem>();
			ownBallMarkerDrawerSystem.OnPositionChanged += (marker, position) => { HandleOnBallLocationUpdated(position);};

			tmControlSystem.OnReplayAcknowledged += Show;
			tmControlSystem.OnBallPickedUp += Hide;
			tmControlSystem.OnEnterTournament += Hide;
			tmControlSystem.OnEnterCollectBall += Show;

			// Seeds centerPoint with the marker's current position, which is null if the GPS
			// marker has not been created yet.
			HandleOnMarkerLocationUpdated (gpsPositionMarkerDrawerSystem.MarkerPosition);
		}

		public void Reset()
		{

		}

		/// <summary>
		/// Show and Hide only toggle the GameObject; redrawFlag and redraws are unaffected while
		/// hidden.
		/// </summary>
		public void Show()
		{
			vectorLine.rectTransform.gameObject.SetActive (true);
		}

		public void Hide()
		{
			vectorLine.rectTransform.gameObject.SetActive (false);
		}

		private void HandleOnMarkerLocationUpdated(GeoPoint location)
		{
			centerPoint = location;
			redrawFlag = true;
		}

		private void HandleOnBallLocationUpdated(GeoPoint location)
		{
			ballPoint = location;
			redrawFlag = true;
		}
			

		private void HandleOnMapViewUpdated()
		{
			redrawFlag = true;
		}

		private void RedrawLine()
		{
			// Until the own ball marker reports a position, ballPoint stays null and nothing is
			// drawn.
			if (centerPoint == null || ballPoint == null) {
				return;
			}
			var tileSet = (OnlineMapsTileSetControl)mapControlSystem.OnlineMapsControl;
			var locations = new GeoPoint[] {centerPoint, ballPoint};
			VectrosityOnlineMapsDrawUtility.DrawLine (vectorLine, tileSet, locations, 0.00111f);
		}
	}
}
