/*
 * Pulls an animal back toward a node's centre through Node.CalculateDirection, with the fade width
 * capped at the node radius.
 */
using UnityEngine;
/// <summary>
/// 点调整类
/// </summary>
public class NodeEdgeReturn : Adjustor
{
    private float m_radius;
    private Node m_node;

    public NodeEdgeReturn(Node node, float radius)
    {
        this.m_node = node;
        this.m_radius = Mathf.Min(radius, this.m_node.Radius);
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        return this.m_node.CalculateDirection((VectorXZ)animal.Position, this.m_radius);
    }
}
