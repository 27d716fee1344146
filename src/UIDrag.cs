/*
 * Turns a horizontal swipe on this widget into a ClickLeft or ClickRight message sent to target,
 * which need not implement it. OnPress records the finger and the start point. OnDrag sends a
 * message as soon as the finger moves more than 30 scaled pixels, and release applies the same
 * rule if no message was sent yet.
 */
using UnityEngine;

public class UIDrag : MonoBehaviour {
    string handerLeft = "ClickLeft";
    string handerRight = "ClickRight";
    public GameObject target;
    bool pressed  = false;
    Vector2 curPos;
    bool forceChange = true;
    /// <summary>
    /// Only the finger that started the press is tracked; other fingers are ignored until it is
    /// released.
    /// </summary>
    int fingerId = -1;

    void OnDrag(Vector2 delta)
    {
        if (pressed && this.fingerId == UICamera.currentTouchID)
        {
            // The 30-pixel threshold is scaled by the x of the screen scale; a rightward move
            // sends ClickRight.
            if (UICamera.GetTouch(this.fingerId).pos.x - curPos.x > 30 * MyGlobalDefine.GetScreenScaleRec().x)
            {
                target.SendMessage(handerRight, SendMessageOptions.DontRequireReceiver);
                // Cleared so that one press sends at most one message.
                pressed = false;
            }
            else if (UICamera.GetTouch(this.fingerId).pos.x - curPos.x < -30 * MyGlobalDefine.GetScreenScaleRec().x)
            {
                target.SendMessage(handerLeft, SendMessageOptions.DontRequireReceiver);
                pressed = false;
            }
        }
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // A second finger going down while one is tracked does not restart the gesture.
            if (!pressed)
            {
                fingerId = UICamera.currentTouchID;
                pressed = true;
                forceChange = false;
                curPos = UICamera.GetTouch(this.fingerId).pos;
            }
        }
        else
        {
            if (pressed && this.fingerId == UICamera.currentTouchID)
            {
                if (UICamera.GetTouch(this.fingerId).pos.x - curPos.x > 30 * MyGlobalDefine.GetScreenScaleRec().x)
                {
                    target.SendMessage(handerRight, SendMessageOptions.DontRequireReceiver);
                }
                else if (UICamera.GetTouch(this.fingerId).pos.x - curPos.x < -30 * MyGlobalDefine.GetScreenScaleRec().x)
                {
                    target.SendMessage(handerLeft, SendMessageOptions.DontRequireReceiver);
                }
                pressed = false;
            }
        }
    }

}
