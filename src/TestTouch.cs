/*
 * On start, asks NavPath for a path between the inspector-set start and end nodes and logs each
 * node name in order, or NUll when none comes back; every frame a key or mouse button is held, it
 * logs a line.
 */
using UnityEngine;

public class TestTouch : MonoBehaviour
{
    public Node start;

    public Node end;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        Node[] result = NavPath.GetPath(start, end);
        if (result != null)
        {
            for (int _i = 0; _i < result.Length; _i++)
            {
                Debug.Log(result[_i].name);
            }
        }
        else
        {
            Debug.Log("NUll");
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (Input.anyKey)
        {
            Debug.Log("New" + Input.anyKey);
        }
    }
}
