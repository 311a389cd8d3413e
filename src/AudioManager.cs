/*
 * Plays all of the race audio: proximity beeps, voice announcements, car sound effects and spoken
 * scores. SayWord and SayNumber play on the object's own AudioSource, so each call replaces the
 * clip before it. The coroutines therefore wait each returned clip length plus pauseAmount before
 * the next call, which keeps the clips in order. Beeps, Speak phrases and effects use short-lived
 * GameObjects of their own, so they can overlap. At the end of a race GameFinish adds the race
 * score to totals kept in PlayerPrefs, reads out the results, and hands off to TournamentLoop or
 * ChampionshipLoop, which set GameManager menu flags when they finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Needs an AudioSource on the same GameObject, because Start, SayNumber and SayWord fetch it with
/// GetComponent and use it directly.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Clip used for each proximity beep. PlayClip scales it by GameManager.audioMultiplier only if
    /// the asset is named "beep".
    /// </summary>
    public AudioClip beep;

    /// <summary>
    /// Gap in seconds added after each spoken clip. With a 0.8 s clip the coroutine waits 1.1 s
    /// before the next one.
    /// </summary>
    private float pauseAmount = .3f;

    /// <summary>
    /// While this is true, pressing Space replays TournamentLoop. Both result loops set it back to
    /// false as their first step.
    /// </summary>
    public bool trackFinished;

    /// <summary>
    /// Timers for each side that grow by two per second while an obstacle is close. A beep fires
    /// when a timer passes the current distance on that side.
    /// </summary>
    private float beepAmountLeft, beepAmountRight;

    /// <summary>
    /// The names ending in an underscore hold the totals read from PlayerPrefs before this race.
    /// The others hold those totals plus this race's score, and the result loops read those aloud.
    /// </summary>
    private int finalScoreTournament, finalScoreTournament_, finalScoreChampionship, finalScoreChampionship_;

    /// <summary>
    /// Distance under which the side beeps start.
    /// </summary>
    private float distanceSoundMin;

    /// <summary>
    /// Suffix added to "Sfx" to build the voice folder name, giving "Sfx-en" or "Sfx-it".
    /// </summary>
    private string langFolder;

    /// <summary>
    /// Singleton reference assigned in Awake. Only this class can set it.
    /// </summary>
    public static AudioManager instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Picks the voice folder from the game language. Any language other than Italian uses the
    /// English folder.
    /// </summary>
    void Start()
    {
        switch (GameManager.instance.language)
        {
            case GameManager.Language.English:
                langFolder = "-en";
                break;
            case GameManager.Language.Italian:
                langFolder = "-it";
                break;
            default:
                langFolder = "-en";
                break;
        }

        // Muting the shared AudioSource here also silences SayNumber, which has no debug check of
        // its own.
        if (GameManager.debugDisableVoices == true)
        {
            GetComponent<AudioSource>().mute = true;
        }
    }

    void Update()
    {
        // Space replays the tournament summary after a finished track. StopAllCoroutines first
        // halts any announcement still running, so two sequences never drive the shared
        // AudioSource at the same time.
        if (trackFinished && Input.GetKeyDown(KeyCode.Space))
        {
            StopAllCoroutines();
            StartCoroutine("TournamentLoop");
        }

        // Both camera modes use the same threshold of 1.5.
        if (GameManager.instance.followCarRot)
        {
            distanceSoundMin = 1.5f;
        }
        else
        {
            distanceSoundMin = 1.5f;
        }

        if (GameManager.instance.carDistanceLeft < distanceSoundMin) //1.5m is the length of a little object, in unity.
        {
            // The timer grows by 2 per second and a beep fires once it passes the distance, so
            // beeps repeat every distance/2 seconds. At a distance of 1.0 that is every 0.5 s, and
            // at 0.2 every 0.1 s.
            beepAmountLeft += Time.deltaTime * 2;
            if (beepAmountLeft > GameManager.instance.carDistanceLeft)
            {
                // The beep sounds only while carStatus is Drive. The timer still resets in other
                // states, so the rhythm keeps running silently. Pan -1 puts the beep in the left
                // speaker.
                if (GameManager.instance.carStatus == GameManager.CarStatus.Drive)
                    PlayClip(beep, -1);

                beepAmountLeft = 0;
            }
        }
        else
        {
            // Leaving the zone resets the timer, so on the next approach a full interval passes
            // before the first beep.
            beepAmountLeft = 0;
        }

        if (GameManager.instance.carDistanceRight < distanceSoundMin) //1.5m is the length of a little object, in unity.
        {
            // Same rhythm as the left side. Pan 1 sends the beep to the right speaker.
            beepAmountRight += Time.deltaTime * 2;
            if (beepAmountRight > GameManager.instance.carDistanceRight)
            {
                if (GameManager.instance.carStatus == GameManager.CarStatus.Drive)
                    PlayClip(beep, 1);

                beepAmountRight = 0;
            }
        }
        else
        {
            beepAmountRight = 0;
        }

    }

    /// <summary>
    /// Voice phrases handled by Speak. Each maps to a clip base name, and in English a random
    /// numbered variant of that name is usually chosen.
    /// </summary>
    public enum Speech
    {
        Intro,
        Instructions,
        PressEnter,
        UseArrowKeys,
        PressToRestart,
        PressToMenu,

        Go,
        Ok,
        GoStraight,
        Hole,
        Mud,

        ShortCurveLeftIn, //in
        MediumCurveLeftIn,
        LongCurveLeftIn,
        ShortCurveRightIn,
        MediumCurveRightIn,
        LongCurveRightIn,

        LittleDownHill,
        MediumDownhill,
        HighDownhill,

        LittleUphill,
        MediumUphill,
        HighUphill,

        LittleJump,
        MediumJump,
        HighJump,

        n3,
        n2,
        n1,

        Semaphore
    }

    /// <summary>
    /// Builds a clip name from the phrase and plays it through PlayClip, so phrases can overlap
    /// each other and the numbered readouts. UnityEngine.Random.Range with int arguments excludes
    /// its upper bound: Range(0, 4) gives suffixes _0 to _3 and Range(0, 2) gives _0 or _1. Italian
    /// always loads the name without a suffix. Pan -1, 0 or 1 places the voice left, centre or
    /// right.
    /// </summary>
    public void Speak(Speech phrase, int pan = 0)
    {
        string speak;

        switch (phrase)
        {
            // Intro, Instructions and Semaphore have a single clip in both languages.
            case Speech.Intro:
                speak = "game_title";
                break;
            case Speech.Instructions:
                speak = "instructions";
                break;
            case Speech.PressEnter:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "press_space_to_start_music_" + UnityEngine.Random.Range(0, 2);
                }
                else
                {
                    speak = "press_space_to_start_music";
                }
                break;
            case Speech.UseArrowKeys:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "use_arrow_keys_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "use_arrow_keys";
                }
                break;
            case Speech.PressToRestart:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "press_to_restart_" + UnityEngine.Random.Range(0, 2);
                }
                else
                {
                    speak = "press_to_restart";
                }
                break;
            case Speech.PressToMenu:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "press_to_menu_restart_" + UnityEngine.Random.Range(0, 1);
                }
                else
                {
                    speak = "press_to_menu_restart";
                }
                break;
            case Speech.GoStraight:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "go_straight_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "go_straight";
                }
                break;
            case Speech.Hole:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "hole_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "hole";
                }
                break;
            case Speech.Mud:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "mud_puddle_" + UnityEngine.Random.Range(0, 2);
                }
                else
                {
                    speak = "mud_puddle";
                }
                break;
            case Speech.Go:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "go_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "go";
                }
                break;
            case Speech.Ok:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "ok_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "ok";
                }
                break;
            case Speech.LongCurveLeftIn:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "long_curve_left_in_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "long_curve_left_in";
                }
                break;
            case Speech.LongCurveRightIn:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "long_curve_right_in_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "long_curve_right_in";
                }
                break;
            case Speech.MediumCurveLeftIn:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "medium_curve_left_in_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "medium_curve_left_in";
                }                
                break;
            case Speech.MediumCurveRightIn:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "medium_curve_right_in_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "medium_curve_right_in";
                }
                break;
            case Speech.ShortCurveLeftIn: 
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "short_curve_left_in_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "short_curve_left_in";
                }
                break;
            case Speech.ShortCurveRightIn:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "short_curve_right_in_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "short_curve_right_in";
                }
                break;
            case Speech.LittleDownHill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "small_downhill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "small_downhill";
                }
                break;
            case Speech.MediumDownhill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "medium_downhill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "medium_downhill";
                }
                break;
            case Speech.HighDownhill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "high_downhill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "high_downhill";
                }
                break;
            case Speech.LittleUphill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "small_uphill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "small_uphill";
                }                
                break;
            case Speech.MediumUphill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "medium_uphill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "medium_uphill";
                }
                break;
            case Speech.HighUphill:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "high_uphill_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "high_uphill";
                }
                break;
            case Speech.LittleJump:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "small_jump_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "small_jump";
                }
                break;
            case Speech.MediumJump:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "medium_jump_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "medium_jump";
                }
                break;
            case Speech.HighJump:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "high_jump_" + UnityEngine.Random.Range(0, 4);
                }
                else
                {
                    speak = "high_jump";
                }
                break;
            // The countdown phrases load clips named r3, r2 and r1, with three English variants
            // each.
            case Speech.n3:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "r3_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "r3";
                }
                break;
            case Speech.n2:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "r2_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "r2";
                }
                break;
            case Speech.n1:
                if (GameManager.instance.language == GameManager.Language.English)
                {
                    speak = "r1_" + UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    speak = "r1";
                }
                break;
            case Speech.Semaphore: 
                speak = "semaphore";
                break;
            default:
                speak = string.Empty;
                break;
        }

        // Loads a clip from Resources, for example Sfx-en/hole_2 or Sfx-it/hole. The clip must
        // exist, because PlayClip reads its name and length.
        AudioClip speech = Resources.Load("Sfx"+langFolder+"/" + speak) as AudioClip;

        PlayClip(speech, pan);
    }

    /// <summary>
    /// Car sound effects for SEffect. Their clips sit in one CarSfx folder that every language
    /// shares.
    /// </summary>
    public enum Sfx
    {
        CarStart,
        CarCrash,
        CarExplosion,
        Hole,
        Mud,
        Jump,
        JumpDamage,
        GearChange
    }

    /// <summary>
    /// Picks a CarSfx clip and plays it through PlaySFX at the given pan and volume. Crash and jump
    /// each draw one of four clips, for example impact0 to impact3, with no underscore before the
    /// index, unlike the voice variants.
    /// </summary>
    public void SEffect(Sfx sfx, int pan, float volume)
    {
        string sfxPath;

        switch (sfx)
        {
            case Sfx.CarCrash:
                sfxPath = "impact" + UnityEngine.Random.Range(0, 4);
                break;
            case Sfx.Hole:
                sfxPath = "hole_sfx";
                break;
            case Sfx.Mud:
                sfxPath = "mud";
                break;
            case Sfx.Jump:
                sfxPath = "jump" + UnityEngine.Random.Range(0, 4);
                break;
            case Sfx.JumpDamage:
                sfxPath = "jump_damage";
                break;
            case Sfx.CarExplosion:
                sfxPath = "explosion";
                break;
            case Sfx.GearChange:
                sfxPath = "gear_change";
                break;
            default:
                sfxPath = string.Empty;
                break;
        }

        AudioClip soundEffect = Resources.Load("CarSfx/" + sfxPath) as AudioClip;

        PlaySFX(soundEffect, pan, volume);
    }

    /// <summary>
    /// Plays one prerecorded number clip on the shared AudioSource and returns its length so
    /// callers can wait for it. A value from 0 to 99999 loads the clip with that number as its
    /// name. SayNumberWait breaks larger values into pieces such as 0 to 21, round tens, round
    /// hundreds and single digits. Negatives load below_zero and values above the range load
    /// too_much.
    /// </summary>
    public float SayNumber(int number)
    {
        AudioClip numberClip;

        if (number >= 0 && number <= 99999)
        {
            // The resource name is the number written in decimal, for example Sfx-it/Numbers/300.
            numberClip = Resources.Load("Sfx"+langFolder+"/Numbers/" + number.ToString()) as AudioClip;
            GetComponent<AudioSource>().clip = numberClip;
            GetComponent<AudioSource>().Play();
        }
        else if (number < 0)
        {
            numberClip = Resources.Load("Sfx"+langFolder+"/Numbers/below_zero") as AudioClip;
            GetComponent<AudioSource>().clip = numberClip;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            numberClip = Resources.Load("Sfx"+langFolder+"/Numbers/too_much") as AudioClip;
            GetComponent<AudioSource>().clip = numberClip;
            GetComponent<AudioSource>().Play();
        }

        // The clip must exist: a missing file leaves numberClip null, and reading its length then
        // throws.
        return numberClip.length;
    }

    /// <summary>
    /// Plays a voice clip by path on the shared AudioSource and returns its length, which callers
    /// pass to WaitForSeconds. In English with diffClips above zero, SayWord("points", 6) loads one
    /// of Sfx-en/points_0 to points_5. Italian, or diffClips 0 as used for circuit names, loads the
    /// plain path. The length is returned even when voices are disabled, so sequences keep their
    /// timing in silence.
    /// </summary>
    public float SayWord(string word, int diffClips)
    {
        AudioClip clip;

        if (GameManager.instance.language == GameManager.Language.English && diffClips > 0)
        {
            clip = Resources.Load("Sfx"+langFolder+"/" + word + "_" + UnityEngine.Random.Range(0, diffClips)) as AudioClip;
        }
        else
        {
            clip = Resources.Load("Sfx"+langFolder+"/" + word) as AudioClip;
        }

        GetComponent<AudioSource>().clip = clip;
        if (GameManager.debugDisableVoices == false)
            GetComponent<AudioSource>().Play();
        return clip.length;
    }

    /// <summary>
    /// Plays a clip on a new throwaway GameObject, so several clips can sound at once, each with
    /// its own pan. The object is destroyed after the clip's length, so the returned AudioSource is
    /// usable only until then. Only the semaphore and beep clips follow
    /// GameManager.audioMultiplier; every other clip plays at full volume. Setting the volume after
    /// Play still works, because AudioSource volume applies while the clip plays.
    /// </summary>
    public AudioSource PlayClip(AudioClip clip, int pan)
    {
        GameObject audioObject = new GameObject(clip.ToString());
        AudioSource audioSource = audioObject.AddComponent<AudioSource>();

        audioSource.clip = clip;
        audioSource.panStereo = pan;
        if (GameManager.debugDisableVoices == false)
            audioSource.Play();

        if (clip.name != "semaphore" && clip.name != "beep")
        {
            audioSource.volume = 1;
        }
        else
        {
            audioSource.volume = 1 * GameManager.audioMultiplier;
        }

        Destroy(audioObject, clip.length);
        return audioSource;
    }

    /// <summary>
    /// Like PlayClip but for effects: it plays even when voices are disabled, and a random pitch
    /// between 0.9 and 1.1 varies repeated sounds. Pitch changes playback speed, so the lifetime is
    /// the length divided by the pitch. A 2 s clip lasts about 1.82 s at pitch 1.1 and about 2.22 s
    /// at 0.9.
    /// </summary>
    public AudioSource PlaySFX(AudioClip clip, int pan, float volume)
    {
        GameObject audioObject = new GameObject(clip.ToString());
        AudioSource audioSource = audioObject.AddComponent<AudioSource>();

        audioSource.clip = clip;
        audioSource.panStereo = pan;
        audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        audioSource.volume = volume * GameManager.audioMultiplier;
        audioSource.Play();

        Destroy(audioObject, clip.length / audioSource.pitch);
        return audioSource;
    }

    /// <summary>
    /// Runs the end-of-race readout. It adds this race's score to the running totals saved in
    /// PlayerPrefs: a stored 350 plus a race score of 120 saves 470. It then speaks the time, the
    /// damage and, outside tournaments, the final score. It must be started only once per race,
    /// because every run adds the score again.
    /// </summary>
    public IEnumerator GameFinish()
    {
        // waitForSpeech stays true during the readout. In this method only the free-race branch
        // clears it.
        GameManager.instance.timeWithoutInput = 0;
        GameManager.instance.waitForSpeech = true;

        if (TrackCarType.instance.tournamentMode == true)
        {
            finalScoreTournament_ = PlayerPrefs.GetInt("tournamentFinalScore", 0);
            finalScoreTournament = finalScoreTournament_ + GameManager.instance.finalScore;

            Debug.Log(finalScoreTournament);

            PlayerPrefs.SetInt("tournamentFinalScore", finalScoreTournament);
        }

        if (TrackCarType.instance.championshipMode == true)
        {
            finalScoreChampionship_ = PlayerPrefs.GetInt("championshipFinalScore", 0);
            finalScoreChampionship = finalScoreChampionship_ + GameManager.instance.finalScore;

            Debug.Log(finalScoreChampionship);

            PlayerPrefs.SetInt("championshipFinalScore", finalScoreChampionship);
        }

        // Each step waits the clip length plus pauseAmount, so the shared AudioSource finishes one
        // clip before the next replaces it.
        yield return new WaitForSeconds( SayWord("race_finished", 3) + pauseAmount );
        yield return new WaitForSeconds( 3 );

        yield return new WaitForSeconds( SayWord("your_time_is", 4) + pauseAmount );
        // Yielding the nested coroutine waits until the whole number, which may take several
        // clips, has been spoken.
        yield return StartCoroutine("SayNumberWait", GameManager.instance.raceMin);
        yield return new WaitForSeconds( SayWord("minutes", 2) + pauseAmount );
        yield return StartCoroutine("SayNumberWait", GameManager.instance.raceSec);

        yield return new WaitForSeconds( SayWord("seconds", 3) + pauseAmount );
        yield return new WaitForSeconds( pauseAmount );

        yield return new WaitForSeconds( SayWord("you_damaged", 5) + pauseAmount );
        yield return StartCoroutine("SayNumberWait", GameManager.instance.damageAmount);
        yield return new WaitForSeconds( SayWord("percent", 4) + pauseAmount );

        // Only tournament races skip this step. Championship and free races both hear their final
        // score here.
        if (TrackCarType.instance.tournamentMode == false)
        {
            yield return new WaitForSeconds( pauseAmount );
            yield return new WaitForSeconds( SayWord("your_final_score_is", 4) + pauseAmount );
            yield return StartCoroutine("SayNumberWait", GameManager.instance.finalScore );
            yield return new WaitForSeconds( SayWord("points", 6) + pauseAmount );
        }

        // The loops are started without a yield, so this coroutine ends while they keep speaking.
        if (TrackCarType.instance.tournamentMode == true)
        {
            yield return new WaitForSeconds(pauseAmount);
            StartCoroutine("TournamentLoop");
        }
        else if (TrackCarType.instance.championshipMode == true)
        {
            yield return new WaitForSeconds(pauseAmount);
            StartCoroutine("ChampionshipLoop");
        }
        else
        {
            // In a free race, after a pause, PressToRestart plays through PlayClip and clearing
            // waitForSpeech lets the restart input through.
            yield return new WaitForSeconds( 3 );
            Speak(Speech.PressToRestart, 0);
            GameManager.instance.waitForSpeech = false;
        }
        
        yield return null;
    }

    /// <summary>
    /// Speaks this track's points and the tournament total, then either the closing ranking or the
    /// prompt to continue.
    /// </summary>
    IEnumerator TournamentLoop()
    {
        trackFinished = false;
        // trackNum maps to a nation five tracks at a time through integer division. Track 5 gives
        // 9/10 = 0, so nation 1; track 6 gives 11/10 = 1, so nation 2.
        int nation = Mathf.RoundToInt((TrackCarType.instance.trackNum * 2 - 1) / 10) + 1;

        yield return new WaitForSeconds( SayWord("track_points", 3) + pauseAmount );
        yield return StartCoroutine("SayNumberWait", GameManager.instance.finalScore);
        yield return new WaitForSeconds( SayWord("points", 6) + pauseAmount );

        yield return new WaitForSeconds(pauseAmount);

        yield return new WaitForSeconds( SayWord("track_points_total", 3) + pauseAmount );
        yield return StartCoroutine("SayNumberWait", finalScoreTournament);
        yield return new WaitForSeconds( SayWord("points", 6) + pauseAmount );

        // The ranking runs once the stored track counter equals the stored goal. GetInt returns 0
        // for a missing key, so two missing keys also count as equal.
        if ( PlayerPrefs.GetInt("tournamentTrack") == PlayerPrefs.GetInt("tournamentTrackGoal") )
        {
            yield return new WaitForSeconds( SayWord("rank_tournament", 2) + pauseAmount );
            // Names the nation of the current track using the clip with its number under
            // Menu/Circuits.
            yield return new WaitForSeconds( SayWord("Menu/Circuits/" + nation, 0) + pauseAmount );

            yield return new WaitForSeconds(pauseAmount);

            yield return new WaitForSeconds( SayWord("you_made", 1) + pauseAmount );
            yield return StartCoroutine("SayNumberWait", finalScoreTournament );
            yield return new WaitForSeconds( SayWord("points", 6) + pauseAmount );

            yield return new WaitForSeconds(pauseAmount);

            yield return new WaitForSeconds( SayWord("rank_pos", 2) + pauseAmount );

            // The thresholds are strict: 801 and above is first, exactly 800 falls to second, and
            // 200 or less is fifth.
            if (finalScoreTournament > 800)
            {
                yield return new WaitForSeconds( SayWord("pos1", 1) + pauseAmount );

                yield return new WaitForSeconds(pauseAmount);

                yield return new WaitForSeconds( SayWord("win1", 1) + pauseAmount );
            }
            else if (finalScoreTournament > 600)
            {
                yield return new WaitForSeconds( SayWord("pos2", 1) + pauseAmount );

                yield return new WaitForSeconds(pauseAmount);

                yield return new WaitForSeconds(SayWord("win2", 1) + pauseAmount);
            }
            else if (finalScoreTournament > 400)
            {
                yield return new WaitForSeconds( SayWord("pos3", 1) + pauseAmount );

                yield return new WaitForSeconds(pauseAmount);

                yield return new WaitForSeconds(SayWord("win3", 1) + pauseAmount);
            }
            else if (finalScoreTournament > 200)
            {
                yield return new WaitForSeconds( SayWord("pos4", 1) + pauseAmount );

                yield return new WaitForSeconds(pauseAmount);

                yield return new WaitForSeconds(SayWord("win4", 1) + pauseAmount);
            }
            else
            {
                yield return new WaitForSeconds(SayWord("pos5", 1) + pauseAmount);

                yield return new WaitForSeconds(pauseAmount);

                yield return new WaitForSeconds(SayWord("win5", 1) + pauseAmount);
            }

            yield return new WaitForSeconds( 3 );

            // Raised only after the full ranking has been spoken. The other branch raises
            // tournamentMenuActive instead.
            GameManager.instance.tournamentMenuActiveFinished = true;
        }
        else
        {
            
            // Tracks remain, so a prompt plays and tournamentMenuActive hands control back to
            // GameManager.
            yield return new WaitForSeconds( SayWord("tournament_win", 2) + pauseAmount );
            yield return new WaitForSeconds( SayWord("menu/tournament_what", 2) + pauseAmount );
            GameManager.instance.tournamentMenuActive = true;
        }
    }

    /// <summary>
    /// Same structure as TournamentLoop, but it uses the championship total. It ends once the
    /// stored championshipTrack is 50 or more, with no position ranking. Both outcomes set the same
    /// GameManager flags that the tournament uses.
    /// </summary>
    IEnumerator ChampionshipLoop()
    {
        trackFinished = false;
        int nation = Mathf.RoundToInt((TrackCarType.instance.trackNum * 2 - 1) / 10) + 1;

        yield return new WaitForSeconds(SayWord("track_points", 3) + pauseAmount);
        yield return StartCoroutine("SayNumberWait", GameManager.instance.finalScore);
        yield return new WaitForSeconds(SayWord("points", 6) + pauseAmount);

        yield return new WaitForSeconds(pauseAmount);

        yield return new WaitForSeconds(SayWord("track_points_total", 3) + pauseAmount);
        yield return StartCoroutine("SayNumberWait", finalScoreChampionship);
        yield return new WaitForSeconds(SayWord("points", 6) + pauseAmount);

        if (PlayerPrefs.GetInt("championshipTrack") > 49)
        {
            yield return new WaitForSeconds(SayWord("rank_championship", 2) + pauseAmount);

            yield return new WaitForSeconds(pauseAmount);

            yield return new WaitForSeconds(SayWord("you_made", 1) + pauseAmount);
            yield return StartCoroutine("SayNumberWait", finalScoreChampionship);
            yield return new WaitForSeconds(SayWord("points", 6) + pauseAmount);

            yield return new WaitForSeconds(pauseAmount);

            yield return new WaitForSeconds(SayWord("world_champion", 2) + pauseAmount);

            yield return new WaitForSeconds(3);

            GameManager.instance.tournamentMenuActiveFinished = true;
        }
        else
        {
            yield return new WaitForSeconds(SayWord("tournament_win", 2) + pauseAmount);
            yield return new WaitForSeconds(SayWord("menu/tournament_what", 2) + pauseAmount);
            GameManager.instance.tournamentMenuActive = true;
        }
    }

    /// <summary>
    /// Public entry points that start the coroutines by name, so StopAllCoroutines also stops them.
    /// </summary>
    public void LaunchCarDamage()
    {
        StartCoroutine("CarDamage");
    }

    public void LaunchGameOver()
    {
        StartCoroutine("GameOver");
    }

    /// <summary>
    /// Speaks the current damage percentage after a short pause, using the same wait-per-clip
    /// pattern as the other readouts.
    /// </summary>
    public IEnumerator CarDamage()
    {
        yield return new WaitForSeconds( pauseAmount );
        yield return new WaitForSeconds( SayWord("car_damage", 3) + pauseAmount );
        yield return StartCoroutine("SayNumberWait", GameManager.instance.damageAmount);
        yield return new WaitForSeconds( SayWord("percent", 4) + pauseAmount );
        yield return null;
    }

    /// <summary>
    /// Announces the upcoming race, then sets carStatus to Instructions, which happens only after
    /// every clip has played. Tournament and championship races first name the nation and the
    /// circuit.
    /// </summary>
    public IEnumerator SayWeather()
    {
        int nation = Mathf.RoundToInt((TrackCarType.instance.trackNum * 2 - 1) / 10) + 1;
        // The track's position within its nation: track 7 gives nation 2 and circuit 7 - 5 = 2.
        int circuit = TrackCarType.instance.trackNum - (nation - 1) * 5;
        

        yield return new WaitForSeconds(pauseAmount);

        if (TrackCarType.instance.tournamentMode == true || TrackCarType.instance.championshipMode == true)
        {
            yield return new WaitForSeconds(SayWord("you_will_race_in", 2) + pauseAmount);
            yield return new WaitForSeconds(SayWord("Menu/Circuits/" + nation, 0) + pauseAmount);
            yield return new WaitForSeconds(SayWord("in_track", 2) + pauseAmount);
            // nation and circuit are joined as text, so nation 2 with circuit 2 loads
            // Menu/InternalCircuits/22.
            yield return new WaitForSeconds(SayWord("Menu/InternalCircuits/" + nation + circuit, 0) + pauseAmount);

            yield return new WaitForSeconds(pauseAmount);
        }

        yield return new WaitForSeconds(SayWord("Menu/CircuitType/weather_is", 3) + pauseAmount);
        // trackPropriety is added to the path, so its text must match a clip name under
        // Menu/CircuitType.
        yield return new WaitForSeconds( SayWord("Menu/CircuitType/" + TrackCarType.instance.trackPropriety, 0) + pauseAmount );

        yield return new WaitForSeconds(pauseAmount);

        GameManager.instance.carStatus = GameManager.CarStatus.Instructions;
        yield return null;
    }

    /// <summary>
    /// Speaks a number by splitting it into prerecorded pieces and waiting for each one. Values up
    /// to 21 have their own clips. Larger two-digit parts become tens then units: 47 is 40 then 7,
    /// and 50 is just 50. Zero and negatives speak the zero clip, and numbers with six or more
    /// digits match no branch, so nothing is spoken.
    /// </summary>
    public IEnumerator SayNumberWait(int number)
    {
        if (number > 0)
        {
            if (number.ToString().Length == 1)
            {
                yield return new WaitForSeconds(SayNumber(number) + pauseAmount);
            }
            if (number.ToString().Length == 2)
            {
                if (number < 22)
                {
                    yield return new WaitForSeconds(SayNumber(number) + pauseAmount);
                }
                else
                {
                    // Tens piece: the first digit with a zero added, so 47 gives 40 and 7.
                    int firstNumber = int.Parse(number.ToString().Substring(0, 1) + "0");
                    int secondNumber = int.Parse(number.ToString().Substring(1, 1));

                    if (secondNumber > 0)
                    {
                        // Tens and units are spoken without pauseAmount between them.
                        yield return new WaitForSeconds(SayNumber(firstNumber));
                        yield return new WaitForSeconds(SayNumber(secondNumber) + pauseAmount);
                    }
                    else
                    {
                        yield return new WaitForSeconds(SayNumber(firstNumber) + pauseAmount);
                    }
                }
            }

            if (number.ToString().Length == 3)
            {
                // Hundreds: 347 splits into 300, 40 and 7, and lastTwoNumbers rebuilds 47 from the
                // tens digit and the units.
                int firstNumber = int.Parse(number.ToString().Substring(0, 1) + "00");
                int secondNumber = int.Parse(number.ToString().Substring(1, 1) + "0");
                int thirdNumber = int.Parse(number.ToString().Substring(2, 1));

                int lastTwoNumbers = int.Parse(secondNumber.ToString().Substring(0, 1) + "" + thirdNumber);

                yield return new WaitForSeconds(SayNumber(firstNumber) + pauseAmount);

                // An ending below 22 uses one clip: 315 says 300 then 15, and 300 says only 300.
                // Larger endings say tens then units.
                if (lastTwoNumbers < 22)
                {
                    if (lastTwoNumbers > 0)
                    {
                        yield return new WaitForSeconds(SayNumber(lastTwoNumbers) + pauseAmount);
                    }
                }
                else
                {
                    if (secondNumber > 0)
                    {
                        if (lastTwoNumbers < 22)
                        {
                            if (lastTwoNumbers > 0)
                            {
                                yield return new WaitForSeconds(SayNumber(lastTwoNumbers) + pauseAmount);
                            }
                        }
                        else
                        {
                            yield return new WaitForSeconds(SayNumber(secondNumber) + pauseAmount);
                        }

                        if (thirdNumber > 0)
                        {
                            yield return new WaitForSeconds(SayNumber(thirdNumber) + pauseAmount);
                        }
                    }
                }
            }

            if (number.ToString().Length == 4)
            {
                // Thousands: 2347 splits into 2, 300, 4 and 7, with lastTwoNumbers 47.
                int firstNumber = int.Parse(number.ToString().Substring(0, 1));
                int secondNumber = int.Parse(number.ToString().Substring(1, 1) + "00");
                int thirdNumber = int.Parse(number.ToString().Substring(2, 1));
                int fourthNumber = int.Parse(number.ToString().Substring(3, 1));

                int lastTwoNumbers = int.Parse(thirdNumber.ToString().Substring(0, 1) + "" + fourthNumber);

                // Italian says the single word for one thousand when the first digit is 1, and
                // otherwise the digit followed by mila. English always says the digit followed by
                // thousand.
                if (GameManager.instance.language == GameManager.Language.Italian)
                {
                    if (firstNumber == 1)
                    {
                        yield return new WaitForSeconds( SayWord("Numbers/1000", 1) + pauseAmount );
                    }
                    else
                    {
                        yield return new WaitForSeconds( SayNumber(firstNumber) + pauseAmount );
                    }

                    if(firstNumber != 1)
                    {
                        yield return new WaitForSeconds( SayWord("Numbers/mila", 1) + pauseAmount );
                    }
                }
                else if (GameManager.instance.language == GameManager.Language.English)
                {
                    yield return new WaitForSeconds( SayNumber(firstNumber) + pauseAmount );
                    yield return new WaitForSeconds( SayWord("Numbers/thousand", 3) + pauseAmount );
                }

                if (secondNumber > 0)
                {
                    yield return new WaitForSeconds( SayNumber(secondNumber) + pauseAmount );
                }

                // Same ending rule as for hundreds: 2015 ends with 15, 2347 with 40 then 7, and
                // 2300 with nothing after 300.
                if (lastTwoNumbers < 22)
                {
                    if (lastTwoNumbers > 0)
                    {
                        yield return new WaitForSeconds( SayNumber(lastTwoNumbers) + pauseAmount );
                    }
                }
                else
                {
                    if (lastTwoNumbers > 0)
                    {
                        if (lastTwoNumbers < 22)
                        {
                            if (lastTwoNumbers > 0)
                            {
                                yield return new WaitForSeconds(SayNumber(lastTwoNumbers) + pauseAmount);
                            }
                        }
                        else
                        {
                            yield return new WaitForSeconds(SayNumber(thirdNumber * 10) + pauseAmount);
                        }

                        if (fourthNumber > 0)
                        {
                            yield return new WaitForSeconds( SayNumber(fourthNumber) + pauseAmount );
                        }
                    }
                }
            }


            if (number.ToString().Length == 5)
            {
                // Five digits: 45678 splits into 4, 5, 600, 7 and 8, with firstTwoNumbers 45 and
                // lastTwoNumbers 78.
                int firstNumber = int.Parse(number.ToString().Substring(0, 1));
                int secondNumber = int.Parse(number.ToString().Substring(1, 1));
                int thirdNumber = int.Parse(number.ToString().Substring(2, 1) + "00");
                int fourthNumber = int.Parse(number.ToString().Substring(3, 1));
                int fifthNumber = int.Parse(number.ToString().Substring(4, 1));

                int firstTwoNumbers = int.Parse(firstNumber.ToString().Substring(0, 1) + "" + secondNumber);
                int lastTwoNumbers = int.Parse(fourthNumber.ToString().Substring(0, 1) + "" + fifthNumber);

                // The thousands count follows the two-digit rule before the thousands word: 12345
                // starts with 12, and 45678 with 40 then 5.
                if (firstTwoNumbers < 22)
                {
                    yield return new WaitForSeconds( SayNumber(firstTwoNumbers) + pauseAmount );
                }
                else
                {
                    if (firstNumber > 0)
                    {
                        if (firstTwoNumbers < 22)
                        {
                            yield return new WaitForSeconds(SayNumber(lastTwoNumbers) + pauseAmount);
                        }
                        else
                        {
                            yield return new WaitForSeconds(SayNumber(firstNumber * 10) + pauseAmount);
                        }

                        if (secondNumber > 0)
                        {
                            yield return new WaitForSeconds(SayNumber(secondNumber) + pauseAmount);
                        }
                    }
                }

                if (GameManager.instance.language == GameManager.Language.Italian)
                {
                    yield return new WaitForSeconds(SayWord("Numbers/mila", 1) + pauseAmount);
                }
                else if (GameManager.instance.language == GameManager.Language.English)
                {
                    yield return new WaitForSeconds(SayWord("Numbers/thousand", 3) + pauseAmount);
                }

                if (thirdNumber > 0)
                {
                    yield return new WaitForSeconds( SayNumber(thirdNumber) + pauseAmount );
                }

                // Ends with the last two digits, as for shorter numbers: 78 becomes 70 then 8, and
                // 05 becomes 5.
                if (lastTwoNumbers < 22)
                {
                    if (lastTwoNumbers > 0)
                    {
                        yield return new WaitForSeconds( SayNumber(lastTwoNumbers) + pauseAmount );
                    }
                }
                else
                {
                    if (fourthNumber > 0)
                    {
                        if (lastTwoNumbers < 22)
                        {
                            yield return new WaitForSeconds( SayNumber(lastTwoNumbers) + pauseAmount );
                        }
                        else
                        {
                            yield return new WaitForSeconds(SayNumber(fourthNumber * 10) + pauseAmount);
                        }

                        if (fifthNumber > 0)
                        {
                            yield return new WaitForSeconds( SayNumber(fifthNumber) + pauseAmount );
                        }
                    }
                }
            }
        }
        else
        {
            // Any number of zero or below lands here and speaks the zero clip.
            yield return new WaitForSeconds(SayNumber(0) + pauseAmount);
        }
        yield return null;
    }

    /// <summary>
    /// Waits 3.5 s, says one of four game over clips, then waits for that clip to finish.
    /// </summary>
    public IEnumerator GameOver()
    {
        yield return new WaitForSeconds( 3.5f );
        yield return new WaitForSeconds( SayWord("game_over", 4) );
        yield return null;
    }

    /// <summary>
    /// Sets the singleton in Awake, before this object's Start runs.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
}
