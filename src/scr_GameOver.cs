using UnityEngine;
using UnityEngine.UI;

public class scr_GameOver : MonoBehaviour {

	#region Public Variables

	//Game over scene UI text objects
	public Text CurrentScoreText;
	/// <summary>
	/// Only reads the best score; it must already be saved before Initialize is called.
	/// </summary>
	public Text BestScoreText;
	#endregion

	#region Public Functions

	//Update the scores and display them on screen
	public void Initialize(int _FinalScore)
	{
		//Update current score text
		CurrentScoreText.text = "Score\n<color=yellow>" + _FinalScore.ToString() + "</color>";
		//Update best score text
		BestScoreText.text = "Best\n" + scr_PlayerPref_Manager.m_instance.LoadBestScore().ToString();
	}

	//Destroy current game session and return to menu
	public void MenuButton()
	{
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		//If not set up for destroy then game functions will not be properly reset
		scr_GameInstance.m_instance.ResetGame();
		// ResetGame rebuilds the menu and game objects but does not remove this screen, so it is
		// destroyed here.
		Destroy(gameObject);
	}

	//Re-play the current scene
	public void RetryButton()
	{
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		// The character is put back to the IDLE animation before StartGame so a new run does not
		// begin in the game-over pose.
		scr_GameState.m_instance.PlayerCharacter.GetComponent<Animator>().Play("IDLE");
		//Start a new game
		scr_GameState.m_instance.StartGame();
		Destroy(gameObject);
	}

	#endregion
}
