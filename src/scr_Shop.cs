using UnityEngine;

/// <summary>
/// Shop panel for browsing characters. PlayerPrefs "CurrentIndex" holds the character being browsed
/// and "SelectedIndex" holds the one chosen to play as; the two differ until SelectCharacter runs.
/// </summary>
public class scr_Shop : MonoBehaviour 
{
	private Animator anim;

	/// <summary>
	/// Played together with this panel's own MoveOut animation in LeaveShop.
	/// </summary>
	public Animator backBtnAnim;		//back button animator
	/// <summary>
	/// Set through SetMainMenuRef; DestroyShop calls ShowMenu on it once leaving has begun, so it
	/// must be set before then.
	/// </summary>
	private scr_MainMenu mainMenuRef;	//save a reference to the main menu
	
	/// <summary>
	/// This is the browsed character, not necessarily the one saved under SelectedIndex.
	/// </summary>
	private scr_Character selectedCharacter;

	[Header("Character Panel Objects")]
	public UnityEngine.UI.Text m_characterName;					//stores the name of the currently selected character
	/// <summary>
	/// One label per unlock requirement. Requirements beyond the number of labels are never shown,
	/// and labels beyond the requirements are blanked.
	/// </summary>
	public UnityEngine.UI.Text[] m_unlockDescriptions;			//UI element containing the description of the unlock requirement
	public UnityEngine.UI.Text m_unlockProgress;				//UI element containing the progress of acheiving the unlock
	
	[Header("Nav Buttons")]
	public UnityEngine.UI.Button m_leftButton;				//button to select the character to the left 	
	public UnityEngine.UI.Button m_rightButton;				//button to select the character to the right
	public UnityEngine.UI.Button m_selectButton;			//button to select the current displayed character

	/// <summary>
	/// Set only by LeaveShop, so DestroyShop ignores any animation event that fires before the
	/// player leaves.
	/// </summary>
	private bool m_popShop;		//determines whether shop should be destroyed
	
	// Use this for initialization
	void Start () 
	{
		// Assigned only here, so GetAnimator returns null until Start has run.
		anim = GetComponent<Animator> ();

		//if we've saved a selected index, set our current index as this
		if(PlayerPrefs.HasKey("SelectedIndex"))
		{
			// Browsing always reopens on the last chosen character, so a position browsed but not
			// selected is dropped.
			PlayerPrefs.SetInt("CurrentIndex", PlayerPrefs.GetInt("SelectedIndex"));
		}
		//if we've never saved before set the current index as 0
		else
		{
			// A first-time player starts on the character at index 0.
			PlayerPrefs.SetInt("CurrentIndex", 0);
		}
		
		//save current index
		PlayerPrefs.Save();

		//set selected character as the characters specified in current index
		selectedCharacter = CharacterDatabase.m_instance.characters[PlayerPrefs.GetInt("CurrentIndex")];

		// Needs selectedCharacter assigned first, since every label is filled from it.
		DisplayCharacterInfo();
	}
	
