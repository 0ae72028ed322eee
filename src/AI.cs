/*
 * Drives an agent along a graph of Waypoint objects. Start picks the nearest object tagged with
 * searchNode, and each Update turns toward curNode and moves forward while it is farther than 1.5
 * units. On arrival, DoAction may pause the agent before FindNewNode picks a random neighbour.
 * newNode must be null before each FindNewNode call, which Update and StartEvent1 ensure.
 */
using UnityEngine;
using System.Collections;

public class AI : MonoBehaviour 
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
	public Vector3 currentPosition { get { return transform.position;}}
	#endregion Public
	
	public virtual void Awake()
	{
	}
	
	#region Protected methods
	
	// Use this for initialization
	protected virtual void Start()
	{
		curNode = FindStartNode();
		animator = GetComponent<Animator>();
		characterController = GetComponent<CharacterController>();		
	}
	
	// Update is called once per frame
	protected virtual void Update() 
	{
		// Thresholds: speed 0 plays Action, 6 or more plays Run, and anything else plays Walk,
		// including the default 0.04 and the 2 that DoAction sets.
		if( animator == null && doesAnimations)
		{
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
		
		// The blend factor is deltaTime * damping, so at 60 fps and damping 6 each frame covers a
		// tenth of the remaining turn.
		transform.rotation = Quaternion.Slerp(transform.rotation, 
		                                      lookAtRotation,
		                                      Time.deltaTime * damping);
		
		if (Vector3.Distance(curNode.transform.position, currentPosition) > 1.5)
		{
			if( characterController != null )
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
			
			// The next node is chosen even while DoAction holds speed at 0, so the agent faces it
			// and waits before walking on.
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
		
		// Makes up to 16 random picks. The int overload of Random.Range excludes the maximum, so
		// indices run from 0 to Length - 1, and a null slot counts as a failed pick. With two
		// neighbours, one of them preNode, all 16 fail with odds of 1 in 65536, and null is
		// returned.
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
		// Falls back to this agent's own object when nothing carries the searchNode tag.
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
	
	public GameObject FindStartNode(Vector3 position)
	{
		var closest = gameObject;
		var nodes = GameObject.FindGameObjectsWithTag(searchNode); 
		float min = Mathf.Infinity;
		
		foreach (var n in nodes)
		{
			var diff = n.transform.position - position;
			var distSqr = diff.sqrMagnitude; // NOTE: Use SqrMagnitude instead of Magnitude because it is faster.
			if (distSqr < min)
			{
				closest = n;
				min = distSqr;
			}
		}
		
		return closest;
	}

	/// <summary>
	/// Moves the agent, with the position relative to its parent if it has one, then picks the
	/// nearest node from there. It also clears newNode and preNode so neither the pick loop nor the
	/// backtrack check sees stale nodes.
	/// </summary>
	public void StartEvent1( Vector3 position )
	{
		transform.localPosition = position;
		curNode = FindStartNode();
		newNode = null;
		preNode = null;
	}
	
	public virtual IEnumerator DoAction()
	{
		speed = 0;
		// The int overload waits 3 to 11 whole seconds, and afterwards speed is set to 2 whatever
		// it was before.
		yield return new WaitForSeconds(Random.Range(3,12));
		speed = 2;
	}
	#endregion Protected methods
}
