/*
 * On each OnGUI pass, shows the count of all loaded Components and then one name per line in a
 * fixed label. Start unloads unused assets once.
 */
using UnityEngine;

public class ShowObject : MonoBehaviour
{
    void OnGUI()
    {
        Object[] objArray = Resources.FindObjectsOfTypeAll(typeof(Component));
        string str = objArray.Length + "\n";
        for (int i = 0; i < objArray.Length; i++)
        {
            str = str + objArray[i].name + "\n";
        }
        GUI.Label(new Rect(10f, 10f, 700f, 450f), str);
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
    }
}
