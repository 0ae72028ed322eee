// Stand-in for the BleedBehavior screen effect: only the amount of blood the game sets is kept;
// the effect itself is a renderer and is not rebuilt.
using UnityEngine;

public class BleedBehavior : MonoBehaviour
{
	public static float BloodAmount;
}
