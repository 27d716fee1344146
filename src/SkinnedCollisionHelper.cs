/*
 * Finds which part of an animated mesh a ray hits or a region name points to, working on posed
 * vertices instead of a collider. UpdateSkine poses the shared mesh in world space from the
 * current bones. RayCast tests a world-space ray against every triangle of that pose and
 * interpolates the UV at each hit. FindRegionByTextureCoordinate turns a UV into a region name by
 * sampling mMapTexture and taking the nearest listed colour. Awake fills the region list and Start
 * caches the mesh arrays, so ray and position queries need Start to have run.
 */
using UnityEngine;
public class SkinnedCollisionHelper : MonoBehaviour
{
	[System.Serializable]
	public class Reigon
	{
		public string nameBody = "Empty";

		public Color ColorMask = Color.black;

		public Reigon(string _nameBody, Color _ColorMask)
		{
			nameBody = _nameBody;
			ColorMask = _ColorMask;
		}

		public Reigon()
		{
		}
	}

	/// <summary>
	/// One ray-triangle hit in world space; m_Normal is the raw cross product of the triangle's
	/// edges, not unit length, and texCoord is the UV interpolated at the hit.
	/// </summary>
	public struct HitInfo
	{
		public Vector3 m_Point;

		public Vector3 m_Normal;

		public Vector2 texCoord;

		public float m_Distance;
	}

	public Texture2D mMapTexture;

	private BoneWeight[] _boneWeights;

	private int _subMeshCount;

	private int[][] _trianlge;

	private Matrix4x4[] _bindposes;

	private Mesh _mesh;

	private SkinnedMeshRenderer _smr;

	private MeshCollider _meshCollider;

	private Transform[] _bounds;

	private Vector2[] _uvs;

	private Vector3[] _skinnVertices;

	private Vector3[] _vertices;

	[SerializeField]
	private System.Collections.Generic.List<Reigon> m_ListReigon = new System.Collections.Generic.List<Reigon>();

	/// <summary>
	/// Frame of the last UpdateSkine, so RayCast poses the mesh at most once per frame.
	/// </summary>
	private int m_UpdateFrame = -1;

	private System.Collections.Generic.List<HitInfo> m_HitInfo = new System.Collections.Generic.List<HitInfo>();

	private void Awake()
	{
		InitRegionData();
	}

	/// <summary>
	/// Returns the entry nearest to color by squared RGB distance, ignoring alpha; a tie keeps the
	/// earlier entry and an empty list gives -1. A sample of (0.9, 0.1, 0.1) is 0.03 from (1, 0, 0)
	/// and 1.63 from (0, 1, 0), so red wins.
	/// </summary>
	private int FindRegionByColorMask(Color color, System.Collections.Generic.List<Reigon> lis)
	{
		int result = -1;
		float minSqrDistance = float.MaxValue;
		Vector3 difference = Vector3.zero;
		for (int i = 0; i < lis.Count; i++)
		{
			difference.x = lis[i].ColorMask.r - color.r;
			difference.y = lis[i].ColorMask.g - color.g;
			difference.z = lis[i].ColorMask.b - color.b;
			if (difference.sqrMagnitude < minSqrDistance)
			{
				minSqrDistance = difference.sqrMagnitude;
				result = i;
			}
		}
		return result;
	}

	public string FindRegionByTextureCoordinate(Vector2 texCoord)
	{
		Color pixelBilinear = mMapTexture.GetPixelBilinear(texCoord.x, texCoord.y);
		int regionIndex = FindRegionByColorMask(pixelBilinear, m_ListReigon);
		if (regionIndex != -1)
		{
			return m_ListReigon[regionIndex].nameBody;
		}
		// Reached only when the region list is empty, since any non-empty list yields an index.
		return "Body";
	}

