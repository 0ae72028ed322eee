/*
 * Builds one of two node-set prefabs in Awake, chosen by the global auto-player flag, and attaches
 * the copy under this object at the local origin.
 */
using UnityEngine;

public class NodeBunchBehaviour : MonoBehaviour {

    public GameObject normalModeNodesPrefab;
    public GameObject autoPlayerModeNodesPrefab;

	// Use this for initialization
	void Awake () {

        GameObject obj = null;

        if (Utility.GetGlobalSettings().autoPlayerMode)
        {
            obj = Instantiate(autoPlayerModeNodesPrefab) as GameObject;
        }
        else
        {
            obj = Instantiate(normalModeNodesPrefab) as GameObject;
        }

        obj.transform.parent = this.transform;
        obj.transform.localPosition = Vector3.zero;
  
	}
	
}
