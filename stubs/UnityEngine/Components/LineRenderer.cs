// Stand-in for Unity's LineRenderer: keeps its widths and points; drawing does nothing.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        internal float startWidth = 1f;
        internal float endWidth = 1f;
        /// <summary>
        /// Starts with no points, while a new LineRenderer in Unity has two.
        /// </summary>
        internal Vector3[] positions = new Vector3[0];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Vector3[] resized = new Vector3[Math.Max(count, 0)];
            Array.Copy(positions, resized, Math.Min(positions.Length, resized.Length));
            positions = resized;
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        internal override void ResetForClone()
        {
            base.ResetForClone();
            positions = (Vector3[])positions.Clone();
        }
    }
}
