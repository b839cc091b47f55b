using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Scene-level controller that sets up the session, ads and music, swaps the menu and game objects,
/// and shows the selected character.
/// </summary>
public class scr_GameInstance : MonoBehaviour {

	//Game singleton
	public static scr_GameInstance m_instance;

	//Player
	public GameObject Character;
	
	//Levels
	public GameObject MainMenu;
	public GameObject Game;
	public GameObject Credits;
	public int m_scoreResetCheck = 0;

	private string gameId = "YOUR_UNITY_ADS_GAME_ID";

	private Vector2 characterPosition = new Vector2(0, 300);
	

	void Awake()
	{ 
		// Caps rendering at 30 frames per second for the whole app.
		Application.targetFrameRate = 30;
		//Set the singleton object
		m_instance = this;

		// Ensures a selected character exists on first launch, because ResetGame reads this key
		// directly.
		if(!PlayerPrefs.HasKey("SelectedIndex"))
		{
			PlayerPrefs.SetInt("SelectedIndex", 0);
		}
		// Raising m_scoreResetCheck above the stored ScoreReset value wipes the best score once;
		// zero disables the check.
		if(m_scoreResetCheck > 0)
		{
			if(PlayerPrefs.GetInt("ScoreReset") != m_scoreResetCheck)
			{
				PlayerPrefs.SetInt("ScoreReset", m_scoreResetCheck);
				PlayerPrefs.DeleteKey("BestScore");
			}
		}
		PlayerPrefs.Save();
	}

	void Start()
	{
		if(Advertisement.isSupported)
		{
			Advertisement.Initialize(gameId, false);
		}
		scr_AudioManager.m_instance.PlayBGM(scr_AudioManager.m_instance.m_mainMenuBGM);
	}

	public void ShowHideCredits(bool isVisible)
	{
		Credits.SetActive(isVisible);
		// Credits replace both the game state and the main menu while visible.
		scr_GameState.m_instance.gameObject.SetActive(!isVisible);
		scr_MainMenu.m_instance.gameObject.SetActive(!isVisible);
	}

	//Update the selected character
	public void UpdateCharacter(int index)
	{
		CharacterDatabase characterDatabase = CharacterDatabase.m_instance;
		//If the player currently has a character in the character spot, Destroy it
		if(Character)
		{
			Destroy(Character);
		}
		//Create the new character
		Character = Instantiate(characterDatabase.characters[index].character, characterPosition,
		                        Quaternion.identity);
		//Set its parent to the Scene & set its position
		Character.transform.SetParent(scr_GameState.m_instance.gameObject.transform, false);
		// A fixed sibling index sets the character's draw order among the game state's children.
		Character.transform.SetSiblingIndex(4);
		Character.transform.localPosition = characterDatabase.characters[index].characterPosition;
		//Rename Character
		Character.name = characterDatabase.characters[index].name;

		//check if the character is unlocked
		if(scr_PlayerPref_Manager.m_instance.LoadIsCharacterUnlocked(characterDatabase.characters[index].characterID))
		{
			//display the character normally
			Character.GetComponent<Image>().color = Color.white;
		}
		else
		{
			// Locked characters still display, tinted gray, so they can be previewed.
			Character.GetComponent<Image>().color = Color.gray;
		}
	}

	//Re-starts the game for a new game session
	public void ResetGame()
	{
		//Reset old game

		//Destroy and evrery object of type scr_GameState in the scene
		if(FindObjectOfType<scr_GameState>())
		{
			Destroy(FindObjectOfType<scr_GameState>().gameObject);
		}

		//Destroy and evrery object of type scr_MainMenu in the scene
		if(FindObjectOfType<scr_MainMenu>())
		{
			Destroy(FindObjectOfType<scr_MainMenu>().gameObject);
		}

		//Initialize new game

		//Instantiate the Game
		Instantiate(Game, transform.position, transform.rotation);
		// Unlocks are checked before the character is drawn so a newly unlocked selection shows in
		// full color.
		CharacterDatabase.m_instance.CheckForNewCharacterUnlocks();
		UpdateCharacter(PlayerPrefs.GetInt("SelectedIndex"));
		//Instantiate the MainMenu
		Instantiate(MainMenu, transform.position, transform.rotation);
		//if the gameState is paused
		scr_GameState.m_instance.SetGameIsPaused(false);

		// Restarts the menu music only when it is not already the active clip, avoiding a restart
		// from the beginning.
		if(scr_AudioManager.m_instance.m_bgmSource.clip != scr_AudioManager.m_instance.m_mainMenuBGM)
		{
			scr_AudioManager.m_instance.PlayBGM(scr_AudioManager.m_instance.m_mainMenuBGM);
		}

	}

	void Update()
	{
		//When Spacebar pressed, delete all player prefs
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Pressing Space wipes every saved stat and unlock.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
}
