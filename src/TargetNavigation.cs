/*
 * Steers an Animal toward the player camera around obstacles on layer 10. ToLast sphere-casts
 * toward the camera: on a clear line the camera is the waypoint, otherwise a corner of the
 * blocking box is picked through GetNextPoint, GetColiderPoint and GetCorners. CalculateDirection
 * returns a capped step toward the current aim, then calls UpdateNav to decide whether to cast
 * again. The waypoint, its XZ direction when chosen and the direct flag carry state between calls.
 */
using UnityEngine;

/// <summary>
/// 目标点导航.
/// </summary>
public class TargetNavigation : Navigation
{
    private int m_EndLayerIndex;

    private int m_StartLayerIndex;

    private Node m_TargetNaviNode;

    private Node[] m_TargetNaviPath;

    /// <summary>
    /// 目标点.
    /// </summary>
    private Vector3 m_TargetPosition;

    /// <summary>
    /// 导航点.
    /// </summary>
    private Vector3 m_TargetPositionNav;

    /// <summary>
    /// 当前导航点.
    /// </summary>
    private Vector3 m_TargetPositionTemp;

    /// <summary>
    /// Direction from the animal to the waypoint when the waypoint was set; UpdateNav compares it
    /// with the current direction.
    /// </summary>
    private VectorXZ m_TargetPositionTempXZ = VectorXZ.zero;

    /// <summary>
    /// True while the camera itself is the waypoint.
    /// </summary>
    private bool m_TargetPositionToLast = true;

    /// <summary>
    /// Target Navigation Point Collider Layer.
    /// </summary>
    private int m_TargetPositionToLastLayer = 1 << 10;

    private VectorXZ m_TargetPositionXZ;

    /// <summary>
    /// Initializes a new instance of the <see cref="TargetNavigation"/> class.
    /// </summary>
    /// <param name="animal">
    /// Animal.
    /// </param>
    public TargetNavigation(Animal animal)
    {
        // Camera position fixed at construction; GetColiderPoint ranks corners against it, while
        // other methods read the live TargetPosition.
        m_TargetPosition = TargetPosition;
        m_TargetPositionTempXZ = TargetPosition - animal.Position;
        m_TargetPositionToLast = ToLast(animal);
    }

