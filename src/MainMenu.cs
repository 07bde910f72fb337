/*
 * Drives a menu scene as a small state machine held in the static Status string, which takes the
 * values mainmenu, exit and levelSelection. Awake fills in default preferences, and Start resets
 * the indexes and hides the conditional widgets. Update applies Escape transitions and hides the
 * widgets of inactive states, while OnGUI shows the widgets of the active state, draws the exit
 * buttons and checks locks. Button handlers step the static count and Environmentcount indexes
 * through the Car and Environment arrays. PlayerPrefs carries the chosen car, the selected level,
 * the music flag and unlock progress.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and other classes read the same value; every branch in Update and
    /// OnGUI compares its exact string, so a value outside the three states matches no branch.
    /// </summary>
    static public string Status = null;
    int w;
    int h;

    public GameObject playButton;

    public GameObject MoreButton;
    public GameObject ShareButton;
    public GameObject SoundOnButton;
    public GameObject SoundOffButton;

    public GameObject UIButton;
    public GameObject UIButtonSelect;
    public GameObject Tilt;
    public GameObject TiltSelect;
    public GameObject Steering;
    public GameObject SteeringSelect;

    public GameObject LeftButton;
    public GameObject RightButton;

    public GameObject LeftButtonEnv;
    public GameObject RightButtonEnv;

    public GameObject Locked;
    public GameObject LockedBG;

    public GameObject ExitDialog;

    public UILabel score;
    public UILabel Unlock;

    public GUIStyle Yes;
    /// <summary>
    /// Screen-space rectangles for the two exit buttons; LeanTween animates their y value, so they
    /// are rebuilt at the bottom edge each time the dialog closes.
    /// </summary>
    LTRect YesRect;
    public GUIStyle No;
    LTRect NoRect;

    AudioClip clicksound;

    public GameObject[] Car;
    /// <summary>
    /// Index into Car of the car on show; reset to 0 in Start and written to the Count preference
    /// every frame.
    /// </summary>
    public static int count;

    public GameObject[] Environment;
    public static int Environmentcount;

    public GameObject PlayEnvironment;
    public GameObject EnvironmentLocked;

    /// <summary>
    /// Read once in Awake, so progress saved later while this component runs does not change which
    /// cars count as playable.
    /// </summary>
    int highest_level_achieved;

    bool animated;

    public GameObject BackButton;

    void Awake()
    {
        // GetString returns an empty string for a missing key, so a first run, like any value
        // other than True or False, is set to True.
        if (PlayerPrefs.GetString("MusicOn") != "False" && PlayerPrefs.GetString("MusicOn") != "True")
        {
            PlayerPrefs.SetString("MusicOn", "True");
            AudioListener.pause = false;
        }

        if (PlayerPrefs.GetString("MusicOn") == "False")
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

		//level 1 unlocked by default
		if (PlayerPrefs.GetInt ("HighestLevelAchieved") == 0) {
			PlayerPrefs.SetInt("HighestLevelAchieved",1);
			PlayerPrefs.Save();
		}
		highest_level_achieved = PlayerPrefs.GetInt ("HighestLevelAchieved");
	}

    void Start()
    {
        // Time.timeScale persists across scene loads, so it is reset to 1 here, and a zero scale
        // set earlier does not carry into the menu.
        Time.timeScale = 1;

        Status = "mainmenu";

        animated = false;

        w = Screen.width;
        h = Screen.height;

        // Both buttons start with their top at y = h, just below the visible screen, and are 16%
        // wide and 10% tall; on a 1280x720 screen Yes sits at x 307.2 and No at x 768, each 204.8
        // by 72.
        YesRect = new LTRect(w * 0.24f, h, w * 0.16f, h * 0.1f);
        NoRect = new LTRect(w * 0.6f, h, w * 0.16f, h * 0.1f);

        clicksound = Resources.Load("click") as AudioClip;

        Yes.normal.background = Resources.Load("Yes") as Texture2D;
        Yes.hover.background = Resources.Load("yes_h") as Texture2D;
        No.normal.background = Resources.Load("No") as Texture2D;
        No.hover.background = Resources.Load("No_h") as Texture2D;

        // The static indexes keep their values across scene loads, so they are reset here; Update
        // reads Car[0] on the first frame, which needs a non-empty Car array.
        count = 0;

        Environmentcount = 0;

        playButton.SetActive(false);

        Locked.SetActive(false);
        LockedBG.SetActive(false);

        PlayEnvironment.SetActive(false);
        EnvironmentLocked.SetActive(false);

        ExitDialog.SetActive(false);
    }

    void Update()
    {
        // Only enables the current car; Left and Right disable the others when the index moves.
        Car[count].SetActive(true);

        // Saved every frame, so the Count preference holds the last car index shown.
        PlayerPrefs.SetInt("Count", count);
        PlayerPrefs.Save();


        if (Status == "levelSelection")
        {
            // Only enables the current environment; EnvLeft and EnvRight disable the others, and
            // outside level selection all of them are hidden.
            Environment[Environmentcount].SetActive(true);
        }
        else
        {
            for (int i = 0; i < Environment.Length; i++)
            {
                Environment[i].SetActive(false);
            }
        }




        // Escape toggles between the main menu and the exit dialog; leaving exit resets the
        // rectangles and the animated flag the same way the No button in OnGUI does, so the next
        // opening slides the buttons in again.
        if (Input.GetKeyDown(KeyCode.Escape) && (Status == "mainmenu" || Status == "exit"))
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);

            if (Status == "mainmenu")
            {
                Status = "exit";

                ExitDialog.SetActive(true);

                AdsManager.Instance.ShowHeyzappadd();

            }
            else if (Status == "exit")
            {
                Status = "mainmenu";

                ExitDialog.SetActive(false);

                YesRect = new LTRect(w * 0.24f, h, w * 0.16f, h * 0.1f);
                NoRect = new LTRect(w * 0.6f, h, w * 0.16f, h * 0.1f);

                animated = false;
            }
        }

        // Checked after the block above, which never sets levelSelection, so one Escape press
        // moves back just one state.
        if (Input.GetKeyDown(KeyCode.Escape) && Status == "levelSelection")
        {
            GetComponent<AudioSource>().PlayOneShot(clicksound);

            Status = "mainmenu";
        }

        if (PlayerPrefs.GetString("MusicOn") == "False")
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

        // Update hides the main-menu widgets outside mainmenu and OnGUI switches them back on
        // inside it; together the two methods keep the visible set matched to Status.
        if (Status != "mainmenu")
        {
            MoreButton.SetActive(false);
            ShareButton.SetActive(false);

            LeftButton.SetActive(false);
            RightButton.SetActive(false);

            playButton.SetActive(false);

            SoundOffButton.SetActive(false);
            SoundOnButton.SetActive(false);

            Locked.SetActive(false);

            UIButton.SetActive(false);
            UIButtonSelect.SetActive(false);
            Tilt.SetActive(false);
            TiltSelect.SetActive(false);
            Steering.SetActive(false);
            SteeringSelect.SetActive(false);
        }
        else if (Status == "mainmenu")
        {
            PlayEnvironment.SetActive(false);
            EnvironmentLocked.SetActive(false);

            LeftButtonEnv.SetActive(false);
            RightButtonEnv.SetActive(false);

            BackButton.SetActive(false);
        }

        if (Status == "levelSelection")
        {
            BackButton.SetActive(true);
        }

        // Runs only on the main menu because it turns control buttons on, which the block above
        // hides in other states.
        if (Status == "mainmenu")
        {
            ControlSelection();
        }
    }

    void OnGUI()
    {
        if (Status == "mainmenu")
        {
            // GetFloat returns 0 for a missing key, so a new player sees $ 0.
            score.text = "$ " + PlayerPrefs.GetFloat("TotalScore").ToString();
            MoreButton.SetActive(true);
            ShareButton.SetActive(true);

            UIButton.SetActive(true);
            Tilt.SetActive(true);
            Steering.SetActive(true);

            if (count != 0)
            {
                LeftButton.SetActive(true);
            }
            else
            {
                LeftButton.SetActive(false);
            }

            // With a single car, count 0 equals Car.Length - 1, so both arrows stay hidden.
            if (count != Car.Length - 1)
            {
                RightButton.SetActive(true);
            }
            else
            {
                RightButton.SetActive(false);
            }

			// count is zero-based and highest_level_achieved one-based; with a value of 3, indexes
			// 0 to 2 are playable and index 3 is locked.
			if (count+1 <= highest_level_achieved)
            {
                playButton.SetActive(true);

                Locked.SetActive(false);
                LockedBG.SetActive(false);

                Unlock.text = string.Empty;
            }
            else
            {
                playButton.SetActive(false);

                Locked.SetActive(true);
                LockedBG.SetActive(true);

                // The label text is set only for indexes 1 to 5; any other locked index keeps
                // whatever text the label already had.
                if (count == 1)
                {
                    Unlock.text = "$ 200";
                }

                else if (count == 2)
                {
                    Unlock.text = "$ 500";
                }
                else if (count == 3)
                {
                    Unlock.text = "$ 800";
                }
                else if (count == 4)
                {
                    Unlock.text = "$ 1200";
                }
                else if (count == 5)
                {
                    Unlock.text = "$ 1600";
                }
            }

            // Values other than True and False match neither branch and leave both buttons
            // unchanged; Awake normalizes the value, so that case does not arise at start.
            if (PlayerPrefs.GetString("MusicOn") == "True")
            {
                SoundOnButton.SetActive(true);
                SoundOffButton.SetActive(false);
            }
            else if (PlayerPrefs.GetString("MusicOn") == "False")
            {
                SoundOnButton.SetActive(false);
                SoundOffButton.SetActive(true);
            }
        }

        if (Status == "exit")
        {
            // OnGUI runs several times a frame, so the flag starts the tweens once per opening
            // instead of stacking new ones. Each button moves its top from y = h to h * 0.5 over
            // one second with a quadratic ease-out.
            if (!animated)
            {
                animated = true;

                LeanTween.move(YesRect, new Vector2(YesRect.x, h * 0.5f), 1).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(NoRect, new Vector2(NoRect.x, h * 0.5f), 1).setEase(LeanTweenType.easeOutQuad);
            }

            // GUI.Button reads YesRect.rect on each call, so the button follows the tweened
            // position.
            if (GUI.Button(YesRect.rect, string.Empty, Yes))
            {
                Application.Quit();
            }

            if (GUI.Button(NoRect.rect, string.Empty, No))
            {
                Status = "mainmenu";

                ExitDialog.SetActive(false);

                YesRect = new LTRect(w * 0.24f, h, w * 0.16f, h * 0.1f);
                NoRect = new LTRect(w * 0.6f, h, w * 0.16f, h * 0.1f);

                animated = false;
            }
        }

        if (Status == "levelSelection")
        {
            if (Environmentcount != 0)
            {
                LeftButtonEnv.SetActive(true);
            }
            else
            {
                LeftButtonEnv.SetActive(false);
            }

            if (Environmentcount != Environment.Length - 1)
            {
                RightButtonEnv.SetActive(true);
            }
            else
            {
                RightButtonEnv.SetActive(false);
            }

            // Runs on every GUI event during level selection, so the play and locked widgets and
            // the Selectedlevel preference follow Environmentcount at once.
            LevelsWithLocks();
        }
    }

    /// <summary>
    /// Maps environment index i to the preference key level(i+1), where 0 means locked and 1
    /// unlocked; only an unlocked environment writes its one-based number to Selectedlevel. Index 0
    /// needs no key and is always playable. A locked environment, or a stored value other than 0 or
    /// 1, leaves Selectedlevel unchanged, and indexes above 5 change nothing.
    /// </summary>
    void LevelsWithLocks()
    {
        if (Environmentcount == 0)
        {
            PlayEnvironment.SetActive(true);
            EnvironmentLocked.SetActive(false);

            PlayerPrefs.SetInt("Selectedlevel", 1);
            PlayerPrefs.Save();
        }

        if (Environmentcount == 1)
        {
            if (PlayerPrefs.GetInt("level2") == 0)
            {
                PlayEnvironment.SetActive(false);
                EnvironmentLocked.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("level2") == 1)
            {
                PlayEnvironment.SetActive(true);
                EnvironmentLocked.SetActive(false);
                PlayerPrefs.SetInt("Selectedlevel", 2);
                PlayerPrefs.Save();
            }
        }
        if (Environmentcount == 2)
        {
            if (PlayerPrefs.GetInt("level3") == 0)//0 is locked 1 is unlocked
            {
                PlayEnvironment.SetActive(false);
                EnvironmentLocked.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("level3") == 1)
            {
                PlayEnvironment.SetActive(true);
                EnvironmentLocked.SetActive(false);
                PlayerPrefs.SetInt("Selectedlevel", 3);
                PlayerPrefs.Save();
            }
        }
        if (Environmentcount == 3)
        {
            if (PlayerPrefs.GetInt("level4") == 0)
            {
                PlayEnvironment.SetActive(false);
                EnvironmentLocked.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("level4") == 1)
            {
                PlayEnvironment.SetActive(true);
                EnvironmentLocked.SetActive(false);
                PlayerPrefs.SetInt("Selectedlevel", 4);
                PlayerPrefs.Save();
            }
        }
        if (Environmentcount == 4)
        {
            if (PlayerPrefs.GetInt("level5") == 0)
            {
                PlayEnvironment.SetActive(false);
                EnvironmentLocked.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("level5") == 1)
            {
                PlayEnvironment.SetActive(true);
                EnvironmentLocked.SetActive(false);
                PlayerPrefs.SetInt("Selectedlevel", 5);
                PlayerPrefs.Save();
            }
        }
        if (Environmentcount == 5)
        {
            if (PlayerPrefs.GetInt("level6") == 0)
            {
                PlayEnvironment.SetActive(false);
                EnvironmentLocked.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("level6") == 1)
            {
                PlayEnvironment.SetActive(true);
                EnvironmentLocked.SetActive(false);
                PlayerPrefs.SetInt("Selectedlevel", 6);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Integer division of the shorter screen side: on 1920x1080 with Ratio 20 it returns 54, and a
    /// Ratio of 0 throws DivideByZeroException.
    /// </summary>
    int GetFontSize(int Ratio)
    {
        return Mathf.Min(Screen.width, Screen.height) / Ratio;
    }

    /// <summary>
    /// Hands a fixed title and store link to SocialNetworks.ShareURL.
    /// </summary>
    public static void Share()
    {
        SocialNetworks.ShareURL("Extreme Traffic Drifting Hero 2017", "https://play.google.com/store/apps/details?id=com.norberel.extreme.traffic.drifting.hero");
    }

    public static void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ValteLio");
    }

    /// <summary>
    /// Only flips the stored flag, treating any value other than True as False; Update applies it
    /// to AudioListener.pause on its next run and OnGUI swaps the sound buttons.
    /// </summary>
    public static void Sound()
    {
        if (PlayerPrefs.GetString("MusicOn") == "True")
        {
            PlayerPrefs.SetString("MusicOn", "False");
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetString("MusicOn", "True");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Steps one car back and disables every other car; Update enables the new current car on its
    /// next run. At index 0 nothing changes.
    /// </summary>
    public void Left()
    {
        if (count != 0)
        {
            if (count > 0)
            {
                count--;
            }
            for (int i = 0; i < Car.Length; i++)
            {
                if (i != count)
                {
                    Car[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors Left but stops at the last index, Car.Length - 1.
    /// </summary>
    public void Right()
    {
        if (count != Car.Length - 1)
        {
            if (count < Car.Length - 1)
            {
                count++;
            }
            for (int i = 0; i < Car.Length; i++)
            {
                if (i != count)
                {
                    Car[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same stepping as Left over the Environment array; at index 0 nothing changes.
    /// </summary>
    public void EnvLeft()
    {
        if (Environmentcount != 0)
        {
            if (Environmentcount > 0)
            {
                Environmentcount--;
            }
            for (int i = 0; i < Environment.Length; i++)
            {
                if (i != Environmentcount)
                {
                    Environment[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same stepping as Right over the Environment array, stopping at Environment.Length - 1.
    /// </summary>
    public void EnvRight()
    {
        if (Environmentcount != Environment.Length - 1)
        {
            if (Environmentcount < Environment.Length - 1)
            {
                Environmentcount++;
            }
            for (int i = 0; i < Environment.Length; i++)
            {
                if (i != Environmentcount)
                {
                    Environment[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Highlights the control scheme held in RCC_MobileButtons.index: for 0, 1 or 2 the matching
    /// pair shows its selected object and hides its plain one, while the other two pairs show
    /// plain. Any other index changes nothing.
    /// </summary>
    void ControlSelection()
    {
        if (RCC_MobileButtons.index == 0)
        {
            UIButton.SetActive(false);
            UIButtonSelect.SetActive(true);

            Tilt.SetActive(true);
            TiltSelect.SetActive(false);

            Steering.SetActive(true);
            SteeringSelect.SetActive(false);
        }
        else if (RCC_MobileButtons.index == 1)
        {
            UIButton.SetActive(true);
            UIButtonSelect.SetActive(false);

            Tilt.SetActive(false);
            TiltSelect.SetActive(true);

            Steering.SetActive(true);
            SteeringSelect.SetActive(false);
        }
        else if (RCC_MobileButtons.index == 2)
        {
            UIButton.SetActive(true);
            UIButtonSelect.SetActive(false);

            Tilt.SetActive(true);
            TiltSelect.SetActive(false);

            Steering.SetActive(false);
            SteeringSelect.SetActive(true);
        }
    }
}
