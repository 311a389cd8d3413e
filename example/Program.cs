// The start: plays the engine's part on the stand-in in stubs/UnityEngine. Sounds are printed
// lines; keys typed in the terminal are the player's input.
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Scenes.CreateSettings();
		Engine.Run(args.Length > 0 ? args[0] : "Menu", PrintHud);
	}

	/// <summary>About once a second during a race, the HUD's texts as one line.</summary>
	static void PrintHud()
	{
		if (Engine.frameCount % 60 != 0 || GameManager.instance == null || !GameManager.instance.isRaceStarted)
			return;
		System.Console.WriteLine("HUD  speed " + Text("CarSpeedTxt") + "  damage " + Text("CarDamageTxt") + "  gear " + Text("GearTxt") + "  time " + Text("TimeTxt"));
	}

	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}
