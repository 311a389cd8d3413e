/*
 * Draws a debug picker with OnGUI: a row of car buttons and a grid of track buttons. Each click
 * stores the choice in TrackCarType and reloads through TrackLoader.LoadFile, and the last button
 * loads the Loading scene.
 */
using UnityEngine;

public class DebugMenu : MonoBehaviour {

    /// <summary>
    /// selectedCar is 0-based, while selectedTrack numbers start at 1.
    /// </summary>
    int selectedCar = 0;
    int carNumber = 11;
    int nationsNumber = 11;
    int regionsNumber = 5;
    int specialTracksNumber = 1;

    int selectedTrack = 1;

    private void OnGUI()
    {
        GUI.Button(new Rect(0, 0, 200, 30), "SELEZIONA AUTO:");

        for (int i = 0; i < carNumber; i++)
        {
            if (selectedCar == i)
                GUI.color = Color.green;
            else
                GUI.color = Color.white;

            if (GUI.Button(new Rect(80 * i, 30, 80, 30), "AUTO " + (i + 1)))
            {
                selectedCar = i;
                // Plays the menu clip for the chosen car from Resources at Sfx/Menu/vehicle
                // followed by its 1-based number.
                AudioClip aC = Resources.Load("Sfx/Menu/vehicle" + (i + 1)) as AudioClip;
                AudioSource.PlayClipAtPoint(aC, Vector3.zero);
                UpdateLoader();
            }
        }
        
        GUI.color = Color.white;
        GUI.Button(new Rect(0, 90, 200, 30), "SELEZIONA TRACCIATO:");

        for (int i = 0; i < nationsNumber; i++)
        {
            int rs;
            // Row 10, the eleventh, shows only specialTracksNumber buttons.
            if (i == 10)
                rs = specialTracksNumber;
            else
                rs = regionsNumber;

            for (int j = 0; j < rs; j++)
            {
                // Row 2, column 3 gives 3+1+5*2 = 14, and the single special track is 51.
                int k = j + 1 + regionsNumber * i;
                if (selectedTrack == k)
                    GUI.color = Color.green;
                else
                    GUI.color = Color.white;
                if (GUI.Button(new Rect(100 * j, 120 + 30 * i, 100, 30), string.Empty + k))
                {
                    selectedTrack = k;
                    UpdateLoader();
                }
            }
        }
        GUI.color = Color.white;
        if (GUI.Button(new Rect(0,480,200,60),"VAI AL TRACCIATO"))
        {
			Application.LoadLevel("Loading");
        }
    }

    private void UpdateLoader()
    {
        TrackCarType.instance.carNum = selectedCar;
        TrackCarType.instance.trackNum = selectedTrack;
        TrackLoader.instance.LoadFile();
    }

}
