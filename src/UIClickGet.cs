using System;
using UnityEngine;

public class UIClickGet : MonoBehaviour
{
    /// <summary>
    /// Callbacks are set by whoever creates the item. This class never invokes them itself.
    /// </summary>
    public Action<GameObject> ClickBuy;
    public Action<GameObject> ClickShow;

    void Start () 
	{
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
