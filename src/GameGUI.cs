/*
 * Runs the HUD and end-of-round flow for a timed scoring level. Awake reads the chosen level from
 * PlayerPrefs to set the target score, time limit, environment and swap point. Update counts down
 * the shared static timer, ends the round on timeout or on reaching the target, freezes time, adds
 * the round's score to the stored total and shows ads. OnGUI draws score and time while playing
 * and hands off to the pause, game-over or win dialog. The static flags isPause, gameOver and
 * gameWin are the state that Update, OnGUI and the dialog buttons share.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour {
	
	/// <summary>
	/// Read once when the component is created; every HUD label and dialog rectangle is sized from
	/// these two values.
	/// </summary>
	private float w = Screen.width;
	private float h = Screen.height;
	
	private float displayMinutes;
	private float displaySeconds;
	/// <summary>
	/// Set on a dialog's first OnGUI pass so its buttons are tweened once, and cleared by any
	/// dialog button.
	/// </summary>
	private bool animated;
					 
	
	public GameObject KMP;
	public GameObject RPM;
	public GameObject pauseDB;
	public GameObject LevelCompleteDB;
	public GameObject GameOverDB;
	public GameObject Controller;
	public GameObject HeadLight;
	public GameObject PauseButton;
	
	private LTRect GameOverRect;
	public GUIStyle	GameOverBGStyle;
	public GUIStyle	ResumeStyle;
	private LTRect ResumeRect;
	public GUIStyle	RestartStyle;
	private LTRect RestartRect;
	public GUIStyle	MenuStyle;
	private LTRect MenuRect;
	
	private LTRect LevelCompleteRect;
	public GUIStyle LevelComplete;
	private bool LevelCompleteOnce;
	private bool LevelOverOnce;
	
	public GUIStyle	NextLevel;
	private LTRect NextRect;
	
	public GUIStyle TimeStyle;
	public GUIStyle PointStyle;
	
	/// <summary>
	/// These are static, so they keep their values across scene reloads; Start resets Score,
	/// gameOver and gameWin, and the dialog buttons clear isPause.
	/// </summary>
	public static bool isPause = false;
	public static bool gameOver = false;
	public static bool gameWin = false;
	public static float timmer = 10.0f;
	/// <summary>
	/// Awake leaves this and timmer unchanged when Selectedlevel is not 1, 2 or 3.
	/// </summary>
	private int Targetpoint = 10;
	public static float Score = 0;
	public static float ScoreInt = 0;
	public Transform SwapPoint;
	
	public GameObject Environment1;
	public GameObject Environment2;
	
	//===============================================
	void Awake(){
		
		AdsManager.Instance.ShowSmartBannerAtBottom();
		
			// MusicOn is stored as a string, so a missing key or any value other than "True" mutes
			// audio.
			if(PlayerPrefs.GetString("MusicOn") == "True")
			{
				AudioListener.pause = false;
			}
			else
			{
				AudioListener.pause = true;
			}
			
		// Each level sets a target within a time limit; for example, level 1 needs 120 points in
		// 300 seconds, which the HUD shows as 05:00.
		if(PlayerPrefs.GetInt("Selectedlevel") == 1)
		{
			Targetpoint = 120;
			timmer = 300.0f;
			Environment1.SetActive(true);
			Environment2.SetActive(false);
			SwapPoint.position = new Vector3(680.0f,62.0f,315.0f);
			// Only level 1 swaps the skybox; the other levels keep whatever the scene already
			// uses.
			RenderSettings.skybox = Resources.Load("Skybox") as Material;
		}else if(PlayerPrefs.GetInt("Selectedlevel") == 2){
			Targetpoint = 220;
			timmer = 600.0f;
			Environment1.SetActive(false);
			Environment2.SetActive(true);
			SwapPoint.position = new Vector3(770.0f,60.0f,315.0f);
		}else if(PlayerPrefs.GetInt("Selectedlevel") == 3){
			Targetpoint = 500;
			timmer = 1000.0f;
			Environment1.SetActive(false);
			Environment2.SetActive(true);
			SwapPoint.position = new Vector3(1290.0f,60.0f,385.0f);
			// Rotate is relative, so this adds 70 degrees to the swap point's current rotation.
			SwapPoint.Rotate(0,70,0);
		}
	}
    //===============================================
	void Start () {
		// Styles get their textures first, then ResetDialogs builds the button rectangles that the
		// dialog methods tween and draw.
		ResourcesLoad();
		ResetDialogs();
		
		Score = 0;
		gameOver = false;
		gameWin = false;
		pauseDB.SetActive(false);
		LevelCompleteOnce = false;
		LevelOverOnce = false;
		GameOverDB.SetActive(false);
		LevelCompleteDB.SetActive(false);
		KMP.SetActive(true);
		RPM.SetActive(true);
		
		// Time.timeScale persists across scene loads, so this undoes the 0.001 that the pause, win
		// and timeout paths set before a reload.
		Time.timeScale = 1.0f;
		
	}

    void Update()
    {
		
		// Shows the HUD, controller and headlight only while no pause or end state is active.
		if(isPause == false && gameOver == false && gameWin == false)
		{
			KMP.SetActive(true);
			RPM.SetActive(true);
			Controller.SetActive(true);
			HeadLight.SetActive(true);
		}else if(isPause == true || gameOver == true || gameWin == true){
			KMP.SetActive(false);
			RPM.SetActive(false);
			Controller.SetActive(false);
			HeadLight.SetActive(false);
		}
		
        //Timer
		
		if(gameWin == false){
			// This also runs while paused or after timeout, but with timeScale at 0.001 each frame
			// removes only a thousandth of the real time that passed.
			timmer -= Time.deltaTime;
		}
		if (timmer >= 0 && isPause == false && gameOver == false && gameWin == false) {
            // Example: timmer 125.4 gives displaySeconds 5.4, and (int)125.4 / 60 is integer
            // division, giving displayMinutes 2, shown as 02:05.
            displaySeconds = timmer % 60;
            displayMinutes = (int)timmer / 60;
				
        } else if(timmer <= 0 && isPause == false && gameOver == false && gameWin == false)
		{
			gameOver = true;
			displaySeconds = 0;
		    displayMinutes = 0;
			Time.timeScale = .001f;
			AudioListener.pause = true;
			// LevelOverOnce makes the score banking and the interstitial happen once per scene
			// load, even if this branch is reached again.
			if(!LevelOverOnce)
			{
				LevelOverOnce = true;
				PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore") + Score);
				PlayerPrefs.Save();
				
				AdsManager.Instance.ShowInterstitial();
			}
		}
		
		// If time ran out earlier in this frame, gameOver is already true and the win is skipped.
		if(Score >= Targetpoint && timmer >= 0 && isPause == false && gameOver == false && gameWin == false)
		{
			gameWin = true;
			
			Time.timeScale = .001f;
			AudioListener.pause = true;
			if(!LevelCompleteOnce)
			{
				LevelCompleteOnce = true;
				PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore") + Score);
				PlayerPrefs.Save();
				
				AdsManager.Instance.ShowUnityAdd();
			}
		}
		
		//========================================
		if(Input.GetKeyDown(KeyCode.Escape)){
			isPause = true;
			
			AdsManager.Instance.ShowUnityAdd();
			
			Time.timeScale = .001f;
			AudioListener.pause = true;
		}
		
    }

    void OnGUI()
    {
 
		
		if (timmer >= 0 && isPause == false && gameOver == false && gameWin == false ) 
		{
			
			// Shows the displayed score against the target, such as "45/120"; the leading newline
			// moves the text down inside the label.
			GUI.Label(new Rect(w*.33f, h *.045f , w * 0.13f, h * 0.083f), "\n "+ScoreInt.ToString()+"/"+Targetpoint, PointStyle);
			GUI.Label(new Rect(w*.54f, h *.045f , w * 0.13f, h * 0.083f), string.Format("\n{0:00}:{1:00}", displayMinutes, displaySeconds), TimeStyle);
		}
		// More than one dialog can be drawn in one pass; the game-over and win dialogs clear
		// isPause so the pause dialog stops showing after that pass.
		if (isPause) {
                Pausefun();
			
        }
		
		
		
        if (gameOver) {
			
                GamOverfun();
        }
		
		
		if (gameWin) {
			
                gameWinfun();
        }
		
    }
	
	public void Pausefun(){
		pauseDB.SetActive(true);
		
		PauseButton.SetActive(false);
		
		
            // ResetDialogs leaves the buttons' top edges at h, off the bottom of the screen; this
            // moves them to half the screen height once each time the dialog opens.
            if (!animated)
            {
                animated = true;
                LeanTween.move(ResumeRect, new Vector2(ResumeRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(RestartRect, new Vector2(RestartRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(MenuRect, new Vector2(MenuRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
            }
			
		
                if (GUI.Button(ResumeRect.rect, string.Empty, ResumeStyle))
                {
                animated = false;
                
                // Puts the buttons back off-screen so the next pause tweens them in again.
                ResetDialogs();
				isPause = false;
				pauseDB.SetActive(false);
				PauseButton.SetActive(true);
				
				Time.timeScale = 1.0f;
				// Restores audio according to the music setting instead of always unmuting.
				AudioListener.pause = PlayerPrefs.GetString("MusicOn") != "True";
				
                }

                if (GUI.Button(RestartRect.rect, string.Empty, RestartStyle))
                {
                animated = false;
					isPause = false;
					PauseButton.SetActive(true);
					pauseDB.SetActive(false);
					
					// Start does not reset isPause, so it is cleared before the reload; Start
					// restores timeScale.
					Application.LoadLevel(Application.loadedLevel);
					
                }
				
				
		        if (GUI.Button(MenuRect.rect, string.Empty, MenuStyle))
                {
                animated = false;
					isPause = false;
					pauseDB.SetActive(false);
					PauseButton.SetActive(true);
					
					Application.LoadLevel("MainMenu");
					
                }
		
		
	}
	
	
	
	
  	void GamOverfun()
    {
		GameOverDB.SetActive(true);
		
		PauseButton.SetActive(false);
		
            if (!animated)
            {
                animated = true;
                LeanTween.move(RestartRect, new Vector2(RestartRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(MenuRect, new Vector2(MenuRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
            }
			
			// Clears a pause set by Escape after timeout so the pause dialog is not drawn over
			// this one.
			isPause = false;
			
                if (GUI.Button(RestartRect.rect, string.Empty, RestartStyle))
                {
                animated = false;
					GameOverDB.SetActive(false);
					PauseButton.SetActive(true);
					gameOver = false;
                    Application.LoadLevel(Application.loadedLevel);
					
                }
				
				
		        if (GUI.Button(MenuRect.rect, string.Empty, MenuStyle))
                {
                animated = false;
					GameOverDB.SetActive(false);
					PauseButton.SetActive(true);
					gameOver = false;
					Application.LoadLevel("MainMenu");
					
                }
		
		
	}
	
	private void gameWinfun()
    {
		LevelCompleteDB.SetActive(true);
		
		PauseButton.SetActive(false);
		
		isPause = false;
            if (!animated)
            {
                animated = true;
                LeanTween.move(NextRect, new Vector2(NextRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(RestartRect, new Vector2(RestartRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.move(MenuRect, new Vector2(MenuRect.x, h*.5f), 0.001f).setEase(LeanTweenType.easeOutQuad);
            }

                if (GUI.Button(NextRect.rect, string.Empty, NextLevel))
                {
                animated = false;
					LevelCompleteDB.SetActive(false);
					PauseButton.SetActive(true);
				
				// UnlockCars moves Selectedlevel forward before the reload, so the reloaded
				// scene's Awake sets up the next level.
				Time.timeScale = 1.0f;
				
					gameWin = false;
					
					UnlockCars();
					
					Application.LoadLevel(Application.loadedLevel);
				
					
                }

                if (GUI.Button(RestartRect.rect, string.Empty, RestartStyle))
                {
                animated = false;
					LevelCompleteDB.SetActive(false);
					PauseButton.SetActive(true);
					gameWin = false;
					
					Application.LoadLevel(Application.loadedLevel);
					
                }
				
				
		        if (GUI.Button(MenuRect.rect, string.Empty, MenuStyle))
                {
                animated = false;
					LevelCompleteDB.SetActive(false);
					gameWin = false;
					UnlockCars();
					Application.LoadLevel("MainMenu");
					
                }
		
		
	}
	
	
	/// <summary>
	/// Spends TotalScore to raise HighestLevelAchieved by at most one step per call, using
	/// thresholds of 200, 500, 800, 1200 and 1600. Example: level 1 with a total of 350 becomes
	/// level 2 with 150 left. It then moves Selectedlevel from 1 to 2 to 3 and back to 1, setting
	/// the level2 and level3 flags along the way.
	/// </summary>
	private void UnlockCars(){
		if(PlayerPrefs.GetInt("HighestLevelAchieved") == 1 && PlayerPrefs.GetFloat("TotalScore") >= 200.0f)
		{
			PlayerPrefs.SetInt("HighestLevelAchieved", 2);
			PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore")-200.0f);
		}
		else if (PlayerPrefs.GetInt("HighestLevelAchieved") == 2 && PlayerPrefs.GetFloat("TotalScore") >= 500.0f)
		{
			PlayerPrefs.SetInt("HighestLevelAchieved", 3);
			PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore")-500.0f);
		}
		else if (PlayerPrefs.GetInt("HighestLevelAchieved") == 3 && PlayerPrefs.GetFloat("TotalScore") >= 800.0f)
		{
			PlayerPrefs.SetInt("HighestLevelAchieved", 4);
			PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore")-800.0f);
		}
		else if (PlayerPrefs.GetInt("HighestLevelAchieved") == 4 && PlayerPrefs.GetFloat("TotalScore") >= 1200.0f)
		{
			PlayerPrefs.SetInt("HighestLevelAchieved", 5);
			PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore")-1200.0f);
		}
		else if (PlayerPrefs.GetInt("HighestLevelAchieved") == 5 && PlayerPrefs.GetFloat("TotalScore") >= 1600.0f)
		{
			PlayerPrefs.SetInt("HighestLevelAchieved", 6);
			PlayerPrefs.SetFloat("TotalScore", PlayerPrefs.GetFloat("TotalScore")-1600.0f);
		}
		if(PlayerPrefs.GetInt("Selectedlevel") == 1){
			PlayerPrefs.SetInt("level2", 1);
			PlayerPrefs.SetInt("Selectedlevel", 2);
		}else if(PlayerPrefs.GetInt("Selectedlevel") == 2 && PlayerPrefs.GetInt("level2") == 1){
			PlayerPrefs.SetInt("level3", 1);
			PlayerPrefs.SetInt("Selectedlevel", 3);
		}else if(PlayerPrefs.GetInt("Selectedlevel") == 3 && PlayerPrefs.GetInt("level3") == 1){
			PlayerPrefs.SetInt("Selectedlevel", 1);
		}
		
		PlayerPrefs.Save();
	}
	
	
	private void ResourcesLoad()
	{   
		GameOverBGStyle.normal.background = Resources.Load("Game_Over") as Texture2D;
		
		ResumeStyle.normal.background = Resources.Load("Resume_N") as Texture2D;
		ResumeStyle.hover.background = Resources.Load("Resume_H") as Texture2D;
		RestartStyle.normal.background = Resources.Load("Restart_N") as Texture2D;
		RestartStyle.hover.background = Resources.Load("Restart_H") as Texture2D;
		MenuStyle.normal.background = Resources.Load("Home_N") as Texture2D;
		MenuStyle.hover.background = Resources.Load("Home_H") as Texture2D;
		
		LevelComplete.normal.background = Resources.Load("Level-Complete") as Texture2D;
		NextLevel.normal.background = Resources.Load("Next_N") as Texture2D;
		NextLevel.hover.background = Resources.Load("Next_H") as Texture2D;
		
		TimeStyle.normal.background = Resources.Load("Time_Left") as Texture2D;
		PointStyle.normal.background = Resources.Load("Drift_Points") as Texture2D;
		
		// Example: on a 1920 by 1080 screen, Min gives 1080, and integer division by 28 gives a
		// font size of 38.
		TimeStyle.fontSize = Mathf.Min(Screen.width, Screen.height) / 28;
		PointStyle.fontSize = Mathf.Min(Screen.width, Screen.height) / 28;
		
		
	}
	
	private void ResetDialogs ()
	{
		GameOverRect = new LTRect(w * 0.2f , h, w * 0.6f, h * 0.6f);
		LevelCompleteRect = new LTRect(w * 0.2f , h, w * 0.6f, h * 0.6f);
	
		// The three 0.16-wide buttons sit at 0.24, 0.42 and 0.6 of the width, leaving 0.02 gaps
		// between them; Next shares Resume's middle slot because the two never appear in the same
		// dialog.
		ResumeRect = new LTRect(w * 0.42f, h, w * 0.16f, h * 0.12f);
		RestartRect = new LTRect(w * 0.24f, h, w * 0.16f , h * 0.12f);
		MenuRect = new LTRect(w * 0.6f, h, w * 0.16f, h * 0.12f);
		NextRect = new LTRect(w * 0.42f, h, w * 0.16f , h * 0.12f);
	}

}
