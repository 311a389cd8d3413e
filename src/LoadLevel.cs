using UnityEngine;
using System.Xml.Serialization;

public class LoadLevel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Acts as a pass-through scene that loads "Game" as soon as it starts.
		Application.LoadLevel ("Game");
	}

}
