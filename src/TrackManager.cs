/*
 * Builds a race track at scene start from a text file of segment names. Awake loads the file
 * chosen by TrackCarType.instance.trackNum and keeps one name per line after a header line. Start
 * passes the count to GameManager, calls its Init, then calls CreateTracks. CreateTracks turns
 * each name into entries in GameManager's type, degree and altitude arrays, then instantiates a
 * prefab per piece, chaining it to the previous piece's Joint while carrying a running yaw and
 * height. The CarCheck child of each piece is kept so that RefreshCheck can enable the check one
 * piece ahead of the car's position.
 */
using UnityEngine;

public class TrackManager : MonoBehaviour {

    /// <summary>
    /// Copied from TrackCarType.instance.trackNum in LoadFile, so it names the track text asset
    /// that was read.
    /// </summary>
    public int trackNum = 0;

    private string txtFile;

    /// <summary>
    /// Raw segment names from the file in track order; index 0 is the first line after the header.
    /// </summary>
    private string[] trackType;

    /// <summary>
    /// roadPrefab holds the instantiated piece for each index, and roadCarCheck holds that piece's
    /// CarCheck child, which is filled only for pieces with more than two children.
    /// </summary>
    private GameObject[] roadPrefab;
    private GameObject[] roadCarCheck;

    /// <summary>
    /// Road count; LoadFile replaces the 90 initializer with the number of segment lines read, and
    /// being static it is shared by all instances.
    /// </summary>
    static int roadNum = 90;

    /// <summary>
    /// Yaw in degrees given to the next piece placed; each turn piece adds or subtracts its angle
    /// after it has been placed.
    /// </summary>
    private int rotation = 180;
    /// <summary>
    /// Height (y) given to the next piece placed; it starts at 0 and moves by 1 to 3 after each
    /// hill or jump piece.
    /// </summary>
    private int terrainLevel;

    public bool stopEverything = false;

