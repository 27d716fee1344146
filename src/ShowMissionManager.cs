using System.Runtime.CompilerServices;
using UnityEngine;

public class ShowMissionManager : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