	//display the relevant character information to the player in the character selection screen
	void DisplayCharacterInfo()
	{
		//set the name
		m_characterName.text = selectedCharacter.characterName;

		//loop through and set the character unlock requirements
		for(int i = 0; i < m_unlockDescriptions.Length; ++i)
		{
			//check if an unlock description exists
			if(selectedCharacter.unlockCheck.Length > i)
			{
				// The description is rewritten on each call, so progress text appended below never
				// piles up across calls.
				m_unlockDescriptions[i].text = selectedCharacter.unlockCheck[i].unlockDescription;

				//if we've already unlocked this character, color the unlock description text green
				if(scr_PlayerPref_Manager.m_instance.LoadIsCharacterUnlocked(selectedCharacter.characterID))
				{
					// Once a character is unlocked, all its requirements show green without
					// running any check again.
					m_unlockDescriptions[i].color = Color.green;
				}
				//check if we've met the unlock requirements
				else if(CharacterDatabase.m_instance.CheckIfUnlockCheckMet(selectedCharacter.unlockCheck[i].unlockFunction.ToString(), selectedCharacter.unlockCheck[i].checkValue))
				{	
					//if so color the unlock description text green
					m_unlockDescriptions[i].color = Color.green;
				}
				//if we haven't met the unlock requirements
				else
				{
					//get the unlock progress and add it to the end of the unlock description for trheshold reference
					string progress = CharacterDatabase.m_instance.GetUnlockProgress(selectedCharacter.unlockCheck[i].unlockFunction);

					// An empty progress string appends no bracket, but the row is still turned
					// grey.
					if(progress != string.Empty)
					{
						//json function doesnt hold a checkvalue so we don't want to display a fraction of progress
						if(selectedCharacter.unlockCheck[i].unlockFunction == scr_Character.UnlockFunctions.JsonFile)
						{
							// Only the raw progress is shown, with no denominator.
							m_unlockDescriptions[i].text += "<color=red> [" + progress + "] </color>";
						}
						//the total time played is saved in seconds, we want to convert this to minutes for the player
						else if(selectedCharacter.unlockCheck[i].unlockFunction == scr_Character.UnlockFunctions.TotalTimePlayed)
						{
							// checkValue is in seconds and is shown as minutes, e.g. a checkValue
							// of 600 shows as "/10".
							m_unlockDescriptions[i].text += "<color=red> [" + progress + "/" + (selectedCharacter.unlockCheck[i].checkValue / 60) + "] </color>";
						}
						//if we want a generic fraction display then use this
						else
						{
							// Shown as a fraction, e.g. progress 3 against a checkValue of 5 reads
							// "[3/5]".
							m_unlockDescriptions[i].text += "<color=red> [" + progress + "/" + selectedCharacter.unlockCheck[i].checkValue + "] </color>";
						}
					}

					//if we haven't then color text grey
					m_unlockDescriptions[i].color = Color.grey;
				}
			}
			//if no description exists, make this blank
			else
			{
				// Clears text left over from the character displayed before.
				m_unlockDescriptions[i].text = string.Empty;
			}
		}
		
		//if current index is 0 and the player presses the left button, then we are over capacity
		//in this case make the left button non interactable
		m_leftButton.interactable = PlayerPrefs.GetInt("CurrentIndex") - 1 < 0 ? false : true;

		//if current index + 1 is the same as the total number of characters and the player selects the right button, then we are over capacity,
		//in this case make the right button non interactable
		m_rightButton.interactable = PlayerPrefs.GetInt("CurrentIndex") + 1 == CharacterDatabase.m_instance.characters.Length ?  false : true;
		
		//does this character meet the unlock requirements
		m_selectButton.interactable = scr_PlayerPref_Manager.m_instance.LoadIsCharacterUnlocked(selectedCharacter.characterID);
	}
	
	//update the players current index (used for navigating the shop)
	public void UpdateCurrentIndex(int direction)
	{
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);

		//get the current index plus the specified direction e.g. left is -1, subtract from the current index
		PlayerPrefs.SetInt("CurrentIndex", PlayerPrefs.GetInt("CurrentIndex") + direction);
	
		//save our current index data
		PlayerPrefs.Save();

		//update the currently selected character
		selectedCharacter = CharacterDatabase.m_instance.characters[PlayerPrefs.GetInt("CurrentIndex")];

		//update the gamestate to the currently positioned character even if we haven't selected a new character
		scr_GameInstance.m_instance.UpdateCharacter(PlayerPrefs.GetInt("CurrentIndex"));

		//now we need to display the character info
		DisplayCharacterInfo();
	}

	//select which character we want to play with - saves that data
	public void SelectCharacter()
	{
		//play a select sound effect
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);

		//update the currently selected index to the current index we have been navigating
		PlayerPrefs.SetInt("SelectedIndex", PlayerPrefs.GetInt("CurrentIndex"));
	}
	
	//leave the shop panel
	public void LeaveShop(bool playSoundFX)
	{
		//start destroying shop
		m_popShop = true;

		//play anim to move lower menu out
		backBtnAnim.Play("MoveOut");

		//play anim to move shop out
		anim.Play("MoveOut");

		//update the character if we haven't selected a new character
		scr_GameInstance.m_instance.UpdateCharacter(PlayerPrefs.GetInt("SelectedIndex"));

		//play a cancel sound effect when the back button is pressed
		if(playSoundFX){
			scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiCancel);
		}
	}
	
	//destroy the shop panel
	public void DestroyShop()
	{
		//if we have received the command to pop shop and this has been called from main menu animation event
		if(m_popShop)
		{
			//trigger main menu buttons to reappear
			mainMenuRef.ShowMenu();

			//destroy the shop
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Returns null if called before Start.
	/// </summary>
	public Animator GetAnimator()
	{
		return anim;
	}
	
	/// <summary>
	/// Must be called before the shop's closing animation event reaches DestroyShop.
	/// </summary>
	public void SetMainMenuRef(scr_MainMenu _mainMenuRef)
	{
		mainMenuRef = _mainMenuRef;
	}
}
