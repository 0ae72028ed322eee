using UnityEngine;

public class ExplainDinosaurBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 euler = this.transform.localRotation.eulerAngles;
		// Spins about local Y at 20 degrees per second, independent of frame rate.
		euler.y += Time.deltaTime * 20;
		this.transform.localRotation = Quaternion.Euler (euler);
	}
}
