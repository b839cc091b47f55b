/*
 * Decides which playable characters the player has unlocked and reports progress toward the rest.
 * Every unlock condition is a private method whose name matches an UnlockFunctions value. The
 * methods are invoked by name through SendMessage, and each one writes its verdict into the shared
 * m_isConditionMet field, which the caller reads back right after. Start runs one unlock pass, and
 * outside code can run further passes. Saved counters are read from and written to
 * scr_PlayerPref_Manager, so that manager's instance must exist before Start runs here.
 */
using System;
using UnityEngine;

public class CharacterDatabase : MonoBehaviour {

	#region Variables

	//Singleton reference
	public static CharacterDatabase m_instance;

	/// <summary>
	/// Array order matters, because an unlock made earlier in a pass raises the aliens-unlocked
	/// count that later entries may test against.
	/// </summary>
	public scr_Character[] characters;

	/// <summary>
	/// Written by whichever check method SendMessage last reached, and read by the caller
	/// immediately after the call returns.
	/// </summary>
	private bool m_isConditionMet = false;

	#endregion

	#region Built-in Functions

	void Awake()
	{
		// Set in Awake so other objects can reach this database from their Start methods.
		m_instance = this;
	}

	void Start()
	{
		// Runs an unlock pass at startup, so saved progress from earlier sessions can unlock
		// characters before any UI reads their state.
		CheckForNewCharacterUnlocks();
	}

	#endregion

	#region Public Functions

	/// <summary>
	/// Walks every character that is not yet saved as unlocked and runs all of its checks,
	/// unlocking it only if every check passes.
	/// </summary>
	public void CheckForNewCharacterUnlocks()
	{
		//check if a character should be unlocked
		for(int index = 0; index < characters.Length; index++)
		{
			//if the player has not yet unlocked this character
			if(!scr_PlayerPref_Manager.m_instance.LoadIsCharacterUnlocked(characters[index].characterID))
			{
				//Check for some characters whose unlock condition is always met
				if(characters[index].unlockCheck.Length < 1)
				{
					// A character with no checks unlocks on its first pass.
					scr_PlayerPref_Manager.m_instance.SaveCharacterUnlocked(characters[index].characterID, true);
					// Character ID 0 only raises the aliens-unlocked count, while other IDs only
					// raise the new-character flag.
					if(characters[index].characterID != 0)
					{
						scr_PlayerPref_Manager.m_instance.SaveNewCharacterUnlocked(1);
					}
					else
					{
						scr_PlayerPref_Manager.m_instance.SaveNumberOfAliensUnlocked(scr_PlayerPref_Manager.m_instance.
						LoadNumberOfAliensUnlocked() + 1);
					}
					// Skips the condition loop, which would otherwise find nothing to test.
					continue;
				}


				//Loop through the unlock contitions of each character
				//If all conditions are met then unlock character
				bool allConditionsMet = true;
				
				//Check for all unlock conditions of characters
				m_isConditionMet = true;
				// All checks run even after one fails, and allConditionsMet stays false once any
				// check reports false.
				for(int checkIndex = 0; checkIndex < characters[index].unlockCheck.Length; checkIndex++)
				{
					// The enum value's name is sent as the message, so renaming a check method or
					// an enum value breaks the match.
					SendMessage(characters[index].unlockCheck[checkIndex].unlockFunction.ToString(), 
						characters[index].unlockCheck[checkIndex].checkValue);
					//if another unlockCheck is not met then the character is not unlocked
					if(!m_isConditionMet)
					{
						allConditionsMet = false;
					}
				}

				//if all unlock conditions are met then
				if(allConditionsMet)
				{
					//Unlock the character
					Debug.Log("character: " + characters[index].characterName);
					// Unlocks made here raise both the aliens-unlocked count and the new-character
					// flag.
					scr_PlayerPref_Manager.m_instance.SaveCharacterUnlocked(characters[index].characterID, true);
					//increment aliens unlocked for each alien that is unlocked
					scr_PlayerPref_Manager.m_instance.SaveNumberOfAliensUnlocked
						(scr_PlayerPref_Manager.m_instance.LoadNumberOfAliensUnlocked() + 1);
					scr_PlayerPref_Manager.m_instance.SaveNewCharacterUnlocked(1);
				}
			}
		}

	}

