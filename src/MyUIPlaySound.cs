/*
 * When clicked, plays the named sound through the shared AudioManager if the component is enabled
 * and a name is set.
 */
using UnityEngine;

public class MyUIPlaySound : MonoBehaviour
{
    public string audioName = "UI_beep";

    void OnClick()
    {
        if( enabled && !string.IsNullOrEmpty(audioName) )
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound( audioName );
        }
    }
}
