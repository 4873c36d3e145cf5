/*
 * Defines a fixed set of shared marker styles, each bundling an icon texture name, a layer number,
 * a scale factor, an anchor alignment, a collision flag and an optional factory for per-marker
 * components. The constructor is private, so the static readonly instances are the only styles
 * that exist, and callers pick among them rather than building new ones. Map code reads the
 * getters to place and size a marker, and calls CreateComponents once per marker to get component
 * objects bound to that marker.
 */
using System;
using Braravex.Engine.Map;

namespace Braravex.SUG.Map
{
	/// <summary>
	/// Describes how a kind of map marker is drawn: its icon, layer, scale, alignment and extra components
	/// </summary>
	public sealed class MarkerType
	{
		/// <summary>
		/// Bare texture name only; IconPath prepends the marker texture folder on every read.
		/// </summary>
		private readonly string iconName;
		private readonly int layer;
		private readonly float scaleModifier;
		private readonly OnlineMapsAlign alignment;
		private readonly bool isCollisionEnabled;
		/// <summary>
		/// Optional factory; null means the type has no extra components, which CreateComponents
		/// turns into an empty array rather than null.
		/// </summary>
		private readonly Func<Marker, MarkerComponent[]> createComponents;
		
		/// <summary>
		/// When the last two arguments are left out, collision is enabled and no component factory
		/// is set.
		/// </summary>
		private MarkerType(string iconName, int layer, float scaleModifier, OnlineMapsAlign alignment, bool isCollisionEnabled = true, Func<Marker, MarkerComponent[]> createComponents = null)
		{
			this.iconName = iconName;
			this.layer = layer;
			this.scaleModifier = scaleModifier;
			this.alignment = alignment;
			this.isCollisionEnabled = isCollisionEnabled;
			this.createComponents = createComponents;
		}
		
		/// <summary>
		/// Both GPS markers use the largest layer value in this set, 100000, and have collision
		/// turned off.
		/// </summary>
		public static readonly MarkerType GPS_MARKER = new MarkerType("T_GPS_Marker", 100000, 0.2f, OnlineMapsAlign.Center, false, null);
		public static readonly MarkerType GPS_MARKER_BALL = new MarkerType("T_GPS_Marker_Ball", 100000, 0.2f, OnlineMapsAlign.Center, false, null);
		/// <summary>
		/// The three ball types with a factory build a new BallLineRendererMarkerComponent each
		/// time the factory runs, so each marker gets its own component instance.
		/// </summary>
		public static readonly MarkerType GOLF_BALL = new MarkerType("T_Ball", 91000, 0.2f, OnlineMapsAlign.Center, false, marker => new MarkerComponent[] { new BallLineRendererMarkerComponent(marker, 40, 50) });
		public static readonly MarkerType GOLF_BALL_OTHER_PLAYER = new MarkerType("T_Ball", 91000, 0.2f, OnlineMapsAlign.Center, false, marker => new MarkerComponent[] { new BallLineRendererMarkerComponent(marker, 40, 50) });
		public static readonly MarkerType GOLF_BALL_OTHER_PLAYER_ALPHA = new MarkerType("T_Ball_Alpha", 50000, 0.2f, OnlineMapsAlign.Center, false, marker => new MarkerComponent[] { new BallLineRendererMarkerComponent(marker, 40, 50) });
		/// <summary>
		/// Same icon and layer as GOLF_BALL but drawn at twice the scale (0.4 against 0.2), with
		/// collision on and no components.
		/// </summary>
		public static readonly MarkerType GOLF_BALL_TM_OWN = new MarkerType("T_Ball", 91000, 0.4f, OnlineMapsAlign.Center, true, null);
		public static readonly MarkerType PLAYER_AVATAR_FRIEND = new MarkerType("T_Player_Avatar_Friend", 41000, 0.2f, OnlineMapsAlign.Center, true, null);
		public static readonly MarkerType PLAYER_AVATAR = new MarkerType("T_Player_Avatar", 40000, 0.2f, OnlineMapsAlign.Center, true, null);
		/// <summary>
		/// Sits one layer value above POWERUP_STATIC and the hole types (60001 against 60000).
		/// </summary>
		public static readonly MarkerType POWERUP_SMART = new MarkerType("T_Powerup_Smart", 60001, 0.2f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType POWERUP_STATIC = new MarkerType("T_Powerup_Club", 60000, 0.2f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_FINAL = new MarkerType("T_Hole_Final", 60000, 0.25f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_FINAL_SELECTED = new MarkerType("T_Hole_Final_Selected", 60000, 0.25f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_FINAL_SELECTED_DR = new MarkerType("T_Hole_Final_Selected_DR", 60000, 0.25f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_FINAL_COMPLETED = new MarkerType("T_Hole_Final_Completed", 60000, 0.25f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_SELECTED = new MarkerType("T_Hole_Selected", 60000, 0.2f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_COMPLETED = new MarkerType("T_Hole_Completed", 60000, 0.2f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE_SELECTED_DR = new MarkerType("T_Hole_Selected_DR", 60000, 0.2f, OnlineMapsAlign.Bottom, true, null);
		public static readonly MarkerType HOLE = new MarkerType("T_Hole", 60000, 0.2f, OnlineMapsAlign.Bottom, true, null);
		/// <summary>
		/// Shares the ball icon but uses layer 50000, no collision and no line component.
		/// </summary>
		public static readonly MarkerType GOLF_BALL_GHOST = new MarkerType("T_Ball", 50000, 0.2f, OnlineMapsAlign.Center, false, null);
		
		/// <summary>
		/// Rebuilt on each read; for example HOLE yields Images/Textures/MapMarkers/T_Hole.
		/// </summary>
		public string IconPath
		{
			get { return "Images/Textures/MapMarkers/" + iconName; }
		}
		
		public int Layer
		{
			get { return layer; }
		}
		
		public float ScaleModifier
		{
			get { return scaleModifier; }
		}
		
		public OnlineMapsAlign Alignment
		{
			get { return alignment; }
		}
		
		public bool IsCollisionEnabled
		{
			get { return isCollisionEnabled; }
		}
		
		public override string ToString()
		{
			return string.Format("[MarkerType: IconPath={0}]", IconPath);
		}
		
		/// <summary>
		/// Returns a new empty array when no factory is set, so callers can iterate the result
		/// without a null check.
		/// </summary>
		public MarkerComponent[] CreateComponents(Marker marker)
		{
			if (createComponents == null)
			{
				return new MarkerComponent[0];
			}
			return createComponents(marker);
		}
	}
}