	//Send a message to check if the giving unlock check condition is met.
	//Returns true if the unlock check condition is met.
	//Returns false if the unlock check condition is not met.
	public bool CheckIfUnlockCheckMet(string unlockCheck, int checkValue)
	{
		// Cleared first, so a true left over from an earlier check cannot leak into this result.
		m_isConditionMet = false;
		SendMessage(unlockCheck, checkValue);
		// SendMessage calls the receiver before returning, so the field now holds that receiver's
		// verdict.
		return m_isConditionMet;
	}

	//get the players progress toward unlocking an alien	
	public string GetUnlockProgress(scr_Character.UnlockFunctions unlockFunction)
	{
		// Checks that have no numeric counter return an empty string.
		string progress = string.Empty;

		switch(unlockFunction)
		{
		case scr_Character.UnlockFunctions.AliensUnlocked:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberOfAliensUnlocked().ToString();
			break;
		case scr_Character.UnlockFunctions.BestScore:
			progress = scr_PlayerPref_Manager.m_instance.LoadBestScore().ToString();
			break;
		case scr_Character.UnlockFunctions.BetterCallBaconDownloaded:
			progress = string.Empty;
			break;
		case scr_Character.UnlockFunctions.DaysPlayedInARow:
			progress = scr_PlayerPref_Manager.m_instance.LoadDaysPlayedInARow().ToString();
			break;
		case scr_Character.UnlockFunctions.ExactScore:
			progress = string.Empty;
			break;
		case scr_Character.UnlockFunctions.FridaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Friday").ToString();
			break;
		case scr_Character.UnlockFunctions.MondaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Monday").ToString();
			break;
		case scr_Character.UnlockFunctions.NewBestScores:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScores().ToString();
			break;
		case scr_Character.UnlockFunctions.NumberOfRevives:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberOfRevives().ToString();
			break;
		case scr_Character.UnlockFunctions.SaturdaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Saturday").ToString();
			break;
		case scr_Character.UnlockFunctions.SundaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Sunday").ToString();
			break;
		case scr_Character.UnlockFunctions.ThursdaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Thursday").ToString();
			break;
		case scr_Character.UnlockFunctions.TimesGameOver:
			progress = scr_PlayerPref_Manager.m_instance.LoadTimesGameOver().ToString();
			break;
		case scr_Character.UnlockFunctions.TimesOpenedGame:
			progress = scr_PlayerPref_Manager.m_instance.LoadTimesOpenedGame().ToString();
			break;
		case scr_Character.UnlockFunctions.TotalInspections:
			progress = scr_PlayerPref_Manager.m_instance.LoadTotalInspections().ToString();
			break;
		case scr_Character.UnlockFunctions.TotalLossesWithGreenPress:
			progress = scr_PlayerPref_Manager.m_instance.LoadTotalLossesWithGreenPress().ToString();
			break;
		case scr_Character.UnlockFunctions.TotalTimePlayed:
			// Converts the stored total to a value with two decimals, so a stored 150 becomes
			// "2.50".
			progress = (scr_PlayerPref_Manager.m_instance.LoadTotalTimePlayed() / 60f).ToString("F2");
			break;
		case scr_Character.UnlockFunctions.TuesdaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Tuesday").ToString();
			break;
		case scr_Character.UnlockFunctions.WednesdaysPlayed:
			progress = scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Wednesday").ToString();
			break;
		case scr_Character.UnlockFunctions.NumberTimes100:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberTimes100().ToString();
			break;
		case scr_Character.UnlockFunctions.NumberTimes150:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberTimes150().ToString();
			break;
		case scr_Character.UnlockFunctions.NumberTimes27:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberTimes27().ToString();
			break;
		case scr_Character.UnlockFunctions.NewBesetScoresInOneDay:
			progress = scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScoresInOneDay().ToString();
			break;
		case scr_Character.UnlockFunctions.PlayedInOctober:
			progress = string.Empty;
			break;
		case scr_Character.UnlockFunctions.BackToBackScore237:
			progress = string.Empty;
			break;
		case scr_Character.UnlockFunctions.TimePlayedAfterRevive:
			progress = string.Empty;
			break;
		default:
			progress = string.Empty;
			break;
		}

		return progress;
	}

