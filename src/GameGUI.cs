/*
 * Mirrors GameManager race values onto the UI every frame: bar widths for RPM and damage, text for
 * RPM, damage, gear and time, and the right edge of the track-position bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGUI : MonoBehaviour {

	public GameObject trackPosition;
	public GameObject trackTime;
	public GameObject carSpeed;
	public GameObject carDamage;
	public GameObject carSpeedTxt;
	public GameObject carDamageTxt;
	public GameObject gearTxt;
	public GameObject timeTxt;

	public float trackPositionMax;
	public float carSpeedMax;
	public float carDamageMax;

	/// <summary>
	/// Records full bar widths from layout; Update sets widths straight from the raw values and
	/// does not read these.
	/// </summary>
	void Awake(){
		trackPositionMax = trackPosition.GetComponent<RectTransform>().rect.width;
		carSpeedMax = carSpeed.GetComponent<RectTransform>().rect.width;
		carDamageMax = carDamage.GetComponent<RectTransform>().rect.width;
	}

	void Update () {

		int elapsedTimeMinutesInt = (int)Mathf.Floor(GameManager.instance.raceTime/60);
		int elapsedTimeSeconsInt = (int)Mathf.Floor(GameManager.instance.raceTime%60);
		// Hundredths are the last two digits of floored raceTime*100; 75.437 s gives 7543, so the
		// label reads 01:15:43.
		string elapsedTimeMilli = Mathf.Floor(GameManager.instance.raceTime*100).ToString("00");


		carSpeed.GetComponent<RectTransform>().sizeDelta=new Vector2(Mathf.RoundToInt(GameManager.instance.actualRPM),0);
		carDamage.GetComponent<RectTransform>().sizeDelta=new Vector2(Mathf.RoundToInt(GameManager.instance.damageAmount),0);
		carSpeedTxt.GetComponent<Text>().text=""+Mathf.RoundToInt(GameManager.instance.actualRPM);
		carDamageTxt.GetComponent<Text>().text=""+Mathf.RoundToInt(GameManager.instance.damageAmount);
		// actualGear is zero-based, so the label shows it plus one.
		gearTxt.GetComponent<Text>().text=""+(GameManager.instance.actualGear+1);
		timeTxt.GetComponent<Text>().text=elapsedTimeMinutesInt.ToString("00")+":"+elapsedTimeSeconsInt.ToString("00")+":"+elapsedTimeMilli.Substring(elapsedTimeMilli.Length-2);
		// The bar spans 720 units; with roadNum 100 each piece moves it 7.2.
		trackPosition.GetComponent<RectTransform>().offsetMax=new Vector2((-720f+GameManager.instance.actualTrackPos*(720f/GameManager.roadNum)),0f);
	}
}
