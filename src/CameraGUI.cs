/*
 * Counts the tagged nodes and players once in Awake and spawns the AI prefab wherever a left-click
 * hits an object tagged Ground. It also draws a scene-switch button and, when stats is set,
 * buttons showing the counts.
 */
using UnityEngine;

public class CameraGUI : MonoBehaviour {
	public int x;
	public int y;
	public bool stats;
	
	public GameObject AI;
	
	public string nextScene = string.Empty;
	
	// Use this for initialization
	public void Awake ()
	{
		GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
		foreach (GameObject n in nodes)
			x = x + 1;
		
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject n in players)
			y = y + 1;		
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (Input.GetButtonUp("Fire1"))
		{
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit))
			{
				if(hit.transform.tag == "Ground")
				{
					// Spawns at the hit object's position rather than the hit point, and counts
					// the spawn in y.
					Instantiate(AI, hit.transform.position, hit.transform.rotation);
					y = y + 1; 
				}
			}
		}
		
	}
	
	void OnGUI()
	{
		// At 1280 wide the left edge is 10.
		if(GUI.Button(new Rect(Screen.width / 128, 5, 125, 20), "Next Scene"))
		{
			Application.LoadLevel(nextScene);
		}
		if(stats)
		{
			// These buttons only display text; clicking them does nothing.
			if(GUI.Button(new Rect(Screen.width / 128, 35, 200, 20), "# if nodes = " + x))
			{
			}
		
			if(GUI.Button(new Rect(Screen.width / 128, 65, 200, 20), "# if AI = " + y))
			{
			}
			
			if(GUI.Button(new Rect(Screen.width / 128, 95, 200, 20), "Left click to spawn more AI"))
			{
			}			
		}
	}
}
