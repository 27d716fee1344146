/*
 * Steers an animal along an array of nodes, each target shifted by a fixed offset, starting at
 * index 1. For every leg a sphere cast on layer 10 checks for blockers. If a box collider is hit,
 * the target becomes a padded corner chosen to shorten the detour; otherwise the target is the
 * offset node. CalculateDirection returns the unit vector to the current target and then advances,
 * moving to the next node when the animal is inside it, has overshot it, or has turned past it.
 * Each advance tells the animal its current node.
 */
using System;
using UnityEngine;
/// <summary>
/// 节点计算类
/// </summary>
public class NodeNavigation : Navigation
{
    private Boolean m_isPathClear = true; // 到下个节点之间是否没有阻挡
    private Boolean m_isIndexUpdated;
    private int m_index; // 当前节点的索引
    private int m_nodeCount;
    private int m_layerMask = 1 << 10; // 碰撞层数
    private Node m_endNode;
    private Node[] m_nodes;// 节点数组
    private Vector3 m_endPosition; // 最终节点的位置
    private Vector3 m_targetPoint; // 当前的目标点
    private Vector3 m_nextNodePosition; // 当前节点的偏移位置
    private VectorXZ m_offset; // 节点的偏移
    private VectorXZ m_direction = VectorXZ.zero; // 朝向