    /// <summary>
    /// Expects LoadFile to have filled trackType and GameManager's per-road arrays to hold at least
    /// roadNum entries, since both passes index them by road number.
    /// </summary>
    public void CreateTracks()
    {
        // First pass maps each name to a RoadType, plus a RoadDegree for turns or a RoadAltitude
        // for hills and jumps; straight pieces set neither. Example: "LeftMedium" gives TurnLeft
        // with Medium.
        for (int i = 0; i < roadNum; i++)
        {
            switch (trackType[i])
            {
                case "Straight":
                    GameManager.instance.trackType[i] = GameManager.RoadType.GoStraight;
                    break;

                case "Hole":
                    GameManager.instance.trackType[i] = GameManager.RoadType.StraightHole;
                    break;

                case "Mud":
                    GameManager.instance.trackType[i] = GameManager.RoadType.StraightMud;
                    break;

                case "LeftShort":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnLeft;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Low;
                    break;

                case "RightShort":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnRight;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Low;
                    break;

                case "LeftMedium":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnLeft;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Medium;
                    break;

                case "RightMedium":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnRight;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Medium;
                    break;

                case "LeftLong":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnLeft;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Hard;
                    break;

                case "RightLong":
                    GameManager.instance.trackType[i] = GameManager.RoadType.TurnRight;
                    GameManager.instance.trackDegree[i] = GameManager.RoadDegree.Hard;
                    break;

                case "UpHillLittle":
                    GameManager.instance.trackType[i] = GameManager.RoadType.UpHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Little;
                    break;

                case "UpHillMedium":
                    GameManager.instance.trackType[i] = GameManager.RoadType.UpHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Medium;
                    break;

                case "UpHillHigh":
                    GameManager.instance.trackType[i] = GameManager.RoadType.UpHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.High;
                    break;

                case "DownHillLittle":
                    GameManager.instance.trackType[i] = GameManager.RoadType.DownHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Little;
                    break;

                case "DownHillMedium":
                    GameManager.instance.trackType[i] = GameManager.RoadType.DownHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Medium;
                    break;

                case "DownHillHigh":
                    GameManager.instance.trackType[i] = GameManager.RoadType.DownHill;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.High;
                    break;

                case "JumpLittle":
                    GameManager.instance.trackType[i] = GameManager.RoadType.Jump;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Little;
                    break;

                case "JumpMedium":
                    GameManager.instance.trackType[i] = GameManager.RoadType.Jump;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.Medium;
                    break;

                case "JumpLong":
                    GameManager.instance.trackType[i] = GameManager.RoadType.Jump;
                    GameManager.instance.trackAltitude[i] = GameManager.RoadAltitude.High;
                    break;

                // Any unknown name becomes a straight road.
                default:
                    GameManager.instance.trackType[i] = GameManager.RoadType.GoStraight;
                    break;
            }
        }

        // Second pass picks a prefab name from the type and degree or altitude, places the piece,
        // then updates the running yaw and height for the piece after it.
        for (int i = 0; i < GameManager.instance.trackType.Length; i++)
        {
            string roadFile;

            switch (GameManager.instance.trackType[i])
            {
                case GameManager.RoadType.GoStraight:
                    roadFile = "RoadStraight";
                    break;

                case GameManager.RoadType.StraightHole:
                    roadFile = "RoadStraightHole";
                    break;

                case GameManager.RoadType.StraightMud:
                    roadFile = "RoadStraightMud";
                    break;

                case GameManager.RoadType.TurnLeft:
                    switch (GameManager.instance.trackDegree[i])
                    {
                        case GameManager.RoadDegree.Hard:
                            roadFile = "RoadTurnLeft90";
                            break;

                        case GameManager.RoadDegree.Medium:
                            roadFile = "RoadTurnLeft60";
                            break;

                        case GameManager.RoadDegree.Low:
                            roadFile = "RoadTurnLeft30";
                            break;

                        // A turn with no matching degree falls back to the 90-degree prefab.
                        default:
                            roadFile = "RoadTurnLeft90";
                            break;
                    }
                    break;

                case GameManager.RoadType.TurnRight:
                    switch (GameManager.instance.trackDegree[i])
                    {
                        case GameManager.RoadDegree.Hard:
                            roadFile = "RoadTurnRight90";
                            break;

                        case GameManager.RoadDegree.Medium:
                            roadFile = "RoadTurnRight60";
                            break;

                        case GameManager.RoadDegree.Low:
                            roadFile = "RoadTurnRight30";
                            break;

                        default:
                            roadFile = "RoadTurnRight90";
                            break;
                    }
                    break;

                case GameManager.RoadType.UpHill:
                    switch (GameManager.instance.trackAltitude[i])
                    {
                        case GameManager.RoadAltitude.High:
                            roadFile = "UpHill3";
                            break;

                        case GameManager.RoadAltitude.Medium:
                            roadFile = "UpHill2";
                            break;

                        case GameManager.RoadAltitude.Little:
                            roadFile = "UpHill1";
                            break;

                        // An unmatched altitude uses the middle prefab, and the downhill and jump
                        // cases below do the same.
                        default:
                            roadFile = "UpHill2";
                            break;
                    }
                    break;

                case GameManager.RoadType.DownHill:
                    switch (GameManager.instance.trackAltitude[i])
                    {
                        case GameManager.RoadAltitude.High:
                            roadFile = "DownHill3";
                            break;

                        case GameManager.RoadAltitude.Medium:
                            roadFile = "DownHill2";
                            break;

                        case GameManager.RoadAltitude.Little:
                            roadFile = "DownHill1";
                            break;

                        default:
                            roadFile = "DownHill2";
                            break;
                    }
                    break;

                case GameManager.RoadType.Jump:
                    switch (GameManager.instance.trackAltitude[i])
                    {
                        case GameManager.RoadAltitude.High:
                            roadFile = "Jump3";
                            break;

                        case GameManager.RoadAltitude.Medium:
                            roadFile = "Jump2";
                            break;

                        case GameManager.RoadAltitude.Little:
                            roadFile = "Jump1";
                            break;

                        default:
                            roadFile = "Jump2";
                            break;
                    }
                    break;

                default:
                    roadFile = "RoadStraight";
                    break;
            }

            // The loaded asset is only a template under Resources/Prefabs; Instantiate creates the
            // scene copy that is kept in roadPrefab.
            GameObject road = Resources.Load("Prefabs/" + roadFile) as GameObject;
            roadPrefab[i] = Instantiate(road) as GameObject;

            // On the last piece, the CarCheck component on the CarCheck child is swapped for a
            // CarCheckFinish. GameManager.roadNum was set equal to roadNum in Start.
            if (i == GameManager.roadNum - 1)
            {
                // Unity defers Destroy to the end of the frame, so the old component is briefly
                // present beside the new one.
                Destroy(roadPrefab[i].transform.FindChild("CarCheck").gameObject.GetComponent<CarCheck>());
                roadPrefab[i].transform.FindChild("CarCheck").gameObject.AddComponent<CarCheckFinish>();
            }

            // The first piece keeps its instantiated position and rotation, and each later piece
            // starts at the previous piece's Joint child, so the pieces chain end to end.
            if (i > 0)
            {
                Vector3 roadV = roadPrefab[i - 1].transform.FindChild("Joint").transform.position;
                // Only x and z come from the joint; y is the accumulated terrainLevel, so heights
                // follow the hill and jump steps rather than the joint's own height.
                roadPrefab[i].transform.position = new Vector3(roadV.x, terrainLevel, roadV.z);
                // rotation holds the yaw left by earlier turns. Example: starting from 180, a
                // LeftMedium piece is placed at 180 and then drops rotation to 120, so the next
                // piece faces 120.
                roadPrefab[i].transform.rotation = Quaternion.Euler(0, rotation, 0);

                if (i == GameManager.roadNum - 1)
                {
                    // Spectators spawn at the final piece's position with no rotation.
                    GameObject cheeringPeople = Resources.Load("Prefabs/CheeringPeople") as GameObject;
                    Instantiate(cheeringPeople, roadPrefab[i].transform.position, Quaternion.identity);
                }
            }

            // Turns change the yaw only after the current piece has been placed, so a piece's own
            // angle applies to the pieces after it; left subtracts and right adds.
            if (GameManager.instance.trackType[i] == GameManager.RoadType.TurnLeft)
            {
                if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Hard)
                {
                    rotation -= 90;
                }
                else if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Medium)
                {
                    rotation -= 60;
                }
                else if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Low)
                {
                    rotation -= 30;
                }
            }

            if (GameManager.instance.trackType[i] == GameManager.RoadType.TurnRight)
            {
                if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Hard)
                {
                    rotation += 90;
                }
                else if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Medium)
                {
                    rotation += 60;
                }
                else if (GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Low)
                {
                    rotation += 30;
                }
            }

            // Uphill raises the next piece's height by 1, 2 or 3, and downhill lowers it by the
            // same amounts. Example: starting from 0, UpHillHigh then DownHillLittle gives 3, then
            // 2.
            if (GameManager.instance.trackType[i] == GameManager.RoadType.UpHill)
            {
                if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.High)
                {
                    terrainLevel += 3;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Medium)
                {
                    terrainLevel += 2;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Little)
                {
                    terrainLevel += 1;
                }
            }

            if (GameManager.instance.trackType[i] == GameManager.RoadType.DownHill)
            {
                if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.High)
                {
                    terrainLevel -= 3;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Medium)
                {
                    terrainLevel -= 2;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Little)
                {
                    terrainLevel -= 1;
                }
            }

            // A jump also lowers terrainLevel by 1, 2 or 3, the same as a downhill of that
            // altitude.
            if (GameManager.instance.trackType[i] == GameManager.RoadType.Jump)
            {
                if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.High)
                {
                    terrainLevel -= 3;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Medium)
                {
                    terrainLevel -= 2;
                }
                else if (GameManager.instance.trackAltitude[i] == GameManager.RoadAltitude.Little)
                {
                    terrainLevel -= 1;
                }
            }

            // Records the heading after this piece's turn.
            GameManager.instance.roadActualDegree[i] = rotation;

            // Pieces are named Track0, Track1 and so on by index and parented under this object.
            roadPrefab[i].name = "Track" + i;
            roadPrefab[i].transform.parent = gameObject.transform;

            // A piece with two or fewer children gets no CarCheck entry, so its slot stays null.
            if (roadPrefab[i].transform.childCount > 2)
            {
                roadCarCheck[i] = roadPrefab[i].transform.FindChild("CarCheck").gameObject;
            }
        }

        // The first check is enabled only once all pieces exist, and the sound manager then builds
        // its sounds with the track already in place.
        RefreshCheck();
        SoundManager.instance.CreateSounds();
        SoundManager.instance.CreateAmbientSound();

    }

    /// <summary>
    /// Enables the CarCheck on the piece after GameManager.instance.actualTrackPos. Example: with
    /// 90 roads, position 0 enables piece 1, position 87 enables piece 88, and from position 88 on
    /// nothing is enabled.
    /// </summary>
    public void RefreshCheck()
    {
        if (GameManager.instance.actualTrackPos + 2 < GameManager.roadNum)
        {
            roadCarCheck[GameManager.instance.actualTrackPos + 1].GetComponent<CarCheck>().enabled = true;
        }
    }

    /// <summary>
    /// Reads "_TracksTxt/track" plus the selected number as a TextAsset (number 3 reads
    /// "_TracksTxt/track3"), then sets roadNum, trackType and the empty piece arrays.
    /// </summary>
    public void LoadFile()
    {
        TextAsset holdTxt = (TextAsset)Resources.Load("_TracksTxt/track" + TrackCarType.instance.trackNum, typeof(TextAsset));
        txtFile = holdTxt.text;
        string[] allLines = txtFile.TrimEnd().Split('\n');
        trackNum = TrackCarType.instance.trackNum;
        // The trim keeps a trailing newline from making an empty last entry, and minus one removes
        // the header. Example: a header plus 90 segments, with or without a final newline, gives
        // 91 entries and 90 roads.
        roadNum = allLines.Length - 1;
        trackType = new string[roadNum];
        roadPrefab = new GameObject[roadNum];
        roadCarCheck = new GameObject[roadNum];

        for (int i = 1; i < roadNum + 1; i++)
        {
            string[] holdString = allLines[i].Split(':');
            // Text after the first colon is trimmed, so a '\r' from Windows line ends or extra
            // spaces still match the names.
            trackType[i - 1] = holdString[1].Trim();
        }
    }

    /// <summary>
    /// Set in Awake, so other scripts reach the track through TrackManager.instance.
    /// </summary>
    public static TrackManager instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Loading in Awake makes roadNum and the arrays exist before any Start runs, including this
    /// class's own.
    /// </summary>
    void Awake()
    {
        LoadFile();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // GameManager must get the count before Init, which sizes its arrays from it.
        GameManager.roadNum = roadNum;
        GameManager.instance.Init();
        CreateTracks();
    }
}
