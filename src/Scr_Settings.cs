using UnityEngine;

/// <summary>
/// Settings panel. It closes either through LeaveSettings and DestroySettings, or straight away
/// through MenuButton and ResumeButton.
/// </summary>
public class scr_Settings : MonoBehaviour 
{
	private scr_MainMenu m_mainMenuRef;	//store the scr_mainmenu script ref

	/// <summary>
	/// Set only by LeaveSettings, so DestroySettings ignores animation events that fire before
	/// then.
	/// </summary>
	private bool m_popSettings;		//determines whether settings screen should be destroyed

	public Animator m_backBtnAnim;		//back button animation
	private Animator m_anim;		//settings animator

	[Header("SFX")]
	public GameObject m_sfxToggle;		//UI element for the sfx toggle
	//toggle sprites
	public Sprite m_sfxOn;
	public Sprite m_sfxOff;	
	
	[Header("BGM")]
	public GameObject m_bgmToggle;		//UI element for the bgm toggle
	//toggle sprites
	public Sprite m_bgmOn;
	public Sprite m_bgmOff;	

	/// <summary>
	/// Reads the audio manager's mute state, so scr_AudioManager must have awoken before this
	/// object.
	/// </summary>
	void Awake()
	{
	//initialise the toggle sprites from the sound manager script
		UpdateToggleSprites();

		// Fetched after UpdateToggleSprites. It is needed only later, in LeaveSettings.
		m_anim = GetComponent<Animator>();
	}

	//sets the mainmenu ref so that we can trigger menu buttons to appear again
	public void SetMainMenuRef(scr_MainMenu mainMenuRef)
	{
		// Must be set before DestroySettings runs, since it calls ShowMenu on this reference.
		m_mainMenuRef = mainMenuRef;
	}

	//calls the resets and opens the main menu
	public void MenuButton()
	{
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		
		//reset the game manager script to clean the score and levels and have new data start saving from new gamecycle reset point
		scr_GameInstance.m_instance.ResetGame();

		//close the settings menu
		Destroy(gameObject);
	}
	
	//closes the menu eturns the player to the game
	public void ResumeButton()
	{
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		
		//restart the game as we were was paused
		scr_GameState.m_instance.TogglePauase();

		//close the settings menu
		Destroy(gameObject);
	}
	
	//toggle sfx mute
	public void ToggleSFXMute()
	{
		//toggle the sfx volume
		scr_AudioManager.m_instance.ToggleSFXVolume();
	
		// Plays after the toggle, so turning effects on gives an audible click and turning them
		// off stays silent.
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);

		//update the toggle sprite in the settings screen
		UpdateToggleSprites();
	}

	//toggle bgm mute
	public void ToggleBGMMute()
	{
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		
		// The select sound plays on the effects source, so muting music never cuts it off.
		scr_AudioManager.m_instance.ToggleBGMVolume();

		UpdateToggleSprites();
	}	
	
	//toggle sprite displayed when settings is opened
	private void UpdateToggleSprites()
	{
		// Each toggle keeps its icon Image on its first child; both icons are refreshed so they
		// always match the real mute state.
		m_sfxToggle.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = scr_AudioManager.m_instance.m_sfxSource.mute ? m_sfxOff : m_sfxOn;
		
		m_bgmToggle.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = scr_AudioManager.m_instance.m_bgmSource.mute ? m_bgmOff : m_bgmOn;
	}

	//leave the settings
	public void LeaveSettings(bool playSoundFX)
	{
		//start destroying settings
		m_popSettings = true;

		//play anim to move lower menu out
		m_backBtnAnim.Play("MoveOut");

		//play anim to move settings out
		m_anim.Play("MoveOut");

		//play a cancel sound effect when the back button is pressed
		if(playSoundFX){
			scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiCancel);
		}
	}
	
	//destroy the settings
	public void DestroySettings()
	{
		//if we have received the command to pop settings and this has been called from main menu animation event
		if(m_popSettings)
		{
			//trigger main menu buttons to reappear
			m_mainMenuRef.ShowMenu();

			//destroy the settings
			Destroy(gameObject);
		}
	}
}
