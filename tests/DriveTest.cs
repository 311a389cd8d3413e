using UnityEngine;
using Xunit;
public class DriveTest {
	[Fact] public void Drive() {
		Play.Start("Menu");
		Play.Frames(30);
		Application.LoadLevel("Loading");
		var log = new System.Text.StringBuilder();
		for (int i = 0; i < 8; i++) {
			Engine.Frame();
			RaycastHit hit = default; bool h = CarScript.instance ? Physics.Raycast(CarScript.instance.transform.position, -Vector3.up, out hit, 100) : false;
			log.AppendLine($"f{Engine.frameCount} {Engine.loadedScene} car {(CarScript.instance ? CarScript.instance.transform.position.ToString() : "-")} t0 {GameObject.Find("Track0") != null} hit {h} {hit.distance}");
		}
		System.IO.File.WriteAllText("/tmp/dbg.log", log.ToString() + Play.Heard);
	}
}
