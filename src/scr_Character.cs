using UnityEngine;

/// <summary>
/// One playable alien: its prefab, where it stands, and the conditions that unlock it.
/// </summary>
[CreateAssetMenu(menuName = "Character")]
public class scr_Character : ScriptableObject
{
	//names of the unlock conditions, each the name of a condition method in CharacterDatabase
	public enum UnlockFunctions
	{
		BestScore,
		TotalTimePlayed,
		TimesOpenedGame,
		ExactScore,
		TimesGameOver,
		DaysPlayedInARow,
		NumberOfRevives,
		TotalInspections,
		TotalLossesWithGreenPress,
		SundaysPlayed,
		MondaysPlayed,
		TuesdaysPlayed,
		WednesdaysPlayed,
		ThursdaysPlayed,
		FridaysPlayed,
		SaturdaysPlayed,
		AliensUnlocked,
		NewBestScores,
		NewBesetScoresInOneDay,
		BetterCallBaconDownloaded,
		NumberTimes100,
		NumberTimes150,
		PlayedInOctober,
		BackToBackScore237,
		TimePlayedAfterRevive,
		NumberTimes27,
		JsonFile
	}

	//one unlock requirement
	[System.Serializable]public struct UnlockCheck
	{
		public UnlockFunctions unlockFunction;		//the condition to check
		public int checkValue;						//the value the condition is checked against
		public string unlockDescription;			//what the shop tells the player to do
	}

	public int characterID;					//saved unlock key of this character
	public string characterName;			//name shown in the shop
	public GameObject character;			//prefab shown in the game
	public Vector2 characterPosition;		//where the character stands in the game
	public UnlockCheck[] unlockCheck;		//all of these must be met to unlock the character
}
