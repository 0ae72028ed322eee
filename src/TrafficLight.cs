/*
 * Toggles an attached Light between color0, the red state, and color1, with redLight tracking the
 * state. The first switch comes after 7 seconds and later ones every 10.
 */
using UnityEngine;

public class TrafficLight : MonoBehaviour {
	public float 	Timer;
	public float 	coolDown;
	
	public Color	color0	= Color.red;
	public Color 	color1	= Color.green;
	
	public bool		redLight = true;
	
	// Use this for initialization
	void Awake ()
	{
		light.color = color0;
		Timer = 7;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if(Timer > 0)
		{
			Timer -= Time.deltaTime;
		}
		// Clamping to 0 makes the equality test below reliable.
		if(Timer < 0)
		{
			Timer = 0;
		}
		if(Timer == 0)
		{
			changeColour();
		}
		
	}
	
	public void changeColour()
	{
		if(redLight == true)
		{
			light.color = color1;
			redLight = false;
		}
		else
		{
			light.color = color0;
			redLight = true;
		}
		Timer = 10;
	}
}
