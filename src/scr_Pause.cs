/*
 * A pause screen instantiated by scr_GameState.TogglePauase. Its menu button resets through
 * scr_GameInstance, and its resume button toggles pause back off; both then destroy the screen.
 * Its two toggles mute effects or music on the audio manager. UpdateToggleSprites sets each icon
 * from the audio source's mute flag, both in Awake and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class scr_Pause : MonoBehaviour
{
    [Header("SFX")]
    public GameObject m_sfxToggle;
    public Sprite m_sfxOn, m_sfxOff;

    [Header("BGM")]
    public GameObject m_bgmToggle;
    public Sprite m_bgmOn, m_bgmOff;

    private void Awake()
    {
        UpdateToggleSprites();
    }

    public void MenuButton()
    {
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        scr_GameInstance.m_instance.ResetGame();
        Destroy(this.gameObject);
    }

    public void ResumeButton()
    {
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        scr_GameState.m_instance.TogglePauase();
        Destroy(this.gameObject);
    }

    public void ToggleSFXMute()
    {
        scr_AudioManager.m_instance.ToggleSFXVolume();
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        UpdateToggleSprites();
    }

    public void ToggleBGMMute()
    {
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        scr_AudioManager.m_instance.ToggleBGMVolume();
        UpdateToggleSprites();
    }

    private void UpdateToggleSprites()
    {
        // Child 0 of each toggle holds the icon, which mirrors the source's current mute flag.
        m_sfxToggle.transform.GetChild(0).GetComponent<Image>().sprite = scr_AudioManager.m_instance.m_sfxSource.mute ? m_sfxOff : m_sfxOn;
        m_bgmToggle.transform.GetChild(0).GetComponent<Image>().sprite = scr_AudioManager.m_instance.m_bgmSource.mute ? m_bgmOff : m_bgmOn;
    }
}
