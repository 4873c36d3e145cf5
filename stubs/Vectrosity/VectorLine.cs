// Stand-in for the Vectrosity line-drawing asset (namespace Vectrosity): not the vendor's code; only what the game calls.
// A line keeps its points, colours and settings and owns a GameObject with a RectTransform (the game parents,
// shows and hides it); drawing renders nothing, as there is no renderer.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum EndCap { Front, Back, Both, Mirror, None }

    public enum Joins { Fill, Weld, None }

    public enum LineType { Continuous, Discrete, Points }

    public class VectorLine
    {
        /// <summary>End caps registered by name with SetEndCap; a line refers to one through endCap.</summary>
        private static readonly Dictionary<string, KeyValuePair<EndCap, Texture2D[]>> endCaps = new Dictionary<string, KeyValuePair<EndCap, Texture2D[]>>();

        private readonly GameObject gameObject;
        private string endCapName;

        public VectorLine(string name, List<Vector3> points, float width)
        {
            this.points3 = points;
            this.gameObject = new GameObject(name, typeof(RectTransform));
            this.rectTransform = this.gameObject.GetComponent<RectTransform>();
        }

        public List<Vector3> points3 { get; set; }
        public List<Color32> colors { get; private set; }
        public Texture texture { get; set; }
        public float textureScale { get; set; }
        public LineType lineType { get; set; }
        public Joins joins { get; set; }
        public bool smoothColor { get; set; }
        public RectTransform rectTransform { get; private set; }
        public Transform drawTransform { get; set; }

        /// <summary>The name of an end cap registered with SetEndCap.</summary>
        public string endCap
        {
            get { return this.endCapName; }
            set
            {
                if (!string.IsNullOrEmpty(value) && !endCaps.ContainsKey(value))
                {
                    Debug.LogError("VectorLine: end cap \"" + value + "\" is not set up");
                    return;
                }
                this.endCapName = value;
            }
        }

        public void SetColors(List<Color32> lineColors)
        {
            this.colors = new List<Color32>(lineColors);
        }

        public void Draw() { }

        public void Draw3D() { }

        public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures)
        {
            endCaps[name] = new KeyValuePair<EndCap, Texture2D[]>(capType, textures);
        }

        /// <summary>Destroys the line's object and clears the caller's reference.</summary>
        public static void Destroy(ref VectorLine line)
        {
            if (line == null)
            {
                return;
            }
            Object.Destroy(line.gameObject);
            line = null;
        }
    }
}
