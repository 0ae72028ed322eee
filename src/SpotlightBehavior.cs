/*
 * Swings a spotlight each second from its current rotation toward a new random downward-tilted
 * direction.
 */
using UnityEngine;

public class SpotlightBehavior : MonoBehaviour {
	
	private Quaternion start, target;
	private float updateTimer;

	// Use this for initialization
	void Start () {
		SetTargetRotation();
	}
	
	// Update is called once per frame
	void Update () {
		
		updateTimer += Time.deltaTime;
		transform.rotation = Quaternion.Slerp( start, target, updateTimer );
		
		if ( updateTimer >= 1f )
		{
			SetTargetRotation();
		}
	}
	
	private void SetTargetRotation()
	{ 
		updateTimer = 0f;
		// Integer ranges exclude the maximum, so x is 10 to 20 with a random sign, which puts the
		// pitch at 70–80 or 100–110 degrees.
		float x = Random.Range( 10, 21 );
		x = Random.Range(0,2) == 0 ? x : -x;
		
		start = transform.rotation;
		target = Quaternion.Euler( x + 90, Random.Range( 0, 360 ), 0 );
	}
}
