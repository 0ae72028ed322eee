// Stand-in for the standard-asset FPSInputController: the game only switches it on and off; the
// host moves the player while it is enabled.
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
}
