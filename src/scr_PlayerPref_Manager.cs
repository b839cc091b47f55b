using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps PlayerPrefs. Each Save method writes to disk at once through PlayerPrefs.Save. Renaming a
/// key string loses the values already stored under it.
/// </summary>
public class scr_PlayerPref_Manager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so callers depend on this object having awoken first.
	/// </summary>
	public static scr_PlayerPref_Manager m_instance;	//static reference to instance

	/*PRIVATE VARIABLES NEEDED TO SAVE*/
	private List<int> m_aliensPlayedAs = new List<int>();		//stores all aliens you have played as
	
	// Use this for initialization
	void Awake () 
	{
		//initialise static reference
		m_instance = this;
	}
	
	//save the players total number of time played
	public void SaveTotalTimePlayed(float timePlayed)
	{
		// Adds to the stored total rather than replacing it. A missing key reads as 0, so the
		// first call stores timePlayed itself.
		PlayerPrefs.SetFloat("TotalTimePlayed", PlayerPrefs.GetFloat("TotalTimePlayed") + timePlayed);
	
		PlayerPrefs.Save();
	}

	//save the players times of opened game
	public void SaveTimesOpenedGame(int increaseAmount)
	{
		// Accumulates like TotalTimePlayed, e.g. a stored 4 plus increaseAmount 1 stores 5.
		PlayerPrefs.SetInt("TimesOpenedGame", PlayerPrefs.GetInt("TimesOpenedGame") + increaseAmount);
	
		PlayerPrefs.Save();
	}

	//save the new day of week played
	public void SaveDaysOfWeekPlayed()
	{
		//get the current day
		System.DateTime d = System.DateTime.Now;
	
		//check if we have played this day already, if not then we have played a new day this game session, increase days played in a row!
		if(LoadLastDayPlayed() != (d - System.DateTime.MinValue).Days)
		{
			//play a new day, reset number of new best score in one day
			SaveNumberOfNewBestScoresInOneDay(0);

			//increase the total amount of days played
			PlayerPrefs.SetInt(d.DayOfWeek.ToString(), PlayerPrefs.GetInt(d.DayOfWeek.ToString()) + 1);
	
			//save the current day
			PlayerPrefs.SetString("CurrentDay", d.DayOfWeek.ToString());
		
			//save our day info
			PlayerPrefs.Save();

			//if yesterday was the last day played, then we still have to increase days played in a row!
			if((System.DateTime.Now.AddDays(-1) - System.DateTime.MinValue).Days == LoadLastDayPlayed())
			{
				// Reached only on the first play of a date. Whole dates are compared as day
				// numbers, so only a play yesterday extends the streak.
				SaveDaysPlayedInARow(LoadDaysPlayedInARow() + 1);
			}
			//we haven't played two days in a row, save is 1
			else
			{
				// Also reached on the very first play, since a missing LastDayPlayed reads as 0
				// and never equals yesterday's day number.
				SaveDaysPlayedInARow(1);
			}

			//save the current day
			SaveLastDayPlayed();
		}		
	}

	//save the last day played just for reference
	public void SaveLastDayPlayed()
	{
		//save the last day played in a game without resetting days played in a row
		PlayerPrefs.SetInt("LastDayPlayed", (System.DateTime.Now - System.DateTime.MinValue).Days);

		//save our day info
		PlayerPrefs.Save();
	}

	//saves the players best score - used for score board and character unlocks
	public void SaveBestScore(int score)
	{
		// Overwrites without comparing, so the caller decides whether the score is a new best.
		PlayerPrefs.SetInt("BestScore", score);

		PlayerPrefs.Save();

	}

	//saves the relevant character unlocked data
	public void SaveCharacterUnlocked(int characterID, bool bIsUnlocked)
	{
		// One key per character, storing 1 or 0. LoadIsCharacterUnlocked treats a missing key as
		// locked.
		PlayerPrefs.SetInt("CharacterUnlocked_" + characterID, bIsUnlocked ? 1 : 0);
		
		PlayerPrefs.Save();
	}
	
	//saves the current exact score value
	public void SaveExactScore(int score)
	{	
		PlayerPrefs.SetInt("ExactScore", score);
		
		PlayerPrefs.Save();
	}
	
	//how many times the player has seen gameover
	public void SaveTimesGameOver(int timesGameOver)
	{
		// This and the following Save methods overwrite the stored value rather than adding to it,
		// so callers pass the new total.
		PlayerPrefs.SetInt("TimesGameOver", timesGameOver);

		PlayerPrefs.Save();
	}
	
	//days played in a row
	public void SaveDaysPlayedInARow(int daysPlayedInARow)
	{
		PlayerPrefs.SetInt("DaysPlayedInARow", daysPlayedInARow);

		PlayerPrefs.Save();
	}
	
	//saves the number of times we ressurected
	public void SaveNumberOfRevives(int numberOfRevives)
	{
		PlayerPrefs.SetInt("NumberOfRevives", numberOfRevives);

		PlayerPrefs.Save();
	}

	//save the total number of times the player has hit inspect
	public void SaveTotalInspections(int totalInspections)
	{
		PlayerPrefs.SetInt("TotalInspections", totalInspections);

		PlayerPrefs.Save();
	}
	
	//saves the number of employee casualties due to the employee pressing the incorrect button
	public void SaveTotalLossesWithGreenPress(int totalLossesWithGreenPress)
	{
		PlayerPrefs.SetInt("TotalLossesWithGreenPress", totalLossesWithGreenPress);

		PlayerPrefs.Save();
	}

	//saves the number of aliens unlocked
	public void SaveNumberOfAliensUnlocked(int numberOfAliensUnlocked)
	{
		PlayerPrefs.SetInt("NumberOfAliensUnlocked", numberOfAliensUnlocked);

		PlayerPrefs.Save();
	}

	//saves what alien we are playing as
	public void SaveAlienPlayedAs(int alienID)
	{
		// Keeps each alien ID at most once, so LoadNumberOfAliensPlayedAs counts distinct aliens.
		bool bCanAdd = true;

		//check if we are already playing as this alien so we don't duplicate values in list		
		for(int i = 0; i < m_aliensPlayedAs.Count; ++i)
		{
			if(m_aliensPlayedAs[i] == alienID)
			{
				bCanAdd = false;
				break;
			}
		}

		//if we havent played as this alien before then save
		if(bCanAdd)
		{
			m_aliensPlayedAs.Add(alienID);
		}
	}

	//saves the number of new best scores
	public void SaveNumberOfNewBestScores(int numberOfNewBestScores)
	{
		PlayerPrefs.SetInt("NumberOfNewBestScores", numberOfNewBestScores);

		PlayerPrefs.Save();
	}
	
	//saves the new character unlocked value
	public void SaveNewCharacterUnlocked(int newCharacterUnlocked)
	{
		PlayerPrefs.SetInt("NewCharacterUnlocked", newCharacterUnlocked);

		PlayerPrefs.Save();
	}

	//save the number of times we have exceeded 100
	public void SaveNumberTimes100(int numberTimesExceeded100)
	{
		PlayerPrefs.SetInt("NumberTimesExceeded100", numberTimesExceeded100);

		PlayerPrefs.Save();
	}
	
	//save the number of times we have exceeded 150
	public void SaveNumberTimes150(int numberTimesExceeded150)
	{
		PlayerPrefs.SetInt("NumberTimesExceeded150", numberTimesExceeded150);

		PlayerPrefs.Save();
	}

	//saves if we've got a score of 237 for the character unlock check in character database
	public void SaveBackToBackScore237(int isBackToBack237)
	{
		// Stored as an int so it fits PlayerPrefs; LoadBackToBackScore237 reads it back and
		// returns 0 if it was never saved.
		PlayerPrefs.SetInt("BackToBackScore237", isBackToBack237);

		PlayerPrefs.Save();
	}
	
	//save the number of times we have exceeded new best score in one day
	public void SaveNumberOfNewBestScoresInOneDay(int numberOfNewBestScoresInOneDay)
	{
		// SaveDaysOfWeekPlayed resets this to 0 on the first play of a new date.
		PlayerPrefs.SetInt("NumberOfNewBestScoresInOneDay", numberOfNewBestScoresInOneDay);

		PlayerPrefs.Save();
	}

	//saves how long we played after being revived
	public void SaveTimePlayedAfterRevive(float timePlayedAfterRevive)
	{
		PlayerPrefs.SetFloat("TimePlayedAfterRevive", timePlayedAfterRevive);

		PlayerPrefs.Save();
	}
	//save number of times we have played to the hundredths... 00.27
	public void SaveNumberTimes27(int numberTimes27)
	{
		PlayerPrefs.SetInt("NumberTimes27", numberTimes27);

		PlayerPrefs.Save();
	}
	
	
	//loads the total time played
	public float LoadTotalTimePlayed()
	{
		// Seconds. Returns 0 if nothing has been saved yet.
		return PlayerPrefs.GetFloat("TotalTimePlayed");
	}
	
	//loads the total amount of times we opened the game
	public int LoadTimesOpenedGame()
	{
		return PlayerPrefs.GetInt("TimesOpenedGame");
	}

	//load the day of the week played
	public int LoadDayOfWeekPlayed(string day)
	{
		// day is a weekday name from DayOfWeek.ToString(), e.g. "Monday"; the value counts the
		// days played on that weekday.
		return PlayerPrefs.GetInt(day);
	}

	//load the last day played
	public int LoadLastDayPlayed()
	{
		//load the last day played
		return PlayerPrefs.GetInt("LastDayPlayed");
	}

	//loads the players best score
	public int LoadBestScore()
	{
		// Returns 0 before any best score has been saved.
		return PlayerPrefs.GetInt("BestScore");
	}
	
	//loads the releveant character unlocked data - used in character database
	public bool LoadIsCharacterUnlocked(int characterID)
	{
		// Anything other than a stored 1, including a missing key, counts as locked.
		return PlayerPrefs.GetInt("CharacterUnlocked_" + characterID, 0) == 1 ? true : false;
	}

	//loads the current exact score value
	public int LoadExactScore()
	{
		return PlayerPrefs.GetInt("ExactScore");
	}

	//loads the amount of times we have seen game over
	public int LoadTimesGameOver()
	{
		return PlayerPrefs.GetInt("TimesGameOver");
	}
	
	//loads the number of days we've played the game in a row
	public int LoadDaysPlayedInARow()
	{
		return PlayerPrefs.GetInt("DaysPlayedInARow");
	}
	
	//loads the number of times the player has revived
	public int LoadNumberOfRevives()
	{
		return PlayerPrefs.GetInt("NumberOfRevives");
	}

	//loaad the total amount of inspections
	public int LoadTotalInspections()
	{
		return PlayerPrefs.GetInt("TotalInspections");
	}

	//load the number of losses we had with the wrong button pressed
	public int LoadTotalLossesWithGreenPress()
	{
		return PlayerPrefs.GetInt("TotalLossesWithGreenPress");
	}

	//load the total number of aliens unlocked
	public int LoadNumberOfAliensUnlocked()
	{
		return PlayerPrefs.GetInt("NumberOfAliensUnlocked");
	}

	//load the total number of aliens played
	public int LoadNumberOfAliensPlayedAs()
	{
		// The list is held only in memory, so this count starts at 0 every session.
		return m_aliensPlayedAs.Count;
	}

	//load the total number of new best scores
	public int LoadNumberOfNewBestScores()
	{
		return PlayerPrefs.GetInt("NumberOfNewBestScores");
	}

	//loads the new character unlocked value
	public int LoadNewCharacterUnlocked()
	{
		return PlayerPrefs.GetInt("NewCharacterUnlocked");
	}

	//laods the number of times you've exceeded 100
	public int LoadNumberTimes100()
	{
		return PlayerPrefs.GetInt("NumberTimesExceeded100");
	}
	//laods the number of times you've exceeded 150
	public int LoadNumberTimes150()
	{
		return PlayerPrefs.GetInt("NumberTimesExceeded150");
	}

	//load the number of times we have played to the hundredths... 00.27
	public int LoadNumberTimes27()
	{
		return PlayerPrefs.GetInt("NumberTimes27");
	}

	//load if we've got back to back score 0f 237, this is used to check a character unlock which relies on this data
	public int LoadBackToBackScore237()
	{
		return PlayerPrefs.GetInt("BackToBackScore237");
	}
	
	//load if we've exceeded new best score in one day more than once
	public int LoadNumberOfNewBestScoresInOneDay()
	{
		return PlayerPrefs.GetInt("NumberOfNewBestScoresInOneDay");
	}

	//load how long we played after being revived
	public float LoadTimePlayedAfterRevive()
	{
		return PlayerPrefs.GetFloat("TimePlayedAfterRevive");
	}
}
