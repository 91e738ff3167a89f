/*
 * Declares a state machine behaviour with no members, so it adds no per-state logic.
 */
using UnityEngine;

public class NMecanimSoundBehaviour : StateMachineBehaviour
{ 	
}