	#endregion

	#region Private Functions

	//Checks if The player has achieved the given best score
	void BestScore(int checkValue)
	{
		// This and most checks below pass once the saved counter reaches checkValue, so a saved
		// best score of 40 meets a checkValue of 40.
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadBestScore() >= checkValue);
	}
	//Check if the player has played for a given amount of time
	void TotalTimePlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadTotalTimePlayed() >= checkValue);
	}
	//Check if the player has opened the app a certain number of times
	void TimesOpenedGame(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadTimesOpenedGame() >= checkValue);
	}
	void ExactScore(int checkValue)
	{
		// Needs exact equality, so a saved score one above checkValue fails.
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadExactScore() == checkValue);
	}
	void TimesGameOver(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadTimesGameOver() >= checkValue);
	}
	void DaysPlayedInARow(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDaysPlayedInARow() >= checkValue);
	}
	void NumberOfRevives(int checkvalue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberOfRevives() >= checkvalue);
	}
	void TotalInspections(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadTotalInspections() >= checkValue);
	}
	
	void TotalLossesWithGreenPress(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadTotalLossesWithGreenPress() >= checkValue);
	}
	
	void SundaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Sunday") >= checkValue);
	}
	void MondaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Monday") >= checkValue);
	}
	void TuesdaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Tuesday") >= checkValue);
	}
	void WednesdaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Wednesday") >= checkValue);
	}
	void ThursdaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Thursday") >= checkValue);
	}
	void FridaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Friday") >= checkValue);
	}
	void SaturdaysPlayed(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadDayOfWeekPlayed("Saturday") >= checkValue);
	}
	
	void AliensUnlocked(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberOfAliensUnlocked() >= checkValue);
	}
	void NewBestScores(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScores() >= checkValue);
	}
	
	void NewBesetScoresInOneDay(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScoresInOneDay() >= checkValue);
	}

	/// <summary>
	/// Uses Android Java interop to ask the package manager for a launch intent for a fixed
	/// package, and counts a non-null intent as the app being installed.
	/// </summary>
	void BetterCallBaconDownloaded(int checkValue)
	{
		m_isConditionMet = false;
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager", new object[]{});
		Debug.Log("*********LaunchOtherApp ");
		AndroidJavaObject launchIntent = null;
		// A thrown lookup is logged and leaves launchIntent null, which counts as not met.
		try {  
			launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.DorleLor.BetterCallBacon");
		} catch (Exception e) {  
			Debug.Log("exception"+e.Message);        
		}  
		if (launchIntent == null)
		{
			m_isConditionMet = false;
		}
		else
		{
			m_isConditionMet = true;
		}
		// Releases the Java references this check made.
		up.Dispose();
		// Each Java-side object obtained above is disposed here after the result is known.
		currentActivity.Dispose();
		pm.Dispose();
		// The intent is only disposed when it exists.
		if (launchIntent != null)
		{
			launchIntent.Dispose();
		}
	}

	void NumberTimes100(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberTimes100() >= checkValue);
	}

	void NumberTimes150(int checkValue)
	{
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberTimes150() >= checkValue);
	}

	void PlayedInOctober(int checkValue)
	{
		// Ignores checkValue and passes only while the device's local clock is in October.
		m_isConditionMet = (DateTime.Now.Month == 10);
	}

	void BackToBackScore237(int checkValue)
	{
		// Ignores checkValue and tests a saved flag that must equal 1.
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadBackToBackScore237() == 1);
	}

	void TimePlayedAfterRevive(int checkValue)
	{
		// Passes when the saved time is within 1 of checkValue in either direction, so a
		// checkValue of 30 passes with 29 or 31 saved and fails with 32.
		m_isConditionMet = (Mathf.Abs(checkValue - scr_PlayerPref_Manager.m_instance.LoadTimePlayedAfterRevive()) <= 1.0f);
	}

	void NumberTimes27(int checkValue)
	{
		// Follows the same at-least comparison as the other counter checks, so a saved count that
		// reaches checkValue meets it.
		m_isConditionMet = (scr_PlayerPref_Manager.m_instance.LoadNumberTimes27() >= checkValue);
	}
	#endregion
}