    ///// 构造函数
    public NodeNavigation(Animal animal, Node[] nodes, Node endNode, VectorXZ offset)
    {
        this.m_nodes = nodes; // 节点数组
        m_nodeCount = nodes.Length;
        this.m_endNode = endNode;
        this.m_endPosition = (Vector3)endNode.Position; // 最终节点的位置
        this.m_offset = offset;
        // Index 0 is skipped, so the array needs at least two nodes.
        this.m_index = 1;
        this.m_nextNodePosition = (Vector3)(m_nodes[m_index].Position + m_offset);
        m_isPathClear = DetectCollision(animal);
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        // The direction is taken before UpdateCurrentPoint runs, so a newly chosen target affects
        // only the next call.
        VectorXZ target = new VectorXZ((VectorXZ)(m_targetPoint - animal.Position));

        UpdateCurrentPoint(animal);
        return target.normalized;
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    private Boolean DetectCollision(Animal animal)
    {
        RaycastHit hitInfo;
        Vector3 toTarget = (Vector3)(m_nodes[m_index].Position - (VectorXZ)animal.Position + m_offset);
        float maxDistance = toTarget.magnitude;
        Ray ray = new Ray(animal.Position, toTarget);

        // The cast reaches only as far as the offset node and uses a sphere of 0.7 times the
        // animal radius, so obstacles beyond the node are ignored.
        if (Physics.SphereCast(ray, animal.Radius * 0.7f, out hitInfo, maxDistance, m_layerMask))
        {
            m_targetPoint = GetNextPoint(animal, hitInfo.collider);
            // m_direction keeps this leg's heading so that UpdateCurrentPoint can detect overshoot
            // with a dot product ≤ 0.
            m_direction = (VectorXZ)(m_targetPoint - animal.Position);
            return false;
        }
        m_targetPoint = (Vector3)(m_nodes[m_index].Position + m_offset);

        m_direction = (VectorXZ)toTarget;
        return true;
    }

    /// <summary>
    /// 获得碰撞的边
    /// </summary>
    /// <returns>返回不同方向的边角</returns>
    private Vector3 GetColiderPoint(Animal animal, BoxCollider boxCollider)
    {
        // Corners are padded by 1.2 times the animal radius so that the detour point lies outside
        // the box.
        VectorXZ[] corners = NodeNavigation.GetCorners(boxCollider, animal.Radius * 1.2f);
        VectorXZ objPos = (VectorXZ)animal.Position;

        float min = float.MaxValue; //最小值最大
        int minIndex = -1;
        for (int i = 0; i < 4; i++)
        {
            VectorXZ diff = objPos - corners[i];
            float dc = diff.sqrMagnitude;
            if (dc < min)
            {
                minIndex = i;
                min = dc;
            }
        }

        VectorXZ firstCorner = (VectorXZ)m_nextNodePosition;
        VectorXZ secondCorner = (VectorXZ)m_nextNodePosition;
        if (minIndex != -1)
        {
            // l and m are the cyclic neighbours of the nearest corner. For example, minIndex 0
            // gives l = 3 and m = 1.
            int l = (minIndex != 0) ? (minIndex - 1) : 3;
            int m = (minIndex != 3) ? (minIndex + 1) : 0;

            VectorXZ l0m0 = corners[l] - corners[minIndex];
            VectorXZ m0m = corners[m] - corners[minIndex];
            VectorXZ m0p = objPos - corners[minIndex];

            // If the animal lies beyond both edges meeting at the nearest corner, the two
            // neighbouring corners are the candidates. If only the edge toward l faces away, the
            // candidates are nearest and m; otherwise they are nearest and l.
            if (VectorXZ.Dot(l0m0, m0p) < 0f && VectorXZ.Dot(m0m, m0p) < 0f)
            {
                firstCorner = corners[l];
                secondCorner = corners[m];
            }
            else if (VectorXZ.Dot(l0m0, m0p) < 0f)
            {
                firstCorner = corners[minIndex];
                secondCorner = corners[m];
            }
            else
            {
                firstCorner = corners[minIndex];
                secondCorner = corners[l];
            }
        }


        VectorXZ animalToFirst = firstCorner - new VectorXZ(animal.Position.x, animal.Position.z);
        VectorXZ nextToFirst = firstCorner - new VectorXZ(m_nextNodePosition.x, m_nextNodePosition.z);
        // Compares the path animal → corner → next node for each candidate. For example, 3 + 4 = 7
        // beats 5 + 5 = 10.
        float firstDistance = animalToFirst.magnitude + nextToFirst.magnitude;

        VectorXZ animalToSecond = secondCorner - new VectorXZ(animal.Position.x, animal.Position.z);
        VectorXZ nextToSecond = secondCorner - new VectorXZ(m_nextNodePosition.x, m_nextNodePosition.z);
        float secondDistance = animalToSecond.magnitude + nextToSecond.magnitude;

        VectorXZ point = firstDistance < secondDistance ? firstCorner : secondCorner;  // 返回2个偏移点坐标
        // If the winner equals the current target, the other candidate is used so that the detour
        // moves on.
        if (new VectorXZ(m_targetPoint.x, m_targetPoint.z) == point)
        {
            if (point != firstCorner)
            {
                point = firstCorner;
            }
            else
            {
                point = secondCorner;
            }
        }
        return (Vector3)point;
    }

    /// <summary>
    /// 获得四个边角
    /// </summary>
    public static VectorXZ[] GetCorners(BoxCollider boxCollider, Single padding)
    {
        Transform colliderTransform = boxCollider.transform;
        VectorXZ center = (VectorXZ)colliderTransform.TransformPoint(boxCollider.center);
        // localScale is applied by hand because TransformDirection only rotates. p and p2 are the
        // two diagonals, so +p, +p2, -p, -p2 go around the rectangle in order.
        Vector3 halfExtents = Vector3.Scale(boxCollider.size, colliderTransform.localScale) * 0.5f + new Vector3(padding, 0f, padding);
        Vector3 p = colliderTransform.TransformDirection(halfExtents);
        halfExtents.x = -halfExtents.x;
        Vector3 p2 = colliderTransform.TransformDirection(halfExtents);
        return new VectorXZ[]
    {
        new VectorXZ(center.x + p.x, center.z + p.z),
        new VectorXZ(center.x + p2.x, center.z + p2.z),
        new VectorXZ(center.x - p.x, center.z - p.z),
        new VectorXZ(center.x - p2.x, center.z - p2.z)
    };
    }

    /// <summary>
    /// 获得绕过碰撞体的下个点
    /// </summary>
    public Vector3 GetNextPoint(Animal animal, Collider collider)
    {
        BoxCollider boxCollider = collider as BoxCollider;
        if (boxCollider != null)
        {
            return this.GetColiderPoint(animal, boxCollider);
        }
        // Non-box colliders give no detour and fall back to the next node position.
        return m_nextNodePosition;
    }

    /// <summary>
    /// 获得当前位置
    /// </summary>
    private void UpdateCurrentPoint(Animal animal)
    {
        Vector3 diriction = m_targetPoint - animal.Position;
        // True once the animal has passed the target along the leg's original heading.
        Boolean DirValue = VectorXZ.Dot(m_direction, (VectorXZ)diriction) <= 0f;
        if (m_isPathClear)
        {
            // At the last index, the animal's node is still set on every trigger, but the index no
            // longer advances.
            if ((m_nodes[m_index].ContainInside((VectorXZ)animal.Position, 1.5f) || DirValue) || UpdateIndex(animal))
            {
                animal.SetNode(this.m_nodes[this.m_index]); // Animal关联Node位置为当前位置
                if (m_index < m_nodeCount - 1)
                {
                    m_index += 1;
                    m_nextNodePosition = (Vector3)(m_nodes[m_index].Position + m_offset);
                    m_isPathClear = DetectCollision(animal);
                }
            }
        }
        else if (DirValue)
        {
            // While detouring, nothing happens until the detour point is passed. The path is then
            // cast again, after skipping ahead if UpdateIndex allows it.
            if (UpdateIndex(animal))
            {
                m_index++;
                m_nextNodePosition = (Vector3)(m_nodes[m_index].Position + m_offset);
            }
            m_isPathClear = DetectCollision(animal);
        }
    }

    private bool UpdateIndex(Animal animal)
    {
        // Compares the direction from the current node to the previous one with the direction from
        // the node to the animal. A dot of at most 0.2 (about 78° or more) means the animal is no
        // longer on the approach side. This check is skipped at the first and last index.
        if (m_index < m_nodeCount - 1 && m_index > 0)
        {

            VectorXZ postv1 = m_nodes[m_index - 1].Position - m_nodes[m_index].Position;
            VectorXZ postv2 = new VectorXZ(animal.Position.x, animal.Position.z) - m_nodes[m_index].Position;

            if (VectorXZ.Dot(postv1.normalized, postv2.normalized) <= 0.2f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获得最终交接节点
    /// </summary>
    public Node TargetNode
    {
        get
        {
            return this.m_endNode;
        }
    }

    /// <summary>
    /// 获得最终节点的位置
    /// </summary>
    public UnityEngine.Vector3 TargetPosition
    {
        get
        {
            return this.m_endPosition;
        }
    }

    /// <summary>
    /// 返回当前目标点的位置
    /// </summary>
    public UnityEngine.Vector3 TargetPositionNav
    {
        get
        {
            return this.m_targetPoint;
        }
    }
}
