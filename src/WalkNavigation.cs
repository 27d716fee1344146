using UnityEngine;

/// <summary>
/// Target fixed one unit ahead of the animal at construction, since forward has unit length. Node_0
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
        this.targetPosition = this.owner.Vector3_1 + this.owner.transform.forward;
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        return animal.VectorXZ_0;
    }

    public void EmptyPosition()
    {
    }

    public Node Node_0
    {
        get
        {
            Node node = null;
            return node;
        }
    }

    public Vector3 Vector3_0
    {
        get
        {
            return this.targetPosition;
        }
    }

    public Vector3 Vector3_1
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
