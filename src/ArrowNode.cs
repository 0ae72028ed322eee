/*
 * Marks an object as a waypoint and links it to one next ArrowNode, which may be null.
 */
using UnityEngine;

public class ArrowNode : MonoBehaviour {

    public ArrowNode targetNode;
}
