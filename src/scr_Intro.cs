using UnityEngine;
using System.Collections;

public class scr_Intro : MonoBehaviour 
{
	public UnityEngine.Video.VideoPlayer m_introVideo;
	public UnityEngine.Video.VideoPlayer m_titleLoopVideo;

	public GameObject m_continueText;	//UI element - Press Start to continue

	private bool m_canCheckPlaying;			//flag for checking if we've finished buffering the scene

	// Use this for initialization
	void Awake () 
	{
		m_continueText.SetActive(false);
	}

	void Start(){
		StartCoroutine(WaitForBuffer());
	}

	IEnumerator WaitForBuffer()
	{
		// A video is not yet playing while it prepares. Without this wait, Update would see the
		// intro as finished and start the title loop at once.
		yield return new WaitForSeconds(.5f);

		m_canCheckPlaying = true;
	}

	//when the player hits continue to main menu play a select sound effect
	public void GoToGameButton()
	{
		//represents the number of time we've opened the game
		scr_PlayerPref_Manager.m_instance.SaveTimesOpenedGame(1);

		// Runs after the open count and on every button press; streaks change only on the first
		// play of a new date.
		scr_PlayerPref_Manager.m_instance.SaveDaysOfWeekPlayed();

		//reset the game manager script to clean the score and levels and have new data start saving from new gamecycle reset point
		scr_GameInstance.m_instance.ResetGame();
	
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);

		//destroy the intro screen 
		Destroy(this.gameObject);

	}

	// Update is called once per frame
	void Update () 
	{
		// Checking the title loop's isPlaying keeps Play from being called again every frame once
		// the loop runs.
		if(m_canCheckPlaying && m_introVideo != null && !m_introVideo.isPlaying && !m_titleLoopVideo.isPlaying)
		{
			m_titleLoopVideo.Play();
			m_titleLoopVideo.gameObject.SetActive(true);

			m_continueText.SetActive(true);

		}
	}
}
