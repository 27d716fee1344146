using UnityEngine;

/// <summary>
/// Target fixed one unit ahead of the animal at construction, since forward has unit length. TargetNode
/// is always null.
/// </summary>
public class WalkNavigation : Navigation
{
    private Animal owner;
    private Vector3 targetPosition;
    private Vector3 position;

    public WalkNavigation(Animal animal)
    {
        this.owner = animal;
        this.targetPosition = this.owner.Position + this.owner.transform.forward;
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        return animal.Heading;
    }

    public void EmptyPosition()
    {
    }

    public Node TargetNode
    {
        get
        {
            Node node = null;
            return node;
        }
    }

    public Vector3 TargetPosition
    {
        get
        {
            return this.targetPosition;
        }
    }

    public Vector3 TargetPositionNav
    {
        get
        {
            return this.position;
        }
        set
        {
            this.position = value;
        }
    }
}
