using UnityEngine;

/// <summary>
/// A point or direction on the ground plane: the x and z of a Vector3 with the height left out.
/// A Vector3 turns into one by dropping y, and back into a Vector3 at height 0.
/// </summary>
public struct VectorXZ
{
    public float x;
    public float z;

    public VectorXZ(float x, float z)
    {
        this.x = x;
        this.z = z;
    }

    public VectorXZ(Vector3 vector)
    {
        this.x = vector.x;
        this.z = vector.z;
    }

    /// <summary>
    /// The zero vector.
    /// </summary>
    public static VectorXZ zero
    {
        get
        {
            return new VectorXZ(0f, 0f);
        }
    }

    public float magnitude
    {
        get
        {
            return Mathf.Sqrt(this.x * this.x + this.z * this.z);
        }
    }

    public float sqrMagnitude
    {
        get
        {
            return this.x * this.x + this.z * this.z;
        }
    }

    /// <summary>
    /// Unit length in the same direction; a vector too short to have a direction gives zero.
    /// </summary>
    public VectorXZ normalized
    {
        get
        {
            float length = this.magnitude;
            if (length > 1E-05f)
            {
                return new VectorXZ(this.x / length, this.z / length);
            }
            return new VectorXZ(0f, 0f);
        }
    }

    public Vector3 toVector3(float y)
    {
        return new Vector3(this.x, y, this.z);
    }

    public static float Dot(VectorXZ lhs, VectorXZ rhs)
    {
        return lhs.x * rhs.x + lhs.z * rhs.z;
    }

    public static float SqrMagnitude(VectorXZ vector)
    {
        return vector.x * vector.x + vector.z * vector.z;
    }

    public static VectorXZ operator +(VectorXZ a, VectorXZ b)
    {
        return new VectorXZ(a.x + b.x, a.z + b.z);
    }

    public static VectorXZ operator -(VectorXZ a, VectorXZ b)
    {
        return new VectorXZ(a.x - b.x, a.z - b.z);
    }

    public static VectorXZ operator -(VectorXZ a)
    {
        return new VectorXZ(-a.x, -a.z);
    }

    public static VectorXZ operator *(VectorXZ a, float d)
    {
        return new VectorXZ(a.x * d, a.z * d);
    }

    public static VectorXZ operator /(VectorXZ a, float d)
    {
        return new VectorXZ(a.x / d, a.z / d);
    }

    /// <summary>
    /// Equal when closer than 1e-5, as Unity compares vectors.
    /// </summary>
    public static bool operator ==(VectorXZ a, VectorXZ b)
    {
        return (a - b).sqrMagnitude < 9.99999944E-11f;
    }

    public static bool operator !=(VectorXZ a, VectorXZ b)
    {
        return !(a == b);
    }

    public static implicit operator VectorXZ(Vector3 vector)
    {
        return new VectorXZ(vector.x, vector.z);
    }

    public static implicit operator Vector3(VectorXZ vector)
    {
        return new Vector3(vector.x, 0f, vector.z);
    }
}
