// Stand-in for NGUI's UIButton: the game only switches it on and off (Behaviour.enabled).
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
