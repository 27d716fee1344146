/*
 * Plays the Run clip on start and deactivates the object with its children on the sixth Update,
 * when the post-incremented counter's old value is 5.
 */
using UnityEngine;

public class TestAnim : MonoBehaviour
{
#pragma warning disable 0169
    private AnimationState m_AnimationState;
#pragma warning restore 0169

    private int m_I;

    private void Start()
    {
        gameObject.animation.Play("Run");
    }

    private void Update()
    {
        if (m_I++ == 5)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    private void Wait()
    {
    }
}
