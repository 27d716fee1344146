/*
 * Computes a sideways avoidance vector for one animal from a shared animal list. Oncoming animals
 * in range push it perpendicular to its heading. The nearest animals level with it on each side
 * add a push away that fades over three body radii. An optional callback fires for every pair
 * whose circles overlap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 目标调整
/// </summary>
public class ObjectAdjustor : Adjustor
{
    private Action<Animal, Animal, VectorXZ> m_onCollision;
    private Boolean m_isActive;
    private float m_range;
    private List<Animal> m_animals;

    public ObjectAdjustor(float range, List<Animal> animals)
    {
        this.m_range = range;
        this.m_animals = animals;
    }

    public VectorXZ CalculateDirection(Animal animal)
    {
        VectorXZ vectorXZDown = animal.Heading; // 动物方向
        // (z, -x) rotates the heading a quarter turn. For example, heading (0, 1) gives (1, 0).
        VectorXZ targetDir = new VectorXZ(vectorXZDown.z, -vectorXZDown.x); // 动物方向的垂直方向

        VectorXZ result = VectorXZ.zero; // 累积的调整方向
        // Starting at MinValue/MaxValue turns an empty side into an infinite distance, and so into
        // zero push in UpdateDir.
        float leftNearest = float.MinValue;
        float rightNearest = float.MaxValue;
        Matrix4x4 worldToLocalMatrix = animal.transform.worldToLocalMatrix;
        VectorXZ vectorXZUp = animal.Heading; //动物的速度方向
        VectorXZ leftDir = new VectorXZ(-vectorXZUp.z, vectorXZUp.x);
        VectorXZ rightDir = new VectorXZ(vectorXZUp.z, -vectorXZUp.x);
        for (int i = 0; i < m_animals.Count; i++)
        {
            Animal other = m_animals[i];
            if (other != animal)
            {
                VectorXZ otherDir = other.Heading;
                float sqrMagnitude = VectorXZ.SqrMagnitude((VectorXZ)(animal.Position - other.Position));
                // Only animals heading against this one (dot product below zero) add the sideways
                // push. Those with IsLiveTarget set weigh four times as much, and the push fades to
                // zero at m_range.
                if (VectorXZ.Dot(vectorXZDown, otherDir) < 0f && sqrMagnitude < this.m_range * this.m_range)
                {
                    float weight = other.IsLiveTarget ? 1f : 0.25f;
                    // Flips the push so that it points away from the side toward which the other
                    // animal is heading.
                    if (VectorXZ.Dot(targetDir, otherDir) > 0f)
                    {
                        targetDir = -targetDir;
                    }
                    float distance = Mathf.Sqrt(sqrMagnitude);
                    // For example, with range 10 and distance 4, a live target adds 0.6 times
                    // targetDir and any other animal adds 0.15.
                    result += targetDir * weight * Mathf.Clamp01(1f - distance / this.m_range);
                }
                if (sqrMagnitude < this.m_range * this.m_range)
                {
                    // In local space x is sideways and z is forward. Only animals within 1.5 radii
                    // ahead or behind count as side neighbours.
                    Vector3 localPos = worldToLocalMatrix.MultiplyPoint(other.Position);
                    if (Mathf.Abs(localPos.z) < animal.Radius * 1.5f)
                    {
                        if (localPos.x > 0f)
                        {
                            if (localPos.x < rightNearest)
                            {
                                rightNearest = localPos.x;
                            }
                        }
                        else if (localPos.x > leftNearest)
                        {
                            leftNearest = localPos.x;
                        }
                    }
                }
                float collideRadius = other.Radius + animal.Radius;
                collideRadius *= collideRadius;
                if (this.m_onCollision != null && collideRadius > sqrMagnitude)
                {
                    // Receives the other animal, this animal and the perpendicular as it stands at
                    // this point in the loop.
                    this.m_onCollision(other, animal, targetDir);
                }
            }
        }
        // leftNearest is negative, so it is negated into a distance.
        return result + UpdateDir((Vector3)leftDir, (Vector3)rightDir, -leftNearest, rightNearest, animal.Radius * 3f);
    }

    public void SetOnCollision(Action<Animal, Animal, VectorXZ> onCollision)
    {
        this.m_onCollision = onCollision;
    }

    private VectorXZ UpdateDir(Vector3 leftDir, Vector3 rightDir, float leftDistance, float rightDistance, float range)
    {
        VectorXZ value = VectorXZ.zero;
        // Each side pushes away from itself, at full strength at distance 0 and zero at range. For
        // example, with range 3, a right neighbour at 1.5 gives half of -rightDir.
        value = (VectorXZ)(-leftDir * (1f - Mathf.Clamp01(leftDistance / range)));
        return value + (VectorXZ)(-rightDir * (1f - Mathf.Clamp01(rightDistance / range)));
    }


    public float Range
    {
        get
        {
            return this.m_range;
        }
        set
        {
            this.m_range = value;
        }
    }
}
