using UnityEngine;

/// <summary>
/// Cycles through a fixed set of news lines, one line each time NextTicker is called.
/// </summary>
public class scr_Ticker : MonoBehaviour 
{
	/// <summary>
	/// Only the array length is read: it sets how many lines are cycled. The text always comes from
	/// GetTickerText, and indices above 5 show an empty line.
	/// </summary>
	public string[] m_tickerInfo;		//stores all ticker info
	private int m_tickerIndex;			//index to loop through ticker information

	public UnityEngine.UI.Text m_tickerText;	//UI element to display ticker information

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	//quickly updates the ticker data once per rotation
	public void NextTicker()
	{
		//set the text with the new ticker info
		m_tickerText.text = GetTickerText();

		//increase index for new int
		++m_tickerIndex;

		//reset index if this goes out of bounds
		if(m_tickerIndex == m_tickerInfo.Length)
		{
			// Wraps to 0 so the ticker loops.
			m_tickerIndex = 0;
		}
	}

	//get the ticker news and return it as a string
	string GetTickerText()
	{
		switch(m_tickerIndex)
		{
		case 0:
			return "BEST SCORE: " + scr_PlayerPref_Manager.m_instance.LoadBestScore();
		case 1:
			return "FOLLOW US @ MIRONO";
		case 2:
			return "TOTAL NUMBER OF INSPECTIONS: " + scr_PlayerPref_Manager.m_instance.LoadTotalInspections();
		case 3: 
			// Converts stored seconds to minutes with two decimals, e.g. 150 seconds shows "2.50".
			return "TOTAL TIME PLAYED: " + (scr_PlayerPref_Manager.m_instance.LoadTotalTimePlayed() / 60f).ToString("F2");
		case 4:
			return "DAYS PLAYED IN A ROW: " + scr_PlayerPref_Manager.m_instance.LoadDaysPlayedInARow();
		case 5:
			return "MORE EMPLOYEES COMING SOON!";
		default:
			return string.Empty;
		}
	}
}
