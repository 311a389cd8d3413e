/*
 * Records itself as the static instance in Awake and does nothing more.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	public static InputManager instance{get; private set;}

	void Awake () {
		instance = this;
	}
}
