// Stand-in for Unity's Camera: keeps its settings and projects for real from its transform (the
// screen is the full Screen, or the target texture); Camera.main is the first enabled camera tagged
// "MainCamera".
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        internal Shader replacementShader;
        internal string replacementTag;
        private float fixedAspect;
        private bool aspectSet;

        public static Camera main
        {
            get
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public int pixelWidth
        {
            // Always the whole screen or texture here, since there is no viewport rect. Unity's
            // pixelWidth and pixelHeight cover only the camera's rect.
            get { return targetTexture != null ? targetTexture.texWidth : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.texHeight : Screen.height; }
        }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return aspectSet ? fixedAspect : (float)pixelWidth / pixelHeight; }
            set
            {
                fixedAspect = value;
                aspectSet = true;
            }
        }

        /// <summary>World to camera space (OpenGL convention: the camera looks down -z).</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.identity;
                flip.m22 = -1f;
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            // Only stored: nothing renders in this stub, while Unity then draws the camera's view
            // with the replacement shader.
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }

        /// <summary>Half extents of the view at distance 1 (perspective) or of the box (orthographic).</summary>
        private void HalfExtents(out float hx, out float hy)
        {
            hy = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            hx = hy * aspect;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewport(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        private Vector3 WorldToViewport(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hx, hy;
            HalfExtents(out hx, out hy);
            float scale = orthographic ? 1f : local.z;
            float nx = local.x / (hx * scale);
            float ny = local.y / (hy * scale);
            return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hx, hy;
            HalfExtents(out hx, out hy);
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            float scale = orthographic ? 1f : position.z;
            Vector3 local = new Vector3(nx * hx * scale, ny * hy * scale, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        /// <summary>The ray from the near plane through the viewport point (0..1 on both axes).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float hx, hy;
            HalfExtents(out hx, out hy);
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            Quaternion rot = transform.rotation;
            if (orthographic)
            {
                Vector3 start = transform.position + rot * new Vector3(nx * hx, ny * hy, nearClipPlane);
                return new Ray(start, rot * Vector3.forward);
            }
            Vector3 dir = rot * new Vector3(nx * hx, ny * hy, 1f);
            return new Ray(transform.position + dir * nearClipPlane, dir.normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
        }
    }
}
