using UnityEngine;

/// <summary>
/// Where a moving animal is heading: the steering direction for this frame, the node it ends at
/// (null when it heads for a position), the final position and the point it is steering at now.
/// </summary>
public interface Navigation
{
    VectorXZ CalculateDirection(Animal animal);

    Node TargetNode { get; }

    Vector3 TargetPosition { get; }

    Vector3 TargetPositionNav { get; }
}
