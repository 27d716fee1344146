using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path seek helper method based on Dijkstra Algorithm. 
/// NavPath will cache a graph of Node connection and gets out the shortest path from a node to another.
/// </summary>
public static class NavPath
{
    /// <summary>
    /// One entry per node, holding the best known cost from start and the predecessor on that
    /// route.
    /// </summary>
    private class PathNode
    {
        public Node node;
        public float cost;
        public NavPath.PathNode parent;

        public PathNode(Node node, float cost, NavPath.PathNode parent)
        {
            this.node = node;
            this.cost = cost;
            this.parent = parent;
        }
    }

    private static void AddSortList(List<NavPath.PathNode> list, NavPath.PathNode pathNode)
    {
        for ( int i = 0; i < list.Count; ++i )
        {
            if ( list[i].cost < pathNode.cost )
            {
                list.Insert(i, pathNode);
                return;
            }
        }

        list.Add(pathNode);
    }
	
    /// <summary>
    /// Walks the parents twice, first to size the array, then to fill it from the back, so the
    /// result runs from start to end. Example: end → B → start gives [start, B, end].
    /// </summary>
    private static Node[] BulidPath(NavPath.PathNode endNode)
    {
        int length = 0;
        for ( NavPath.PathNode pathNode = endNode; pathNode != null; pathNode = pathNode.parent )
        {
            ++length;
        }
        
        Node[] nodes = new Node[length];
        for ( NavPath.PathNode pathNode = endNode; pathNode != null; pathNode = pathNode.parent)
        {
            nodes[--length] = pathNode.node;
        }

        return nodes;
    }

    public static Node[] GetPath(Node start, Node target)
    {
        return NavPath.GetPath(ListedUnity<Node>.List, start, target);
    }

    /// <summary>
    /// Return the optimal path from one node to another node identified by the target nodeIndex.
    /// </summary>
    ///
    /// <param name="start">
    /// A <see cref="Node"/>
    /// </param>
    /// <param name="targetIndex">
    /// A <see cref="System.Int32"/>
    /// </param>
	/// <returns>
		/// A <see cref="Node[]"/>
	/// </returns>
    public static Node[] GetPath(Node start, int targetIndex)
    {
        return NavPath.GetPath(ListedUnity<Node>.List, start, targetIndex);
    }

