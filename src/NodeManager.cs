/*
 * Holds every registered Node in ten arrays indexed by m_level, built with a counting pass and
 * then a fill pass. Each array gets a NodeRegion that sub-buckets it by Region. Lookups without an
 * index use array 0. InitNode must run before any getter, otherwise m_nodeRegions entries are
 * null. A separate line node is created lazily at the camera position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 动物路径管理类
/// </summary>
public class NodeManager : Singleton<NodeManager>
{
    private const int LevelCount = 10;

    private Node m_lineNode;
    private Node[][] m_levelNodes = new Node[10][];
    private NodeRegion[] m_nodeRegions = new NodeRegion[10];

    public Node[] GetAnimPlaceNode()
    {
        return m_nodeRegions[0].GetAnimPlaceNode();
    }

    public Node[] GetAnimPlaceNode(Int32 index)
    {
        return m_nodeRegions[index].GetAnimPlaceNode();
    }

    /// <summary>
    /// 根据名称获得节点
    /// </summary>
    public Node GetLevelNode(String name)
    {
        return m_nodeRegions[0].GetLevelNode(name);
    }

    public Node GetLevelNode(Int32 index, String name)
    {
        return m_nodeRegions[index].GetLevelNode(name);
    }

    /// <summary>
    /// 返回某一等级的节点
    /// </summary>
    public Node[] GetLevelNodes(Int32 level)
    {
        return m_nodeRegions[0].GetLevelNodes(level);
    }

    public Node[] GetLevelNodes(Int32 index, Int32 level)
    {
        return m_nodeRegions[index].GetLevelNodes(level);
    }

    /// <summary>
    /// 获得判定射线碰撞的node
    /// </summary>
    public Node GetLineNode()
    {
        if (this.m_lineNode == null)
        {
            // Created once at the camera's position on the first call. Later calls return the same
            // node even if the camera has moved.
            GameObject lineObject = new GameObject();
            lineObject.transform.position = PlayerCamera.Instance.transform.position;
            this.m_lineNode = lineObject.AddComponent<Node>();
        }
        return this.m_lineNode;
    }

    public Node[] GetRegionIndexNodes(int index)
    {
        return this.m_levelNodes[index];
    }

    public void InitNode()
    {
        List<Node> node = ListedUnity<Node>.List;
        Int32[] levelNums = new Int32[10];
        Int32 i;
        // 遍历找出每种等级的节点数
        for (i = 0; i < node.Count; i++)
        {
            // An m_level outside 0 to 9 throws IndexOutOfRangeException.
            levelNums[node[i].m_level]++;
        }
        // 每种等级按照节点数生成Node数组
        for (i = 0; i < 10; i++)
        {
            this.m_levelNodes[i] = new Node[levelNums[i]];
            // The counts are reset so that they can serve as write cursors in the fill pass.
            levelNums[i] = 0;
        }
        // 整理数组
        for (i = 0; i < node.Count; i++)
        {
            Int32 index = node[i].m_level;
            this.m_levelNodes[index][levelNums[index]++] = node[i];
        }
        // 赋值给每个区域
        for (i = 0; i < 10; i++)
        {
            // Every array is non-null after the loop above, so all ten levels get a region, empty
            // ones included.
            if (this.m_levelNodes[i] != null)
            {
                this.m_nodeRegions[i] = new NodeRegion();
                this.m_nodeRegions[i].InitNodeRegion(this.m_levelNodes[i]);
            }
        }
    }
}
