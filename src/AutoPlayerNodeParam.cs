/*
 * Inspector data: an array of node objects with arrays of wait times, move speeds, arrival
 * commands and rotate flags, plus dinosaur and pteranodon references.
 */
using UnityEngine;

public class AutoPlayerNodeParam : MonoBehaviour {

    public enum Command
    {
        Wait = 0,
        DinoFaceAndWait,
        DinoChase,
        RideOnPtera
    }

    public GameObject[] nodes;

    public float[] waitTimesAtArrived;

    public float[] moveSpeeds;

    public Command[] commandsAtArrived;

    public bool[] rotateForward;

    public ChaseDinosaur chaseDinosaur;

    public Pteranodon pteranodon;
}
