using UnityEngine;
using Xunit;
public class DriveTest {
	[Fact] public void Drive() {
		Play.Start("Game");
		Play.UntilHeard("press_space_to_start_music");
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("/go_");
		Engine.Press(KeyCode.UpArrow);
		int steer = 0;
		for (int i = 0; i < 100*60 && GameManager.instance.carStatus != GameManager.CarStatus.Finish; i++) {
			int len = Play.Heard.Length;
			Engine.Frame();
			string now = Play.Heard.Substring(len);
			if (now.Contains("go_") && now.Contains("pan -1")) { steer = 60; Engine.Press(KeyCode.LeftArrow);}
			if (steer > 0 && --steer == 0) Engine.Release(KeyCode.LeftArrow);
			if (Engine.frameCount % 30 == 0) System.Console.WriteLine($"f{Engine.frameCount} pos {CarScript.instance.transform.position} yaw {GameManager.instance.actualWheelAngle:0} st {GameManager.instance.carStatus} tp {GameManager.instance.actualTrackPos} L {GameManager.instance.carDistanceLeft:0.00} R {GameManager.instance.carDistanceRight:0.00} spd {GameManager.instance.actualSpeed:0.000} fr {GameManager.instance.followCarRot} wa {GameManager.instance.wheelAngle:0.00}");
		}
		System.IO.File.WriteAllText("/tmp/drive.log", Play.Heard);
	}
}
