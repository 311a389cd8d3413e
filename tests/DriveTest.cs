using UnityEngine;
using Xunit;
public class DriveTest {
	[Fact] public void Drive() {
		Play.Start("Game");
		Play.UntilHeard("press_space_to_start_music");
		Play.Tap(KeyCode.Space);
		Play.UntilHeard("/go_");
		Engine.Press(KeyCode.UpArrow);
		for (int i = 0; i < 200*60 && GameManager.instance.carStatus != GameManager.CarStatus.Finish; i++) {
			Engine.Frame();
			if (Engine.frameCount % 30 == 0) System.Console.WriteLine($"f{Engine.frameCount} pos {CarScript.instance.transform.position} yaw {GameManager.instance.actualWheelAngle:0} st {GameManager.instance.carStatus} tp {GameManager.instance.actualTrackPos} L {GameManager.instance.carDistanceLeft:0.00} R {GameManager.instance.carDistanceRight:0.00} spd {GameManager.instance.actualSpeed:0.000} rpm {GameManager.instance.actualRPM:0} g {GameManager.instance.actualGear} dmg {GameManager.instance.damageAmount} fr {GameManager.instance.followCarRot}");
		}
		Play.Frames(60*40);
		System.IO.File.WriteAllText("/tmp/drive.log", Play.Heard);
	}
}
