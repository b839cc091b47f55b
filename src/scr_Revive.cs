/*
 * A revive offer screen shown by GameOver. Initialize fills in the scores and a full countdown
 * slider, and Update drains the slider, then shows the game over screen and removes itself when it
 * empties. The ad button pauses the countdown and shows a rewarded video. HandleShowResult revives
 * the run on a finished ad and resumes the countdown otherwise. The screen plays its own sound in
 * Awake unless effects are muted, and initialises the ads service in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class scr_Revive : MonoBehaviour
{
    public Text CurrentScoreText;
    public Text BestScoreText;

    public Slider progressSlider;
    /// <summary>
    /// Seconds for the slider to drain from 1 to 0; with 5, each 60 fps frame removes about 0.0033.
    /// </summary>
    public float timeForProgressSliderToComplete;

    string gameId = "YOUR_ADS_GAME_ID";

    bool bUpdateSlider = true;

    private void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId);
        }
    }

    private void Awake()
    {
        if (scr_AudioManager.m_instance.m_sfxSource.mute == false)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void Initialize(int _CurrentScore)
    {
        progressSlider.value = 1;
        CurrentScoreText.text = "Current Score: " + _CurrentScore;
        BestScoreText.text = "Best Score: " + scr_PlayerPref_Manager.m_instance.LoadBestScore();
    }

    private void Update()
    {
        if(bUpdateSlider)
        {
            // The slider clamps its value to its range, so with a minimum of 0 the subtraction
            // lands exactly on 0 and this branch ends.
            if (progressSlider.value != 0)
            {
                progressSlider.value -= Time.deltaTime / timeForProgressSliderToComplete;
            }
            else
            {
                // Stops the countdown so the game over screen is spawned only once.
                bUpdateSlider = false;
                scr_GameState.m_instance.SpawnGameOver();
                scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiCancel);
                Destroy(this.gameObject);
            }
        }
    }

    public void ShowRewardAd()
    {
        // When no video is ready the press does nothing and the countdown keeps running.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);

            var options = new ShowOptions { resultCallback = HandleShowResult };
            // The countdown stops while the ad plays, so it cannot end the offer underneath the
            // video.
            bUpdateSlider = false;
            Advertisement.Show("rewardedVideo", options);
        }
}

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown");
                // Only a finished ad revives and counts; the revive canvas is kept after a skip or failure.
                scr_PlayerPref_Manager.m_instance.SaveNumberOfRevives(scr_PlayerPref_Manager.m_instance.LoadNumberOfRevives() + 1);
                scr_GameState.m_instance.Revive();
                Destroy(this.gameObject);
                break;
            case ShowResult.Skipped:
                Debug.Log("the ad was skipped");
                // The countdown goes on, so the game over screen still comes.
                bUpdateSlider = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("the ad failed");
                bUpdateSlider = true;
                break;
        }
    }
}
