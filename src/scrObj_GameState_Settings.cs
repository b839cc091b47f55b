using UnityEngine;


/// <summary>
/// Creates a "Level Settings" entry in the asset Create menu.
/// </summary>
[CreateAssetMenu(menuName = "Level Settings")]
public class scrObj_GameState_Settings : ScriptableObject 
{
	//creates new struct to complete this array
	[System.Serializable]public struct LevelSettings
	{
		public float badBagSpawnProbablity;			//chance that bad bag will spawn
		public float progressSliderDecreaseTime;	//time it takes for progress slider to deplete
	}

	/// <summary>
	/// One entry per difficulty level, each with its own spawn chance and slider drain time.
	/// </summary>
	[SerializeField]public LevelSettings[] levelSettings;
	public int maxBadBagsInRow;										//maximum number of bad bags in a row before a good bag spawns
	public int maxGoodBagsInRow;									//maximum number of good bags in a row before a bad bag spawns
	public float sliderIncreaseAmount;								//score should the progress slider increase by
	[Tooltip("After this amount of score, increase the level")]	
	public int levelIncreaseModifier;								//higher score increases the dificulty	
}