	/// <summary>
	/// Poses the mesh on every call, then returns the world position of the first vertex, in vertex
	/// order, whose UV maps to RegnoName; this samples the texture once per vertex until a match
	/// and gives false with a zero vector if none match.
	/// </summary>
	public bool FindRegionPos(string RegnoName, out Vector3 force)
	{
		UpdateSkine();
		force = Vector3.zero;
		for (int i = 0; i < _skinnVertices.Length; i++)
		{
			if (FindRegionByTextureCoordinate(_uvs[i]) == RegnoName)
			{
				force = _skinnVertices[i];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Caches the bind-pose data, bones, per-submesh triangle lists and UVs once and sizes
	/// _skinnVertices to the vertex count; needs a SkinnedMeshRenderer on this GameObject.
	/// </summary>
	private void InitMeshInfo()
	{
		Mesh sharedMesh = _smr.sharedMesh;
		_vertices = sharedMesh.vertices;
		_bindposes = sharedMesh.bindposes;
		_boneWeights = sharedMesh.boneWeights;
		_bounds = _smr.bones;
		_subMeshCount = sharedMesh.subMeshCount;
		_trianlge = new int[_subMeshCount][];
		for (int i = 0; i < _subMeshCount; i++)
		{
			_trianlge[i] = sharedMesh.GetTriangles(i);
		}
		_uvs = sharedMesh.uv;
		_skinnVertices = new Vector3[_vertices.Length];
	}

	private void InitRegionData()
	{
		// A list already filled in the Inspector is kept; these defaults apply only when it is
		// empty, picked by whether the GameObject name contains XNF_XNF.
		if (m_ListReigon.Count != 0)
		{
			return;
		}
		m_ListReigon.Clear();
		if (gameObject.name.Contains("XNF_XNF"))
		{
			m_ListReigon.Add(new Reigon("Lung", new Color(0f, 0f, 1f)));
			m_ListReigon.Add(new Reigon("Heart", new Color(1f, 0f, 0f)));
			m_ListReigon.Add(new Reigon("Brain", new Color(0f, 1f, 0f)));
		}
		else
		{
			m_ListReigon.Add(new Reigon("Leg", new Color(0f, 1f, 1f)));
			m_ListReigon.Add(new Reigon("Head", new Color(0f, 1f, 0f)));
			m_ListReigon.Add(new Reigon("Body", new Color(1f, 0f, 0f)));
			m_ListReigon.Add(new Reigon("Antler", new Color(1f, 0f, 1f)));
			m_ListReigon.Add(new Reigon("Neck", new Color(1f, 1f, 0f)));
			m_ListReigon.Add(new Reigon("Tail", new Color(0f, 0f, 1f)));
		}
	}

	/// <summary>
	/// Möller–Trumbore test against the posed vertices, so the ray must be in world space. Every
	/// front-facing hit across all submeshes is appended unsorted, and since the list is not
	/// cleared, true comes back whenever it ends non-empty, including entries passed in.
	/// </summary>
	public bool RayCast(Ray ray, ref System.Collections.Generic.List<HitInfo> list)
	{
		// Set in Start, so this returns false until Start has run.
		if (_smr == null)
		{
			return false;
		}
		if (m_UpdateFrame != Time.frameCount)
		{
			UpdateSkine();
		}
		Vector3 origin = ray.origin;
		Vector3 direction = ray.direction;
		for (int i = 0; i < _subMeshCount; i++)
		{
			int indexCount = _trianlge[i].Length;
			for (int j = 0; j < indexCount; j += 3)
			{
				int index0 = _trianlge[i][j];
				int index1 = _trianlge[i][j + 1];
				int index2 = _trianlge[i][j + 2];
				Vector3 v0 = _skinnVertices[index0];
				Vector3 v1 = _skinnVertices[index1];
				Vector3 v2 = _skinnVertices[index2];
				Vector3 edge1 = v1 - v0;
				Vector3 edge2 = v2 - v0;
				Vector3 normal = Vector3.Cross(edge1, edge2);
				if (normal.x == 0f && normal.y == 0f && normal.z == 0f)
				{
					continue;
				}
				// Only faces whose normal points against the ray are tested; edge-on and back
				// faces are skipped.
				float facing = Vector3.Dot(direction, normal);
				if (!(facing < 0f))
				{
					continue;
				}
				Vector3 tvec;
				Vector3 pvec = Vector3.Cross(direction, edge2);
				float det = Vector3.Dot(edge1, pvec);
				if (det > 0f)
				{
					tvec = origin - v0;
				}
				else
				{
					tvec = v0 - origin;
					det -= det;
				}
				if (det < 0.00001f)
				{
					continue;
				}
				float u = Vector3.Dot(tvec, pvec);
				// u, v and u + v are compared against det instead of 1 so the division waits until
				// a hit is confirmed.
				if (!(u < 0f) && !(u > det))
				{
					Vector3 qvec = Vector3.Cross(tvec, edge1);
					float v = Vector3.Dot(direction, qvec);
					if (!(v < 0f) && !(v + u > det))
					{
						// After scaling by 1/det, distance is the distance along direction, and u
						// and v are the weights of the second and third vertices.
						float distance = Vector3.Dot(edge2, qvec);
						// A triangle met behind the ray's origin is no hit.
						if (distance < 0f)
						{
							continue;
						}
						float invDet = 1f / det;
						distance *= invDet;
						u *= invDet;
						v *= invDet;
						Vector3 point = origin + distance * direction;
						HitInfo item = default(HitInfo);
						item.m_Distance = Vector3.Distance(point, origin);
						item.m_Normal = normal;
						item.m_Point = point;
						// Barycentric blend: with u = 0.25 and v = 0.5 the first vertex weighs
						// 0.25, the second 0.25 and the third 0.5.
						item.texCoord.x = _uvs[index0].x + (_uvs[index1].x - _uvs[index0].x) * u + (_uvs[index2].x - _uvs[index0].x) * v;
						item.texCoord.y = _uvs[index0].y + (_uvs[index1].y - _uvs[index0].y) * u + (_uvs[index2].y - _uvs[index0].y) * v;
						list.Add(item);
					}
				}
			}
		}
		if (list.Count == 0)
		{
			return false;
		}
		return true;
	}

	private void Start()
	{
		_smr = GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		_meshCollider = GetComponent(typeof(MeshCollider)) as MeshCollider;
		InitMeshInfo();
	}

	/// <summary>
	/// Linear blend skinning: each vertex goes through the bind pose and then the current world
	/// transform of each influencing bone, summed by weight, so weights 0.75 and 0.25 give 0.75 of
	/// one pose plus 0.25 of the other. Weights at or below 0.00001 are skipped without
	/// renormalising, so a vertex with none above that ends at the world origin.
	/// </summary>
	private void UpdateSkine()
	{
		for (int i = 0; i < _vertices.Length; i++)
		{
			_skinnVertices[i] = new Vector3(0f, 0f, 0f);
			BoneWeight boneWeight = _boneWeights[i];
			Vector3 position;
			if (Mathf.Abs(boneWeight.weight0) > 0.00001f)
			{
				position = _bindposes[boneWeight.boneIndex0].MultiplyPoint3x4(_vertices[i]);
				Vector3 worldPosition = _bounds[boneWeight.boneIndex0].transform.localToWorldMatrix.MultiplyPoint3x4(position);
				_skinnVertices[i] += worldPosition * boneWeight.weight0;
			}
			if (Mathf.Abs(boneWeight.weight1) > 0.00001f)
			{
				position = _bindposes[boneWeight.boneIndex1].MultiplyPoint3x4(_vertices[i]);
				Vector3 worldPosition = _bounds[boneWeight.boneIndex1].transform.localToWorldMatrix.MultiplyPoint3x4(position);
				_skinnVertices[i] += worldPosition * boneWeight.weight1;
			}
			if (Mathf.Abs(boneWeight.weight2) > 0.00001f)
			{
				position = _bindposes[boneWeight.boneIndex2].MultiplyPoint3x4(_vertices[i]);
				Vector3 worldPosition = _bounds[boneWeight.boneIndex2].transform.localToWorldMatrix.MultiplyPoint3x4(position);
				_skinnVertices[i] += worldPosition * boneWeight.weight2;
			}
			if (Mathf.Abs(boneWeight.weight3) > 0.00001f)
			{
				position = _bindposes[boneWeight.boneIndex3].MultiplyPoint3x4(_vertices[i]);
				Vector3 worldPosition = _bounds[boneWeight.boneIndex3].transform.localToWorldMatrix.MultiplyPoint3x4(position);
				_skinnVertices[i] += worldPosition * boneWeight.weight3;
			}
		}
		m_UpdateFrame = Time.frameCount;
	}
}
