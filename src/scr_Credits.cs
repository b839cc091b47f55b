using UnityEngine;

public class scr_Credits : MonoBehaviour 
{
	public UnityEngine.Video.VideoPlayer m_creditsVideo;
	public GameObject m_credits;	//stores the credits UI elements recursively within this main object

	void Awake(){
		// Camera.main is looked up once here, so a main camera must exist when this object awakes.
		m_creditsVideo.targetCamera = Camera.main;
	}

	public void HideCredits()
	{
		scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
		scr_GameInstance.m_instance.ShowHideCredits(false);
	}
	
	//play the credits scroll animation
	void OnEnable(){
		// Restarts the scroll each time the credits are enabled. m_credits needs an Animator with
		// a "SCROLL" state.
		m_credits.GetComponent<Animator>().Play("SCROLL");
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
