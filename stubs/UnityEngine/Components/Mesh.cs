// Stand-in for Unity's Mesh and BoneWeight: geometry arrays (copied in and out, as Unity does),
// sub-meshes, bounds; Mesh.CreateCube builds the primitive cube (24 vertices, 12 triangles), which
// Resources.Load("Cube", typeof(Mesh)) gives, as Unity's built-in mesh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a mesh's geometry in private arrays that the accessors copy on every get and set, so a
    /// caller's array never aliases the mesh; assigning null stores an empty array. Setting
    /// triangles folds all sub-meshes into one and then recomputes the bounds from the current
    /// vertices, so the vertices should be set first.
    /// </summary>
    public struct BoneWeight
    {
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
    }

    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private Vector3[] meshNormals = new Vector3[0];
        private Vector2[] meshUv = new Vector2[0];
        private Vector2[] meshUv2 = new Vector2[0];
        private BoneWeight[] meshBoneWeights = new BoneWeight[0];
        private Matrix4x4[] meshBindposes = new Matrix4x4[0];
        private List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Bounds bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = Copy(value); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = Copy(value); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])meshUv2.Clone(); }
            set { meshUv2 = Copy(value); }
        }

        public BoneWeight[] boneWeights
        {
            get { return (BoneWeight[])meshBoneWeights.Clone(); }
            set { meshBoneWeights = Copy(value); }
        }

        public Matrix4x4[] bindposes
        {
            get { return (Matrix4x4[])meshBindposes.Clone(); }
            set { meshBindposes = Copy(value); }
        }

        /// <summary>All sub-meshes' triangles; setting makes one sub-mesh and recalculates the bounds.</summary>
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] t in subMeshes)
                {
                    all.AddRange(t);
                }
                return all.ToArray();
            }
            set
            {
                subMeshes = new List<int[]> { Copy(value) };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])subMeshes[submesh].Clone();
        }

        public void RecalculateBounds()
        {
            if (meshVertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(meshVertices[0], Vector3.zero);
            foreach (Vector3 v in meshVertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        private static T[] Copy<T>(T[] source)
        {
            return source == null ? new T[0] : (T[])source.Clone();
        }

        /// <summary>The primitive cube: side 1 round the origin, 4 vertices a face with its normal and uv.</summary>
        internal static Mesh CreateCube()
        {
            Vector3[] faceNormals = { Vector3.right, new Vector3(-1f, 0f, 0f), Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            Vector3[] verts = new Vector3[24];
            Vector3[] norms = new Vector3[24];
            Vector2[] uvs = new Vector2[24];
            int[] tris = new int[36];
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = faceNormals[f];
                // Two axes spanning the face, ordered so that (u x v) points along n.
                Vector3 u = Math.Abs(n.y) > 0.5f ? new Vector3(n.y, 0f, 0f) : new Vector3(-n.z, 0f, n.x);
                Vector3 v = Vector3.Cross(n, u);
                for (int i = 0; i < 4; i++)
                {
                    float su = (i == 1 || i == 2) ? 0.5f : -0.5f;
                    float sv = i >= 2 ? 0.5f : -0.5f;
                    verts[f * 4 + i] = n * 0.5f + u * su + v * sv;
                    norms[f * 4 + i] = n;
                    uvs[f * 4 + i] = new Vector2(su + 0.5f, sv + 0.5f);
                }
                // Clockwise seen from outside, as Unity winds front faces.
                int b = f * 4;
                int[] quad = { b, b + 2, b + 1, b, b + 3, b + 2 };
                Array.Copy(quad, 0, tris, f * 6, 6);
            }
            Mesh mesh = new Mesh();
            mesh.name = "Cube";
            mesh.vertices = verts;
            mesh.normals = norms;
            mesh.uv = uvs;
            mesh.triangles = tris;
            // Skinned whole to one bone with no bind offset, so it also serves a skinned placeholder body.
            BoneWeight[] weights = new BoneWeight[24];
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i].weight0 = 1f;
            }
            mesh.boneWeights = weights;
            mesh.bindposes = new[] { Matrix4x4.identity };
            return mesh;
        }
    }
}