    /// <summary>
    /// Gets the node.
    /// </summary>
    /// <value>
    /// The node.
    /// </value>
    public Node TargetNode
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <value>
    /// The position.
    /// </value>
    public Vector3 TargetPosition
    {
        get
        {
            return SingletonUnity<PlayerCamera>.Instance.transform.position;
        }
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <value>
    /// The position.
    /// </value>
    public Vector3 TargetPositionNav
    {
        get
        {
            return m_TargetPositionTemp;
        }
    }

    /// <summary>
    /// 方向计算，这里导航点作为方向点.
    /// </summary>
    /// <param name="animal">Animal.</param>
    /// <returns>Vector XZ.</returns>
    public VectorXZ CalculateDirection(Animal animal)
    {
        VectorXZ _dire = VectorXZ.zero;

        // The flag comes from the previous UpdateNav, so a waypoint change made below only shows
        // in the next call.
        if (m_TargetPositionToLast)
        {
            _dire = new VectorXZ(TargetPosition - animal.Position);
        }
        else
        {
            _dire = new VectorXZ(m_TargetPositionTemp - animal.Position);
        }

        UpdateNav(animal);

        // Long vectors are cut to length 1 and short ones kept: (3,4) becomes (0.6,0.8), but
        // (0.3,0.4) is returned as is, so the step shrinks near the aim.
        if (_dire.sqrMagnitude > 1.0f)
        {
            return _dire.normalized;
        }

        return _dire;
    }

    /// <summary>
    /// Gets the next point.
    /// </summary>
    /// <returns>
    /// The next point.
    /// </returns>
    /// <param name="animal">
    /// Animal.
    /// </param>
    /// <param name="collider">
    /// Collider.
    /// </param>
    public Vector3 GetNextPoint(Animal animal, Collider collider)
    {
        // Only a box yields a corner; any other collider makes the camera the waypoint, though
        // ToLast still returns false.
        BoxCollider _collider = collider as BoxCollider;
        if (_collider != null)
        {
            return GetColiderPoint(animal, _collider);
        }

        return TargetPosition;
    }

    /// <param name="animal">
    /// Animal.
    /// </param>
    /// <returns>
    /// Whether the target can be reached directly.
    /// </returns>
    private bool ToLast(Animal animal)
    {
        RaycastHit _hitinfo;
        Vector3 _dir = TargetPosition - animal.Position;
        float _distance = _dir.magnitude;

        // The cast starts 0.8 of CollideRadius above the animal, uses a sphere of 0.8 times Radius
        // and stops at the camera's distance.
        Ray _ray = new Ray(
            animal.Position + animal.CollideRadius * Vector3.up * 0.8f, _dir);
        if (Physics.SphereCast(
            _ray, animal.Radius * 0.8f, out _hitinfo, _distance, m_TargetPositionToLastLayer))
        {
            // A hit within 0.5 units of the cast start counts as a clear line.
            if (_hitinfo.distance < 0.5f)
            {
                m_TargetPositionTemp = TargetPosition;
                m_TargetPositionTempXZ = new VectorXZ(_dir);
                return true;
            }
            else
            {
                m_TargetPositionTemp = GetNextPoint(animal, _hitinfo.collider);
                m_TargetPositionTempXZ = new VectorXZ(m_TargetPositionTemp - animal.Position);
                return false;
            }
        }
        else
        {
            m_TargetPositionTemp = TargetPosition;
            m_TargetPositionTempXZ = new VectorXZ(_dir);
            return true;
        }
    }

    /// <param name="animal">
    /// Animal.
    /// </param>
    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <returns>
    /// The colider point.
    /// </returns>
    private Vector3 GetColiderPoint(Animal animal, BoxCollider boxCollider)
    {
        // Corners are pushed out by 1.1 times the animal radius, keeping the waypoint clear of the
        // box.
        VectorXZ[] _corners = GetCorners(boxCollider, animal.Radius * 1.1f);
        VectorXZ _posXZ = animal.Position;
        float _angle = float.MaxValue;
        int _minIndex = -1;
        for (int _i = 0; _i < 4; _i++)
        {
            VectorXZ _sub1 = _posXZ - _corners[_i];
            float _val1 = _sub1.sqrMagnitude;
            if (_val1 < _angle)
            {
                _minIndex = _i;
                _angle = _val1;
            }
        }

        VectorXZ _pt1 = m_TargetPosition;
        VectorXZ _pt2 = m_TargetPosition;
        if (_minIndex != -1)
        {
            // GetCorners lists corners around the rectangle, so neighbours wrap: index 0 pairs
            // with 3 and 1, index 3 with 2 and 0.
            int _preIndex = _minIndex != 0 ? _minIndex - 1 : 3;
            int _nexIndex = _minIndex != 3 ? _minIndex + 1 : 0;
            VectorXZ _dir1 = _corners[_preIndex] - _corners[_minIndex];
            VectorXZ _dir2 = _corners[_nexIndex] - _corners[_minIndex];
            VectorXZ _dirT = _posXZ - _corners[_minIndex];
            // Negative dot products with both edges put the animal beyond the nearest corner on
            // both sides, so both neighbours become candidates; if only the edge to the previous
            // corner points away, the nearest and next corners are used, else the nearest and
            // previous.
            if (VectorXZ.Dot(_dir1, _dirT) < 0 && VectorXZ.Dot(_dir2, _dirT) < 0)
            {
                _pt1 = _corners[_preIndex];
                _pt2 = _corners[_nexIndex];
            }
            else if (VectorXZ.Dot(_dir1, _dirT) < 0)
            {
                _pt1 = _corners[_minIndex];
                _pt2 = _corners[_nexIndex];
            }
            else
            {
                _pt1 = _corners[_minIndex];
                _pt2 = _corners[_preIndex];
            }
        }

        VectorXZ _temp1 =
           _pt1 - new VectorXZ(animal.Position.x, animal.Position.z);
        VectorXZ _temp2 = _pt1 - new VectorXZ(m_TargetPosition.x, m_TargetPosition.z);
        // Each candidate is scored by the route animal to corner to fixed target: legs 3 and 4 (7)
        // beat legs 2 and 6 (8).
        float _magnitude1 = _temp1.magnitude + _temp2.magnitude;

        VectorXZ _temp3 =
            _pt2 - new VectorXZ(animal.Position.x, animal.Position.z);
        VectorXZ _temp4 = _pt2 - new VectorXZ(m_TargetPosition.x, m_TargetPosition.z);
        float _magnitude2 = _temp3.magnitude + _temp4.magnitude;

        VectorXZ _val = _magnitude1 < _magnitude2 ? _pt1 : _pt2;

        // If the winner matches the current waypoint the other candidate is taken, so a reached
        // corner hands on to the next one.
        if (new VectorXZ(m_TargetPositionTemp.x, m_TargetPositionTemp.z) == _val)
        {
            if (_val != _pt1)
            {
                _val = _pt1;
            }
            else
            {
                _val = _pt2;
            }
        }

        return _val;
    }

    /// <param name="boxCollider">
    /// Box Collider.
    /// </param>
    /// <param name="expand">
    /// Extra size added on each side.
    /// </param>
    /// <returns>
    /// The corners.
    /// </returns>
    public static VectorXZ[] GetCorners(BoxCollider boxCollider, float expand)
    {
        Transform _trans = boxCollider.transform;
        // Half extents (size times localScale, halved, widened by expand on x and z) are rotated
        // into world space; flipping x gives the second half-diagonal, and adding or subtracting
        // both gives the corners in order around the box.
        VectorXZ _center = _trans.TransformPoint(boxCollider.center);
        Vector3 _offset = Vector3.Scale(boxCollider.size, _trans.localScale) / 2.0f
                          + new Vector3(expand, 0, expand);

        Vector3 _side1 = _trans.TransformDirection(_offset);
        _offset.x = -_offset.x;
        Vector3 _side2 = _trans.TransformDirection(_offset);
        return new[]
                   {
                       new VectorXZ(_center.x + _side1.x, _center.z + _side1.z),
                       new VectorXZ(_center.x + _side2.x, _center.z + _side2.z), 
                       new VectorXZ(_center.x - _side1.x, _center.z - _side1.z),
                       new VectorXZ(_center.x - _side2.x, _center.z - _side2.z)
                   };
    }

    /// <param name="animal">
    /// Animal.
    /// </param>
    private void UpdateNav(Animal animal)
    {
        Vector3 _dir = m_TargetPositionTemp - animal.Position;
        // A negative dot product means the waypoint is behind the animal: stored (4,0) and current
        // (-0.5,0) give -2.
        bool _hitLast = VectorXZ.Dot(m_TargetPositionTempXZ, new VectorXZ(_dir)) < 0;

        // Going direct, the cast repeats each call because the camera can move; detouring, only
        // once the corner is passed.
        if (m_TargetPositionToLast)
        {
            m_TargetPositionToLast = ToLast(animal);
        }
        else
        {
            if (_hitLast)
            {
                m_TargetPositionToLast = ToLast(animal);
            }
        }
    }
}
