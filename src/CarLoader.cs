using UnityEngine;

/// <summary>
/// Reads carNum rows of "topSpeed,acceleration,maneuverability" from the text asset, skipping the
/// header on row 0.
/// </summary>
public class CarLoader : MonoBehaviour {

	public int[] carTopSpeed;
	public int[] carAcceleration;
	public int[] carManeuverability;

	public TextAsset txtFile;
	int carNum = 11;

	public static CarLoader instance{ get; private set; }

	void Awake()
	{
		carTopSpeed = new int[carNum];
		carAcceleration = new int[carNum];
		carManeuverability = new int[carNum];

		// Splits on newline only, so with CRLF line endings the last field of each row keeps a
		// carriage return before parsing.
		string[] txtSplit = txtFile.text.Split (new char[] { "\n"[0] });

		// Row i fills slot i-1, so the file needs at least carNum + 1 lines.
		for (int i = 1; i < carNum+1; i++) {

			string[] txtSplit2 = txtSplit [i].Split (new char[] { ","[0] });
			carTopSpeed [i-1] = int.Parse (txtSplit2 [0]);
			carAcceleration [i-1] = int.Parse (txtSplit2 [1]);
			carManeuverability [i-1] = int.Parse (txtSplit2 [2]);

		}

		instance = this;
	}
}
