using UnityEngine;

/// <summary>
/// Creates a simple heavy rain effect.
/// 
/// It works by moving a box downwards and showing pre-generated rain meshes within it (and reusing
/// the box as it falls below its height) to produce the effect of endless rain.
/// </summary>
public class RainBox : MonoBehaviour
{
    public float areaSizeX = 10f;			// Area where rain is generated is a box...
    public float areaSizeZ = 5f;			// ... much like this one
    public float areaHeight = 10f;		// Height from which rain falls before re-use
    /// <summary>
    /// Starting height, taken in Start, used as the reference for resetting the box.
    /// </summary>
    float areaY;
    public float fallingSpeed = 23f;	// Speed of falling
    public float particleSize = 0.2f;	// Size of the rain drops
    public float flakeRandom = 0.1f;		// Some randomness in the appearance of rain drops
    public int numberOfParticles = 100;		// how many particles we'll have at the same time
    public bool generateNewAssetsOnStart = false;
    public Mesh[] preGennedMeshes;
    Transform myTransform;

    /// <summary>
    /// Each drop is a quad of 4 vertices and 6 indices; 100 particles give 400 vertices and 600
    /// indices.
    /// </summary>
    Mesh CreateMesh()
    {
        Mesh mesh = new Mesh();

        Vector3 right = transform.right;
        Vector3 up = Vector3.up;

        int particles = numberOfParticles;

        // generate geometry
        Vector3[] vertices = new Vector3[4 * particles];
        Vector2[] uv = new Vector2[4 * particles];		// UV flakes
        Vector2[] uv2 = new Vector2[4 * particles];		// random offsets
        Vector3[] normals = new Vector3[4 * particles];
        int[] triangles = new int[6 * particles];

        for (int i = 0; i < particles; i++)
        {
            // position of the flake
            Vector3 position = new Vector3();

            // position
            position.x = areaSizeX * (Random.value - 0.5f);
            // Drops are spread around the origin, half the area to each side.
            position.y = areaHeight * (Random.value - 0.5f);
            position.z = areaSizeZ * (Random.value - 0.5f);

            // some random value per flake
            float random = Random.value;

            // indices
            int vi = i * 4;
            int ti = i * 6;

            // Half-width and half-height of a drop; with particleSize 0.2 the half-width is 0.043
            // and the half-height 0.2 to 0.3 with flakeRandom 0.1.
            float x = 0.215f * particleSize;
            float y = 0.0f;
            float z = particleSize + random * flakeRandom;

            // generate vertices
            vertices[vi + 0] = position - right * (x + y) - up * z;
            vertices[vi + 1] = position + right * (x + y) - up * z;
            vertices[vi + 2] = position + right * (x) + up * z;
            vertices[vi + 3] = position - right * (x) + up * z;

            // normals face the camera
            normals[vi + 0] = -transform.forward;
            normals[vi + 1] = -transform.forward;
            normals[vi + 2] = -transform.forward;
            normals[vi + 3] = -transform.forward;

            // generate UV
            uv[vi + 0] = new Vector2(0, 0);
            uv[vi + 1] = new Vector2(1, 0);
            uv[vi + 2] = new Vector2(1, 1);
            uv[vi + 3] = new Vector2(0, 1);

            // generate UV2
            uv2[vi + 0] = new Vector2(Random.Range(-2, 2) * 4, Random.Range(-1, 1) * 1);
            uv2[vi + 1] = new Vector2(uv2[vi].x, uv2[vi].y);
            uv2[vi + 2] = new Vector2(uv2[vi].x, uv2[vi].y);
            uv2[vi + 3] = new Vector2(uv2[vi].x, uv2[vi].y);

            // generate triangles per flake
            triangles[ti + 0] = vi + 0;
            triangles[ti + 1] = vi + 1;
            triangles[ti + 2] = vi + 2;
            triangles[ti + 3] = vi + 0;
            triangles[ti + 4] = vi + 2;
            triangles[ti + 5] = vi + 3;
        }

        // assign geometry
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uv;
        mesh.uv2 = uv2;

        // note: there's no point calling Optimize() at run time since
        // that greatly inflates the amount of time taken to produce anything

        mesh.RecalculateBounds();
        return mesh;
    }

    int meshIndex;
    /// <summary>
    /// Hands out meshes in turn; the array needs at least one mesh or the modulo throws.
    /// </summary>
    public Mesh GetPreGennedMesh()
    {
        return preGennedMeshes[meshIndex++ % preGennedMeshes.Length];
    }

    void InitMesh()
    {
    }

    private void OnDrawGizmos()
    {
    }
    MeshFilter meshFilter;
    // Use this for initialization
    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();
        // Shared, so the mesh is used as is, not copied.
        meshFilter.sharedMesh = GetPreGennedMesh();
        myTransform = transform;

        areaY = transform.position.y;

        InitMesh();
    }

    // Update is called once per frame
    void Update()
    {
        myTransform.position -= Vector3.up * Time.deltaTime * fallingSpeed;

        // check if we've moved below the downward limit
        if (myTransform.position.y + areaHeight < areaY)
        {
            meshFilter.sharedMesh = GetPreGennedMesh();
            // reset position
            myTransform.position += Vector3.up * areaHeight * 1;
        }
    }
}
