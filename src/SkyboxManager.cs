using UnityEngine;

public class SkyboxManager : MonoBehaviour {
	public static SkyboxManager instance{get; private set;}

	/// <summary>
	/// Each weather has its sky under Resources/Skyboxes, named as the weather.
	/// </summary>
	public void ApplySkybox () {
		RenderSettings.skybox = Resources.Load ("Skyboxes/" + TrackCarType.instance.trackPropriety, typeof(Material)) as Material;
	}

	void Awake () {
		instance = this;
	}
}
