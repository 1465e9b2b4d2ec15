// Stand-in for UnityEngine.UI.BaseMeshEffect, Shadow, Outline and VertexHelper (Unity UI): the mesh
// effects keep their colour and distance; ModifyMesh works on the plain vertex list of a VertexHelper
// (nothing is drawn, and nothing calls it here but the game's own code or a test).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        private Color effectColorValue = new Color(0f, 0f, 0f, 0.5f);
        private Vector2 effectDistanceValue = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return this.effectColorValue; }
            set { this.effectColorValue = value; }
        }

        public Vector2 effectDistance
        {
            get { return this.effectDistanceValue; }
            set { this.effectDistanceValue = value; }
        }

        public virtual void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
            {
                return;
            }
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            this.ApplyShadowZeroAlloc(verts, this.effectColor, 0, verts.Count, this.effectDistance.x, this.effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        // Appends a copy of the vertices [start, end) moved by (x, y) and tinted with the colour.
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end && i < verts.Count; i++)
            {
                UIVertex vertex = verts[i];
                vertex.position = new Vector3(vertex.position.x + x, vertex.position.y + y, vertex.position.z);
                Color32 tint = color;
                tint.a = (byte)(tint.a * verts[i].color.a / 255);
                vertex.color = tint;
                verts.Add(vertex);
            }
        }
    }

    public class Outline : Shadow
    {
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(this.stream);
        }

        public void Clear()
        {
            this.stream.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            this.stream.AddRange(verts);
        }
    }
}
