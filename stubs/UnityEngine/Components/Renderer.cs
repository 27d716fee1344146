// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter: materials (a
// renderer without one has a blank "Diffuse" material, as its art would), enabled, world bounds from
// the mesh; drawing does nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material shared;
        private bool ownsMaterial;

        public Material sharedMaterial
        {
            get
            {
                if (shared == null)
                {
                    shared = new Material(Shader.Find("Diffuse"));
                    shared.name = "Default-Diffuse";
                }
                return shared;
            }
            set
            {
                shared = value;
                ownsMaterial = false;
            }
        }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial || shared == null)
                {
                    Material copy = new Material(sharedMaterial);
                    copy.name = sharedMaterial.name + " (Instance)";
                    shared = copy;
                    ownsMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownsMaterial = true;
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return transform.localToWorldMatrix; }
        }

        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                Vector3 min, max;
                Collider.LocalBoxWorldBounds(transform, local.center, local.size, out min, out max);
                Bounds b = new Bounds(min, Vector3.zero);
                b.Encapsulate(max);
                return b;
            }
        }

        internal virtual Mesh BoundsMesh
        {
            get { return null; }
        }

        internal override void ResetForClone()
        {
            base.ResetForClone();
            // The copy shares the material until it asks for its own.
            ownsMaterial = false;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh
        {
            get
            {
                MeshFilter filter = gameObject.GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Mesh mesh;
        public Transform[] bones = new Transform[0];

        /// <summary>The skinned mesh; a renderer without one has a blank, empty mesh.</summary>
        public Mesh sharedMesh
        {
            get
            {
                if (mesh == null)
                {
                    mesh = new Mesh();
                    mesh.name = name;
                }
                return mesh;
            }
            set { mesh = value; }
        }

        internal override Mesh BoundsMesh
        {
            get { return sharedMesh; }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
