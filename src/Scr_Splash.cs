using UnityEngine;
using System.Collections;

using Application = UnityEngine.Application;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class scr_Splash : MonoBehaviour 
{
	private AsyncOperation m_async;

	// Use this for initialization
	IEnumerator Start () 
	{
		//start loading the Main scene
		StartCoroutine("Load");

		// Reset to 0 on every launch that passes through the splash.
		PlayerPrefs.SetInt("FirstLoad", 0);

		// Keeps the splash on screen for 5 seconds while the main scene loads.
		yield return new WaitForSeconds(5.0f);

		FadeOut();
	}
	
	//start loading the main scene async - a scene that will be activated once loaded
	IEnumerator Load()
	{
		//next scene/scene to load
		m_async = SceneManager.LoadSceneAsync("Scene_Main", UnityEngine.SceneManagement.LoadSceneMode.Single);

		// The scene loads in the background but does not switch in until ActivateScene sets this
		// flag, so the yield below stays pending until then.
		m_async.allowSceneActivation = false;

		yield return m_async;
	}

	//activate the scene
	public void ActivateScene()
	{		
		//set the activate scene bool true as the fade out animation has now been triggered
		m_async.allowSceneActivation = true;
	}

	IEnumerator End()
	{
		// A zero wait defers activation to a later frame rather than activating during FadeOut's
		// call.
		yield return new WaitForSeconds(0.0f);
		ActivateScene();
	}
	
	//called at the end of the splash to activate the loaded scene
	public void FadeOut()
	{
		StartCoroutine(End());
	}
}
