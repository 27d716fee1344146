/// <summary>
/// 路径点分区
/// </summary>
/// 
using System;

public class NodeRegion
{
    private const int LevelCount = 10;
    /// <summary>
    /// Counts up only on the first GetAnimPlaceNode call, while the cache is built.
    /// </summary>
    private int m_animPlaceCount; // 动物活动节点个数
    private Node[] m_animPlaceNodes;
    private Node[] m_nodes;
    private Node[][] m_levelNodes = new Node[10][]; // 数组集合

    /// <summary>
    /// 获得动物活动区域的节点
    /// </summary>
    public Node[] GetAnimPlaceNode()
    {
        int i = 0;
        // Built once and cached, so later region changes are not reflected. Only regions 1 to 5
        // count as animal places.
        if (this.m_animPlaceNodes == null)
        {
            for (i = 0; i < this.m_nodes.Length; i++)
            {
                if (this.m_nodes[i].Region > 0 & this.m_nodes[i].Region < 6)
                {
                    this.m_animPlaceCount++;
                }
            }
            this.m_animPlaceNodes = new Node[this.m_animPlaceCount];
            int placeIndex = 0;
            for (i = 0; i < this.m_nodes.Length; i++)
            {
                if (this.m_nodes[i].Region > 0 & this.m_nodes[i].Region < 6)
                {
                    this.m_animPlaceNodes[placeIndex++] = this.m_nodes[i];
                }
            }
        }
        return this.m_animPlaceNodes;
    }

    /// <summary>
    /// 根据名称获得节点
    /// </summary>
    public Node GetLevelNode(String name)
    {
        // Searches the buckets in region order and returns the first name match, or null if there
        // is none.
        for (Int32 i = 0; i < this.m_levelNodes.GetLength(0); i++)
        {
            for (Int32 j = 0; j < this.m_levelNodes[i].Length; j++)
            {
                if (this.m_levelNodes[i][j].name == name)
                {
                    return this.m_levelNodes[i][j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 返回某一等级的节点
    /// </summary>
    public Node[] GetLevelNodes(Int32 level)
    {
        return this.m_levelNodes[level];
    }

    /// <summary>
    /// 初始化节点区域
    /// </summary>
    public void InitNodeRegion(Node[] nodes)
    {
        this.m_nodes = nodes;
        Int32[] levelCounts = new Int32[10];
        Int32 i;
        for (i = 0; i < nodes.Length; i++)
        {
            // Region must be between 0 and 9. A higher region logs an error and returns before any
            // bucket is allocated.
            if (nodes[i].Region > 9)
            {
                UnityEngine.Debug.LogError("Node Level Erro!!!!");
                return;
            }
            levelCounts[nodes[i].Region]++;
        }
        for (i = 0; i < 10; i++)
        {
            this.m_levelNodes[i] = new Node[levelCounts[i]];
            // The counts are reset so that they can serve as fill cursors.
            levelCounts[i] = 0;
        }
        for (i = 0; i < nodes.Length; i++)
        {
            Int32 level = nodes[i].Region;
            this.m_levelNodes[level][levelCounts[level]++] = nodes[i];
        }
    }
}
