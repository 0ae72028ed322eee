// Stand-in for the standard-asset CharacterMotor: the game only switches it on and off.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
}
