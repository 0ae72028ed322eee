/*
 * Marks a navigation node for AI agents. Awake hides its renderer and starts polling the linked
 * TrafficLight when trafficNode is set. Unless manual is set, it fills possibleNodes by raycasting
 * up to searchRange along its own axes, and noCollisions turns off rigidbody collisions.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour 
{
	public GameObject[] possibleNodes;
	
	public bool manual 		= false;
	public bool actionNode 	= false;
	public bool VertNode 	= false;
	
	public bool trafficNode = false;
	public GameObject trafficLight;
	public bool redLight = false;
	
	public float searchRange = 10.0f;
	public bool noCollisions = true;

	/// <summary>
	/// Copies the light's redLight into this node, where agents read it on arrival.
	/// </summary>
	void TrafficLightCheck()
	{
		if(trafficLight.GetComponent<TrafficLight>().redLight == true)
		{
			redLight = true;
		}
		if(trafficLight.GetComponent<TrafficLight>().redLight == false)
		{
			redLight = false;
		}
	}
	
	// Use this for initialization
	void Awake()
	{	
		gameObject.renderer.enabled = false;
		
		if( trafficNode)
		{
			// The first check comes after 1 second and then every 5, so redLight can trail the
			// light by up to 5 seconds.
			InvokeRepeating("TrafficLightCheck", 1, 5);	
		}
		
		if( ! manual )
		{
			Vector3 forwardDirection 	= transform.TransformDirection(Vector3.forward);
			Vector3 rightDirection 		= transform.TransformDirection(Vector3.right);
			Vector3 upDirection 		= transform.TransformDirection(Vector3.up);
			
			//to keep var from being null;
			RaycastHit hit;
			hit = new RaycastHit();
			
			// Hits fill fixed slots: 0 to 3 for forward, back, right and left, and 4 and 5 for up
			// and down when VertNode is set. possibleNodes must already be that long, and a slot
			// with no tagged hit keeps its inspector value.
			if(Physics.Raycast(transform.position, forwardDirection, out hit, searchRange))
			{
				if( hit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine (transform.position, hit.point, Color.red);
					possibleNodes[0] = hit.transform.gameObject;
				}
			}
			
			if(Physics.Raycast(transform.position, -forwardDirection, out hit, searchRange))
			{
				if( hit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine (transform.position, hit.point, Color.red);
					possibleNodes[1] = hit.transform.gameObject;
				}
			}
			
			if(Physics.Raycast(transform.position, rightDirection, out hit, searchRange))
			{
				if( hit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine (transform.position, hit.point, Color.red);
					possibleNodes[2] = hit.transform.gameObject;
				}
			}
			
			if(Physics.Raycast(transform.position, -rightDirection, out hit, searchRange))
			{
				if( hit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine (transform.position, hit.point, Color.red);
					possibleNodes[3] = hit.transform.gameObject;
				}
			}
			
			if( VertNode )
			{
				if(Physics.Raycast(transform.position, upDirection, out hit, searchRange))
				{
					if( hit.transform.gameObject.tag == "Node")
					{
						Debug.DrawLine (transform.position, hit.point, Color.red);
						possibleNodes[4] = hit.transform.gameObject;
					}
				}				
				if(Physics.Raycast(transform.position, -upDirection, out hit, searchRange))
				{
					if( hit.transform.gameObject.tag == "Node")
					{
						Debug.DrawLine (transform.position, hit.point, Color.red);
						possibleNodes[5] = hit.transform.gameObject;
					}
				}
			}
		}
		
		// Needs a Rigidbody on this object when noCollisions is set.
		if( noCollisions )
			rigidbody.detectCollisions = false;
	}
}
