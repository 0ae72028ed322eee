/*
 * Walks an agent along Waypoint objects. Awake picks the nearest object tagged with searchNode,
 * and Update turns toward curNode and moves while it is more than 1.5 units away. On arrival,
 * DoAction may pause it before FindNewNode picks a random neighbour. When a Rigidbody is attached,
 * position, rotation and movement go through it; otherwise a CharacterController or the plain
 * transform moves the agent.
 */
using UnityEngine;
using System.Collections;

public class AI_orig : MonoBehaviour 
{
	public GameObject	ragdoll;
	
	public GameObject[]	possibleNodes;
	public GameObject 	curNode;
	public GameObject	preNode;
	
	protected GameObject	newNode;

	public 	string	Action = "idle";
	public 	string	Walk = "walk";
	public 	string	Run = "run";

	public bool doesActions = false;
	public bool dontBackTrack = false;

	public float speed 	= 0.04f;
	public float damping = 6.0f;

	public bool doesAnimations = true;
	
	public string searchNode = "Node";		
	
	Animator animator;
	CharacterController characterController;

	#region Public interface
	public Vector3 currentPosition 
	{ 
		get 
		{ 
			// Gets the position using the Rigidbody if we have one. Otherwise use the transform.
			return rigidbody != null ? rigidbody.position: transform.position;
		}
	}
	#endregion Public		
	
	public virtual void Awake()
	{
		curNode = FindStartNode();
		animator = GetComponent<Animator>();
		characterController = GetComponent<CharacterController>();
	}
	
	/// <summary>
	/// Move the AI.
	/// </summary>
	public void Update()
	{
		if( animator == null && doesAnimations)
		{
			// speed 0 plays Action, 6 or more plays Run, and anything else plays Walk, so both
			// DoAction's 2 and the default 0.04 give Walk.
			if( speed == 0 )
			{
				if( Action != null) animation.Play(Action);
			}
			// Walking or running?
			else if( speed >= ( 2 * 3 ) )
			{
				if( Run != null) animation.Play(Run);
			}
			else
			{
				if( Walk != null) animation.Play(Walk);
			}
		}
		
		var lookAtRotation =  Quaternion.LookRotation(
			curNode.transform.position - currentPosition
			);
		
		if( rigidbody != null )
		{
			rigidbody.rotation = Quaternion.Slerp(transform.rotation, 
				                                      lookAtRotation, Time.deltaTime * damping);
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, 
			                                      lookAtRotation,
			                                      Time.deltaTime * damping);
		}
		
		if (Vector3.Distance(curNode.transform.position, currentPosition) > 1.5)
		{
			if( rigidbody != null )
			{
				// Velocity is in units per second, so unlike the other two branches it is not
				// scaled by deltaTime.
				rigidbody.velocity = (transform.TransformDirection(Vector3.forward) * speed);
			}
			else if( characterController != null )
			{
				characterController.SimpleMove(transform.TransformDirection(Vector3.forward) * speed * Time.deltaTime);
			}
			else
			{
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
			}
		}
		else
		{
			if( doesActions )
			{
				if( curNode.GetComponent<Waypoint>().actionNode )
					StartCoroutine( DoAction() );
			}
			
			if( curNode.GetComponent<Waypoint>().trafficNode 
				&& curNode.GetComponent<Waypoint>().redLight)
			{
				StartCoroutine( DoAction() );
			}			
			
			// The next node is picked at once; while DoAction holds speed at 0, the agent turns
			// toward it but stays put.
			curNode = FindNewNode();
			newNode = null;
		}
		
		if( curNode == null )
		{
			// No node was found: stay on the one just reached (now preNode) and pick again next
			// frame, when the node before it counts as a way on.
			curNode = preNode;
		}
	}
	
	public GameObject FindNewNode()
	{
		int tries = 16;
		
		possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;
		
		// Random.Range with ints excludes the maximum, so indices run from 0 to Length - 1. A null
		// entry counts as a failed try, and so does preNode when dontBackTrack is set; after 16
		// failures null is returned.
		while( newNode == null && tries-- > 0 )
		{
			newNode = possibleNodes[(int)Random.Range(0,possibleNodes.Length)];
			
			if( dontBackTrack )
			{
				if( newNode == preNode )
				{
					newNode = null;
				}
			}
		}

		preNode = curNode;
		
		return newNode;
	}
	
	public GameObject FindStartNode()
	{
		// Returns this agent's own object when nothing carries the searchNode tag.
		var closest = gameObject;
		var nodes = GameObject.FindGameObjectsWithTag(searchNode); 
		float min = Mathf.Infinity;
		
		foreach (var n in nodes)
		{
			var diff = n.transform.position - currentPosition;
			var distSqr = diff.sqrMagnitude; // NOTE: Use SqrMagnitude instead of Magnitude because it is faster.
			if (distSqr < min)
			{
				closest = n;
				min = distSqr;
			}
		}
		
		return closest;
	}
	
	public virtual IEnumerator DoAction()
	{
		speed = 0;
		// Waits 3 to 11 whole seconds, then sets speed to 2 regardless of its starting value.
		yield return new WaitForSeconds(Random.Range(3,12));
		speed = 2;
	}
}
