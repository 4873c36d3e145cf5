// Stand-in for the Vectrosity line-drawing asset (namespace Vectrosity): not the vendor's code; only what the game calls.
// A line keeps its points, colours and settings and owns a GameObject with a RectTransform (the game parents,
// shows and hides it); drawing renders nothing, as there is no renderer.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum EndCap { Back = 1, Mirror = 3 }

    public enum Joins { Weld = 1 }

    public enum LineType { Continuous = 0 }

    public class VectorLine
    {
        /// <summary>The names of the end caps registered with SetEndCap; a line refers to one through endCap.</summary>
        private static readonly HashSet<string> endCaps = new HashSet<string>();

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
                if (!string.IsNullOrEmpty(value) && !endCaps.Contains(value))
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

        /// <summary>Registers the name; the cap's look is not kept, as nothing is drawn.</summary>
        public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures)
        {
            endCaps.Add(name);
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
