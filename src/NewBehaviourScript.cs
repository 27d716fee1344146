/*
 * When selected in the editor, draws a small yellow sphere at the centre of the main camera's near
 * clip plane.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public NewBehaviourScript() {
    }

    void OnDrawGizmosSelected()
    {
        var nearclipPoint = Camera.mainCamera.ViewportToWorldPoint(
            new Vector3(0.5f, 0.5f, Camera.mainCamera.nearClipPlane));

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(nearclipPoint , 0.1f);
    }

}
