/*
 * Computes a BoxCollider's world corners four ways: the first three project them onto XZ, and
 * GetCorners3 keeps full 3D points. Start caches the collider on this object, and every Update
 * draws the GetCorners3 outline in red and logs its first corner, so Update needs a BoxCollider
 * found by Start.
 */
using UnityEngine;

public class TestCollider : MonoBehaviour
{
    private BoxCollider m_BoxCollider;

    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <param name="center">
    /// Center.
    /// </param>
    /// <returns>
    /// The corners.
    /// </returns>
    public static VectorXZ[] GetCorners(BoxCollider boxCollider, out VectorXZ center)
    {
        Transform _trans = boxCollider.transform;
        center = _trans.TransformPoint(boxCollider.center);
        Matrix4x4 _local = _trans.localToWorldMatrix;
        // Clearing the translation column leaves rotation and scale, so MultiplyPoint3x4 turns a
        // local half-extent into a world offset from the centre.
        _local.SetColumn(3, new Vector4(0, 0, 0, 1));
        Vector3 _offset = boxCollider.size / 2.0f;
        VectorXZ _side1 = _local.MultiplyPoint3x4(_offset);

        _offset.x = -_offset.x;
        VectorXZ _side2 = _local.MultiplyPoint3x4(_offset);
        // Half-diagonals within 0.1 units of each other on XZ mean flipping x only changed height,
        // as when the box is turned 90 degrees about Z and local x points up; y is flipped
        // instead, and if that also collapses, z.
        if ((_side1 - _side2).sqrMagnitude < 0.01f)
        {
            _offset.x = -_offset.x;
            _offset.y = -_offset.y;
            _side2 = _local.MultiplyPoint3x4(_offset);
            if ((_side1 - _side2).sqrMagnitude < 0.01f)
            {
                _offset.y = -_offset.y;
                _offset.z = -_offset.z;
                _side2 = _local.MultiplyPoint3x4(_offset);
            }
        }

        // Adding and subtracting the two half-diagonals gives corners in order around the
        // rectangle.
        return new[]
                   {
                       new VectorXZ(center.x + _side1.x, center.z + _side1.z),
                       new VectorXZ(center.x + _side2.x, center.z + _side2.z),
                       new VectorXZ(center.x - _side1.x, center.z - _side1.z),
                       new VectorXZ(center.x - _side2.x, center.z - _side2.z)
                   };
    }

    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <param name="center">
    /// Center.
    /// </param>
    /// <returns>
    /// The corners 1.
    /// </returns>
    public static VectorXZ[] GetCorners1(BoxCollider boxCollider, out VectorXZ center)
    {
        Transform _trans = boxCollider.transform;
        center = _trans.TransformPoint(boxCollider.center);
        // Size is scaled by localScale before TransformDirection, which applies rotation only.
        Vector3 _offset = Vector3.Scale(boxCollider.size, _trans.localScale) / 2.0f;
        Vector3 _side1 = _trans.TransformDirection(_offset);
        _offset.x = -_offset.x;
        Vector3 _side2 = _trans.TransformDirection(_offset);

        return new[]
                   {
                       new VectorXZ(center.x + _side1.x, center.z + _side1.z),
                       new VectorXZ(center.x + _side2.x, center.z + _side2.z),
                       new VectorXZ(center.x - _side1.x, center.z - _side1.z),
                       new VectorXZ(center.x - _side2.x, center.z - _side2.z)
                   };
    }

    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <param name="centerXZ">
    /// Center.
    /// </param>
    /// <returns>
    /// The corners 2.
    /// </returns>
    public static VectorXZ[] GetCorners2(BoxCollider boxCollider, out VectorXZ centerXZ)
    {
        Transform _trans = boxCollider.transform;
        Vector3 _center = boxCollider.center;
        centerXZ = _trans.TransformPoint(boxCollider.center);
        Vector3 _offset = Vector3.Scale(boxCollider.size, _trans.localScale) / 2.0f;
        _trans.TransformDirection(_offset);
        _offset.x = -_offset.x;
        _trans.TransformDirection(_offset);

        // Each offset halves the size with y always positive, so the points are the corners of the
        // box's local top face; TransformPoint then applies position, rotation and scale.
        Vector3 _side11 = Vector3.Scale(boxCollider.size, new Vector3(0.5f, 0.5f, 0.5f));
        Vector3 _side22 = Vector3.Scale(boxCollider.size, new Vector3(0.5f, 0.5f, -0.5f));
        Vector3 _side33 = Vector3.Scale(boxCollider.size, new Vector3(-0.5f, 0.5f, -0.5f));
        Vector3 _side44 = Vector3.Scale(boxCollider.size, new Vector3(-0.5f, 0.5f, 0.5f));

        return new[]
                   {
                       new VectorXZ(_trans.TransformPoint(_center + _side11)),
                       new VectorXZ(_trans.TransformPoint(_center + _side22)), 
                       new VectorXZ(_trans.TransformPoint(_center + _side33)), 
                       new VectorXZ(_trans.TransformPoint(_center + _side44))
                   };
    }

    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <returns>
    /// The corners 3.
    /// </returns>
    public static Vector3[] GetCorners3(BoxCollider boxCollider)
    {
        Transform _trans = boxCollider.transform;
        Vector3 _center = boxCollider.center;

        Vector3 _offset = Vector3.Scale(boxCollider.size, _trans.localScale) / 2.0f;
        _trans.TransformDirection(_offset);
        _offset.x = -_offset.x;
        _trans.TransformDirection(_offset);

        // Like GetCorners2, but the world points keep their height so they can be drawn.
        Vector3 _side11 = Vector3.Scale(boxCollider.size, new Vector3(0.5f, 0.5f, 0.5f));
        Vector3 _side22 = Vector3.Scale(boxCollider.size, new Vector3(0.5f, 0.5f, -0.5f));
        Vector3 _side33 = Vector3.Scale(boxCollider.size, new Vector3(-0.5f, 0.5f, -0.5f));
        Vector3 _side44 = Vector3.Scale(boxCollider.size, new Vector3(-0.5f, 0.5f, 0.5f));

        return new[]
                   {
                       _trans.TransformPoint(_center + _side11),
                       _trans.TransformPoint(_center + _side22), 
                       _trans.TransformPoint(_center + _side33), 
                       _trans.TransformPoint(_center + _side44)
                   };
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        m_BoxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Updates this instance.
    /// </summary>
    private void Update()
    {
        Vector3[] _array = GetCorners3(m_BoxCollider);
        Debug.Log(_array[0].ToString());

        for (int _i = 0; _i < 4; _i++)
        {
            // (_i + 1) % 4 joins the last corner back to the first; DrawLine shows lines for one
            // frame, so Update redraws them.
            Debug.DrawLine(_array[_i], _array[(_i + 1) % 4], Color.red);
        }
    }
}
