using UnityEngine;

/// <summary>
/// Holds the music and sound-effect sources.
/// </summary>
public class scr_AudioManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake. Other scripts that use it from their own Awake depend on script execution
	/// order.
	/// </summary>
	public static scr_AudioManager m_instance;		//singleton instance

	public AudioSource m_bgmSource;		//background music source
	public AudioSource m_sfxSource;		//sound effects source

	[Header("BGMs")]
	public AudioClip m_mainMenuBGM;		//the bgm that plays at the main menu
	public AudioClip m_gameplayBGM;		//the bgm that plays in the actual gameplay
	[Header("SFX")]
	public AudioClip m_uiCancel;		//the sound effect that plays when certain buttons are pressed
	public AudioClip m_uiSelect;		//the sound effect that plays when certain buttons are pressed
	public AudioClip m_checkLuggage;	//the sound effect that plays when checking which button to press
	public AudioClip m_deathZap;		//the sound effect that plays when colliding with a bad bag	

	// Use this for initialization
	void Awake () 
	{
		//initialise singleton instance
		m_instance = this;

		//make sure no source is muted
		m_bgmSource.mute = false;
		// Mute state is never saved, so both sources start unmuted every time this object loads.
		m_sfxSource.mute = false;
	}

	//plays a sfx from the sfx source
	public void PlaySFX(AudioClip clip)
	{
		//play sound in oneshot format
		m_sfxSource.PlayOneShot(clip);
	}
	
	//plays a bgm from the bgm source
	public void PlayBGM(AudioClip clip)
	{
		//check that we aren't already playing this song
		if(m_bgmSource.clip != clip)
		{
			//set the clip = clip
			m_bgmSource.clip = clip;

			//is this main menu song
			if(clip == m_mainMenuBGM)
			{
			//set the bgm volume to 20% if this is main menu song
			m_bgmSource.volume = .2f;
			}
			//is this the gameplay bgm
			else
			{
			//set the bgm volume to 7% since gameplay music is louder
			m_bgmSource.volume = .07f;
			}

			//play the bgm
			m_bgmSource.Play();
		}		
	}

	//toggle sfx mute
	public void ToggleSFXVolume()
	{
		// A muted source also silences PlayOneShot, so no UI sounds play while this is on.
		m_sfxSource.mute = !m_sfxSource.mute;
	}

	public void ToggleBGMVolume()
	{
		m_bgmSource.mute = !m_bgmSource.mute;
	}
}
