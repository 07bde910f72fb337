/*
 * Initializes the ad networks through AdsManager when the scene wakes, shows a bottom banner,
 * schedules an interstitial after two seconds and preloads the next scene by build index, which
 * activates only once loading reaches 0.9 and isinterstitialclicked is true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AdInitializationNew : MonoBehaviour {


    [SerializeField]
    string BannerId; 
    [SerializeField] 
    string InterstitialId;

    [SerializeField] 
    string unityid;

    [SerializeField]
    string heyzappid;
    // Use this for initialization
    void Awake () {
        // Cleared first so a flag left over from an earlier scene cannot release the preloaded
        // scene early.
        AdsManager.Instance.isinterstitialclicked = false;
        // Invoke and WaitForSeconds both use scaled time, so a zero time scale would stall them.
        Time.timeScale = 1f;
        AdsManager.Instance.InitAdmob(BannerId, InterstitialId);

        AdsManager.Instance.LoadInterstitial();//Load InterstitialAd
        AdsManager.Instance.InitUnityadd(unityid);


        AdsManager.Instance.InitHeyzappadd(heyzappid);

        AdsManager.Instance.ShowSmartBannerAtBottom();

        Invoke("ShowInterstitial", 2);
        
        StartCoroutine(AsynchronousLoad(Application.loadedLevel + 1));
    }


     IEnumerator AsynchronousLoad (int Level_Index) {
         yield return new WaitForSeconds(1f);
         AsyncOperation ao = Application.LoadLevelAsync(Level_Index);
         ao.allowSceneActivation = false;

         while (!ao.isDone)
         {
             // Progress stops at 0.9 while activation is held, so dividing by 0.9 maps 0.45 to a
             // logged 50%.
             float progress = Mathf.Clamp01(ao.progress / 0.9f);
             Debug.Log("Loading progress: " + (progress * 100) + "%");
             if (ao.progress >= 0.9f&&AdsManager.Instance.isinterstitialclicked)
             {
                 ao.allowSceneActivation = true;
             
             }
 
             yield return null;
         }
     }
	void ShowBanner(){
		AdsManager.Instance.ShowBannerAtBottom();
		
		
	}
	
    void ShowNextLevel(){
        Application.LoadLevel(Application.loadedLevel + 1);

    }
    void ShowInterstitial(){

        AdsManager.Instance.ShowInterstitial();

       
    }
	
}