    /// <summary>
    /// Dijkstra search over nodes that stops at the first settled node whose Region equals
    /// targetIndex. Returns null if that node is never reached.
    /// </summary>
    public static Node[] GetPath(List<Node> nodes, Node start, int targetIndex)
    {
        // Value 1 marks a node as settled and 0 as still open. A node listed twice in nodes makes
        // Add throw.
        Dictionary<Node, int> dictionary = new Dictionary<Node, int>();
        List<NavPath.PathNode> pathNodes = new List<NavPath.PathNode>();

        NavPath.PathNode pathNode = new NavPath.PathNode(start, 0, null);
        dictionary.Add(start, 1);
        pathNodes.Add(pathNode);

        // Every other node starts with its direct edge cost from start and with start as parent;
        // float.MaxValue means no edge.
        for ( int index = 0; index < nodes.Count; ++index )
        {
            if (nodes[index] != start)
            {
                float value = float.MaxValue;

                value = start.GetTraverseCost(nodes[index]);
				
                NavPath.PathNode nodepath = new NavPath.PathNode(nodes[index], value, pathNode);
                pathNodes.Add(nodepath);
                dictionary.Add(nodes[index], 0);
            }
        }

        // Each pass settles one node, so nodes.Count - 1 passes cover every node but start.
        for ( int index = 1; index < nodes.Count; ++index )
        {
            NavPath.PathNode nearest = null;
            float min = float.MaxValue;
            int flag = -1;

            // With equal costs, the last one scanned wins because of <=.
            for ( int index2 = 0; index2 < nodes.Count; ++index2 )
            {
                if (dictionary.TryGetValue(pathNodes[index2].node, out flag) && flag == 0
                    && pathNodes[index2].cost <= min)
                {
                    min = pathNodes[index2].cost;
                    nearest = pathNodes[index2];
                }
            }

            dictionary[nearest.node] = 1;

            // A target still at float.MaxValue is unreachable, so no path is built for it.
            if (nearest.node.Region == targetIndex && nearest.cost < float.MaxValue)
            {
                return NavPath.BulidPath(nearest);
            }

            // Relaxes the edges out of the node just settled. Edges at float.MaxValue are skipped,
            // so no sum is taken over an edge that does not exist.
            for ( int index2 = 0; index2 < nodes.Count; ++index2 )
            {
                if (dictionary.TryGetValue(nodes[index2], out flag) && flag == 0
                    && nearest.cost < float.MaxValue
                    && nearest.node.GetTraverseCost(nodes[index2]) < float.MaxValue)
                {
                    float cost = nearest.cost + nearest.node.GetTraverseCost(nodes[index2]);
                    int pos = IsInclude(pathNodes, nodes[index2]);
                    NavPath.PathNode nodepath = pathNodes[pos];

                    // Moving the entry to the end keeps one entry per node, and the selection scan
                    // does not depend on order.
                    if (cost < nodepath.cost)
                    {
                        nodepath.cost = cost;
                        nodepath.parent = nearest;
						
                        pathNodes.RemoveAt(pos);
                        pathNodes.Add(nodepath);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Return the optimal path between two nodes, which are limited in one particular region.
    /// </summary>
    ///
    /// <param name="region">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="start">
    /// A <see cref="Node"/>
    /// </param>
    /// <param name="target">
    /// A <see cref="Node"/>
    /// </param>
	/// <returns>
		/// A <see cref="Node[]"/>
	/// </returns>
    public static Node[] GetPath(int region, Node start, Node target)
    {
        List<Node> nodes =
            new List<Node>(Singleton<NodeManager>.Instance.GetRegionIndexNodes(region));

        return NavPath.GetPath(nodes, start, target);
    }

    /// <summary>
    /// Same search as the index overload, but it stops when target itself is settled.
    /// </summary>
    public static Node[] GetPath(List<Node> nodes, Node start, Node target)
    {
        Dictionary<Node, int> dictionary = new Dictionary<Node, int>();
        List<NavPath.PathNode> pathNodes = new List<NavPath.PathNode>();

        NavPath.PathNode pathNode = new NavPath.PathNode(start, 0, null);
        dictionary.Add(start, 1);
        pathNodes.Add(pathNode);
        

        for ( int index = 0; index < nodes.Count; ++index )
        {
            if (nodes[index] != start)
            {
                float value = float.MaxValue;

                value = start.GetTraverseCost(nodes[index]);

                NavPath.PathNode nodepath = new NavPath.PathNode(nodes[index], value, pathNode);
                pathNodes.Add(nodepath);
                dictionary.Add(nodes[index], 0);
            }
        }

        for ( int index = 1; index < nodes.Count; ++index )
        {
            NavPath.PathNode nearest = null;
            float min = float.MaxValue;
            int flag = -1;

            for ( int index2 = 0; index2 < nodes.Count; ++index2 )
            {
                if (dictionary.TryGetValue(pathNodes[index2].node, out flag) && flag == 0
                    && pathNodes[index2].cost <= min)
                {
                    min = pathNodes[index2].cost;
                    nearest = pathNodes[index2];
                }
            }

            dictionary[nearest.node] = 1;
            if (nearest.node == target && nearest.cost < float.MaxValue)
            {
                return NavPath.BulidPath(nearest);
            }

            for ( int index2 = 0; index2 < nodes.Count; ++index2 )
            {
                if (dictionary.TryGetValue(nodes[index2], out flag) && flag == 0
                    && nearest.cost < float.MaxValue
                    && nearest.node.GetTraverseCost(nodes[index2]) < float.MaxValue)
                {
                    float cost = nearest.cost + nearest.node.GetTraverseCost(nodes[index2]);
                    int pos = IsInclude(pathNodes, nodes[index2]);
                    NavPath.PathNode nodepath = pathNodes[pos];

                    if (cost < nodepath.cost)
                    {
                        nodepath.cost = cost;
                        nodepath.parent = nearest;
						
                        pathNodes.RemoveAt(pos);
                        pathNodes.Add(nodepath);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Return the optimal path from one node to another target node identified by particular nodeIndex 
    /// limited in one particular region.
    /// </summary>
    ///
    /// <param name="region">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="start">
    /// A <see cref="Node"/>
    /// </param>
    /// <param name="targetIndex">
    /// A <see cref="System.Int32"/>
    /// </param>
	/// <returns>
		/// A <see cref="Node[]"/>
	/// </returns>
    public static Node[] GetPath(int region, Node start, int targetIndex)
    {
        List<Node> nodes =
            new List<Node>(Singleton<NodeManager>.Instance.GetRegionIndexNodes(region));

        return NavPath.GetPath(nodes, start, targetIndex);
    }

    /// <summary>
    /// Linear scan that returns -1 when the node has no entry.
    /// </summary>
    private static int IsInclude(List<NavPath.PathNode> list,
        Node node)
    {
        for ( int index = 0; index < list.Count; ++index )
        {
            if (list[index].node == node)
            {
                return index;
            }
        }

        return -1;
    }
};
