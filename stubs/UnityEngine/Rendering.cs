// Stand-in for the game engine's rendering components (Camera, Light, Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter): state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A perspective camera (60 degrees high), or an orthographic one (orthographicSize above and below its centre at any
    /// depth, as a UI camera), over the whole Screen; it converts points but renders nothing.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        /// <summary>The first enabled, active camera tagged "MainCamera", as the engine finds it; null when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop._objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        public int cullingMask { get; set; } = -1;

        public float nearClipPlane => 0.3f;

        public float farClipPlane => 1000f;

        public float aspect => (float)Screen.width / Screen.height;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>Half the view's height at one unit of depth.</summary>
        private static float HalfHeight => (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Viewport (0..1 across the screen, z = depth in front of the camera) to world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographic ? orthographicSize : HalfHeight * position.z;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographic ? orthographicSize : HalfHeight * local.z;
            if (h == 0f)
            {
                return new Vector3(0.5f, 0.5f, 0f);
            }
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Holds its materials; material makes the renderer's own copy of the shared one, as the engine does.</summary>
    public class Renderer : Component
    {
        private Material _sharedMaterial;
        private bool _ownMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _ownMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    _sharedMaterial = _sharedMaterial == null ? new Material() : (Material)_sharedMaterial.CloneAsset();
                    _ownMaterial = true;
                }
                return _sharedMaterial;
            }
            set
            {
                _sharedMaterial = value;
                _ownMaterial = true;
            }
        }

        public Material[] materials => new[] { material };

        /// <summary>No mesh is measured: an empty box at the object's position.</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
