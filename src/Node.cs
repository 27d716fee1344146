/*
 * Marks a circular animal waypoint in the scene and keeps track of the animals standing in it. In
 * Awake, the level state becomes the node's region and the inspector links are copied into a
 * lookup dictionary. Geometric queries cover containment, a steering pull back inside the circle
 * and random spawn points that avoid occupants. Graph queries answer adjacency and straight-line
 * traversal cost. NodeManager groups these nodes by m_level and NodeRegion by Region, and the
 * NodeManager singleton is cleared when the last node is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动物路径点
/// </summary>
public class Node : ListedUnity<Node>
{
    private const int MaxAnimalCount = 3;
    [SerializeField]
    private float m_radius = 2.0f; // 路径点半径
    [SerializeField]
    private Node[] m_connections; // 相连的路径点
    [SerializeField]
    private int m_region; // 区域（对路径查询进行优化）
    /// <summary>
    /// NodeManager.InitNode uses this as an index into ten arrays, so it must lie between 0 and 9.
    /// </summary>
    public int m_level;
    public bool m_hasPlayer;
    private List<Animal> m_animals; // 路径点中存在活着的动物列表
    /// <summary>
    /// Copied into m_region in Awake. Regions 1 to 5 are what NodeRegion treats as animal places.
    /// </summary>
    public LevelState m_levelState = LevelState.NearState;

    /// <summary>
    /// 地图的等级，越高表示越简单
    /// </summary>
    public enum LevelState
    {
        /// <summary>
        /// 研究所-2，动物营+1
        /// </summary>
        InOutState = 0, //动物营周边

        /// <summary>
        /// 研究所-1，伏击-1,动物营+2
        /// </summary>
        NearState = 1, //  研究所周边

        /// <summary>
        /// 平原-1，伏击+1，水塘+1，研究所+2
        /// </summary>
        MiddleState = 2,  // 平原地带 and水塘 and 潜伏

        /// <summary>
        /// 研究所+1
        /// </summary>
        MiddleFarState = 3, // ExpansionMap

        /// <summary>
        /// 平原+1
        /// </summary>
        FarState = 4,  // FortressMap

        /// <summary>
        /// 城堡
        /// </summary>
        FarthestState = 5, // 城堡 最高难度

        InState = 6, // 场景内
        SmoothState = 7,  // OptimizationScene
    };

    /// <summary>
    /// 相连通的路径点(用于加速连通查询)
    /// </summary>
    private Dictionary<Node, Node> m_connectDict = new Dictionary<Node, Node>();

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_animals = new List<Animal>();
        InitNodeLevel();
        InitConnectDict();
    }

    /// <summary>
    /// 计算离开路径点的速度
    /// </summary>
    public VectorXZ CalculateDirection(VectorXZ position, float radius)
    {
        // Gives a vector from the position toward the centre. It is zero inside radius m_radius -
        // radius and scales linearly to full length at the rim and beyond. For example, with
        // m_radius 2 and radius 0.5, a point 1.75 away gets factor 1 - 0.25/0.5 = 0.5 times the
        // unit direction.
        VectorXZ retVel = Position - position;
        // sqrMagnitude is squared length, which is why it is compared with a squared radius.
        float dirLen = retVel.sqrMagnitude;  // 计算路径长度

        float radiusHalf = m_radius - radius;
        if (dirLen > radiusHalf * radiusHalf) //radiusHalf* 因为有从里到外的一个渐变的过程
        {
            float len = Mathf.Sqrt(dirLen);
            float factor = 1f - Mathf.Clamp01((m_radius - len) / radius);
            return retVel / len * factor;
        }
        return VectorXZ.zero;

    }

    /// <summary>
    /// 是否包含一个点
    /// </summary>
    public Boolean ContainInside(VectorXZ position, Single scale)
    {
        VectorXZ center = (VectorXZ)base.transform.position;
        // The scale multiplies the radius. For example, scale 1.5 with radius 2 accepts points
        // strictly closer than 3.
        return (position - center).sqrMagnitude < m_radius * m_radius * scale * scale;
    }

    /// <summary>
    /// 是否在半径范围之内
    /// </summary>
    public Boolean Contains(VectorXZ position)
    {
        VectorXZ center = (VectorXZ)base.transform.position;
        return (position - center).sqrMagnitude < m_radius * m_radius;
    }

    /// <summary>
    /// 动物数量
    /// </summary>
    public int GetAnimaCount()
    {
        return this.m_animals.Count;
    }

    /// <summary>
    /// 获得动物
    /// </summary>
    public Animal GetAnimal(int index)
    {
        // An index of 3 or more returns null. A smaller index past the end of the list throws
        // ArgumentOutOfRangeException.
        if (index < 3)
        {
            return this.m_animals[index];
        }
        return null;
    }

    /// <summary>
    /// 获得连接节点
    /// </summary>
    public Node GetConnection(int index)
    {
        return this.m_connections[index];
    }

    /// <summary>
    /// 随机获得一个没有被动物占用的位置
    /// </summary>
    public VectorXZ GetRandomEmptyPosition(Single radius)
    {
        // Tries a random point and three mirrored variants at the same distance from the centre.
        // If all are blocked, factor shrinks by 0.97, which widens the disc. Once factor drops
        // below 0.1, the last variant is returned even if occupied. With 0.5 × 0.97^53 ≈ 0.0995,
        // this happens by the 54th pass at most.
        Single factor = 0.5f;
        while (true)
        {
            Boolean isValid = true;
            Vector2 pos = UnityEngine.Random.insideUnitCircle * Mathf.Max(this.m_radius - radius * factor, 1f);
            VectorXZ posOffset = new VectorXZ(pos.x, pos.y);
            if (!IsPositionOk(posOffset, radius))
            {
                posOffset = new VectorXZ(-pos.y, -pos.x);
                if (!IsPositionOk(posOffset, radius))
                {
                    posOffset = new VectorXZ(pos.x, -pos.y);
                    if (!IsPositionOk(posOffset, radius))
                    {
                        posOffset = new VectorXZ(-pos.x, pos.y);
                        if (!IsPositionOk(posOffset, radius))
                        {
                            isValid = false;
                        }
                    }
                }
            }

            if (isValid || factor < 0.1f)
            {
                return posOffset + Position;
            }
            factor *= 0.97f;
        }
    }

    /// <summary>
    /// 计算动物随机生成的位置
    /// </summary>
    public VectorXZ GetRandomPosition(float radius)
    {
        // Unlike GetRandomEmptyPosition, this ignores occupants, and the disc radius never drops
        // below 0.2.
        Vector2 offset = UnityEngine.Random.insideUnitCircle * Mathf.Max(this.m_radius - radius * 0.5f, 0.2f);
        return Position + new VectorXZ(offset.x, offset.y);
    }

    /// <summary>
    /// 获得遍历消耗
    /// </summary>
    public float GetTraverseCost(Node node)
    {
        VectorXZ from = Position;
        // Links are judged only from this node's list, so cost can be finite one way and
        // float.MaxValue the other.
        if (!m_connectDict.ContainsKey(node))
        {
            return float.MaxValue;
        }
        VectorXZ to = node.Position;
        return (from - to).magnitude;
    }

    /// <summary>
    /// 是否为此路径点
    /// </summary>
    public Boolean Includes(Node node)
    {
        return node == this;
    }

    /// <summary>
    /// 设置连接节点
    /// </summary>
    private void InitConnectDict()
    {
        m_connectDict.Clear();
        if (m_connections != null && m_connections.Length > 0)
        {
            for (int i = 0; i < m_connections.Length; i++)
            {
                // Self-links are skipped, so a node never counts as connected to itself.
                if (this != m_connections[i])
                {
                    m_connectDict.Add(m_connections[i], this);
                }
            }
        }
    }

    /// <summary>
    /// 初始化等级
    /// </summary>
    private void InitNodeLevel()
    {
        m_region = (int)m_levelState;
    }

    /// <summary>
    /// 是否是相邻节点
    /// </summary>
    public bool isConnect(Node node)
    {
        // Scans the raw array, so unlike IsConnect it counts self-links. It also needs
        // m_connections to be non-null.
        for (int i = 0; i < m_connections.Length; i++)
        {
            if (node == m_connections[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否能在字典里找到节点
    /// </summary>
    public Boolean IsConnect(Node node)
    {
        return m_connectDict.ContainsKey(node);
    }

    /// <summary>
    /// 位置是否没有被其他动物占用
    /// </summary>
    public Boolean IsPositionOk(VectorXZ offset, float radius)
    {
        for (int i = 0; i < m_animals.Count; i++)
        {
            Animal animal = m_animals[i];
            Vector3 v1 = animal.transform.position;
            VectorXZ animalPosition = new VectorXZ(v1.x, v1.z);
            // The offset is relative to the node centre, and each animal must be at least radius +
            // Size away from it. For example, radius 1 and Size 0.5 require a distance of 1.5.
            VectorXZ vectorOffset = animalPosition - offset - Position;
            float minDistance = radius + animal.Size;
            if (vectorOffset.sqrMagnitude < minDistance * minDistance)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 释放
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // NodeManager's arrays are built from this shared list, so the singleton is dropped once
        // no nodes remain.
        if (ListedUnity<Node>.List.Count == 0)
        {
            Singleton<NodeManager>.ClearInstance();
        }
    }

    /// <summary>
    /// Node图
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.7f); //设置颜色，用来绘制和线框
        Gizmos.DrawSphere(base.transform.position, m_radius);
        Gizmos.DrawIcon(base.transform.position + Vector3.up * 2f, base.gameObject.name + ".png");
        if (m_connections == null)
        {
            return;
        }

        for (int i = 0; i < m_connections.Length; i++)
        {
            // A blue line marks a link that the other node also lists, and a red line marks a
            // one-way link.
            if (m_connections[i].isConnect(this))
            {
                Gizmos.color = new Color(0f, 0f, 1f, 0.7f);
            }
            else
            {
                Gizmos.color = new Color(1f, 0f, 0f, 0.7f);
            }
            Gizmos.DrawLine(base.transform.position, m_connections[i].transform.position);
        }
    }
    public int Region
    {
        get
        {
            return this.m_region;
        }
    }

    /// <summary>
    /// 动物列表
    /// </summary>
    public List<Animal> Animals
    {
        get
        {
            return this.m_animals;
        }
    }

    /// <summary>
    /// 连接节点
    /// </summary>
    public Node[] Connections
    {
        get
        {
            return this.m_connections;
        }
    }

    /// <summary>
    /// 获得半径
    /// </summary>
    public Single Radius
    {
        get
        {
            return this.m_radius;
        }
    }

    /// <summary>
    /// 单位的位置/转换位置 
    /// </summary>
    public VectorXZ Position
    {
        get
        {
            return (VectorXZ)base.transform.position;
        }
    }
}
