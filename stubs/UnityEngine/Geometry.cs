// Stand-in for the game engine's geometry values: Rect, Bounds, LayerMask, Matrix4x4.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size
        {
            get { return extents * 2f; }
            set { extents = value * 0.5f; }
        }

        public Vector3 min => center - extents;

        public Vector3 max => center + extents;

        public bool Intersects(Bounds bounds)
        {
            Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }
    }

    /// <summary>A 4x4 transform matrix (row-major), as Transform.worldToLocalMatrix gives.</summary>
    public struct Matrix4x4
    {
        private readonly float[] _m;

        internal Matrix4x4(Vector3 column0, Vector3 column1, Vector3 column2, Vector3 translation)
        {
            _m = new[]
            {
                column0.x, column1.x, column2.x, translation.x,
                column0.y, column1.y, column2.y, translation.y,
                column0.z, column1.z, column2.z, translation.z,
                0f, 0f, 0f, 1f
            };
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            // A default Matrix4x4 has no array here, so multiplying it throws a
            // NullReferenceException; the engine's default matrix is all zeros and multiplies to a
            // zero vector.
            float[] a = m._m;
            return new Vector4(
                a[0] * v.x + a[1] * v.y + a[2] * v.z + a[3] * v.w,
                a[4] * v.x + a[5] * v.y + a[6] * v.z + a[7] * v.w,
                a[8] * v.x + a[9] * v.y + a[10] * v.z + a[11] * v.w,
                a[12] * v.x + a[13] * v.y + a[14] * v.z + a[15] * v.w);
        }
    }

    public struct LayerMask
    {
        /// <summary>The layers the game names, numbered as a project's layer table would be.</summary>
        private static readonly List<string> _names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            // A name not in the list is appended and gets the next index, so every name maps to
            // some layer; the engine's NameToLayer gives -1 for a name that is not defined.
            int index = _names.IndexOf(layerName);
            if (index < 0)
            {
                _names.Add(layerName);
                index = _names.Count - 1;
            }
            return index;
        }
    }
}
