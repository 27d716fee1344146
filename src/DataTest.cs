/*
 * Loads the "datatest" import data as a list of DataNode objects at startup and logs each one
 * through DataNode.ToString, so the loaded field values can be checked in the console.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataTest : MonoBehaviour
{
	public class DataNode
	{
		public string mName;
		public int mCount;
		public float mWidth;
		public float mHeight;
    	
		public override string ToString()
		{
			return "mName=" + mName + " mCount=" + mCount + " mWidth=" + mWidth + " mHeight=" + mHeight;
		}
	}
    
	// Use this for initialization
	void Start ()
	{
		List<DataNode> datasNodes = DataReader.LoadImportData<DataNode>("datatest");
		for (int i = 0; i < datasNodes.Count; ++i)
		{
			Debug.Log (datasNodes[i].ToString());
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
