using UnityEngine;

public class ChangeLayer : MonoBehaviour
{
    public ChangeLayer()
    {
        
    }
    /// <summary>
    /// Resets to layer 0 on every enable as well as at Start, so a layer changed while disabled
    /// does not stick.
    /// </summary>
    void OnEnable()
    {
		if(gameObject.layer != 0)
		{
			gameObject.layer = 0;
		}        
    }
    // Use this for initialization
    void Start () {

        if (gameObject.layer != 0)
        {
            gameObject.layer = 0;
        }
    }

    // Update is called once per frame
    void Update () {
    }

}
