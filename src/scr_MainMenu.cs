/*
 * Drives the home screen. Start shows the version and plays the panel, settings button and ticker
 * entry animations. The play, shop and settings buttons play exit animations and a select sound
 * before opening their screen. The shop and settings screens are instantiated from prefabs after a
 * yield and given a reference to this menu. Play hands over to the game's StartGame. Update shows
 * the new-character alert every frame from a saved flag, which opening the shop clears.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class scr_MainMenu : MonoBehaviour
{
    public static scr_MainMenu m_instance;
    public GameObject ShopCanvas;
    public GameObject SettingsCanvas;

    public Animator m_settingsBtnAnim;
    public Animator m_tickerAnim;
    public Animator m_mainPanelAnim;
    public Text m_versionNumber;

    public GameObject m_newCharacterAlert;

    private void Awake()
    {
        m_instance = this;
    }

    void Start()
    {
        m_versionNumber.text = " " + Application.version;
        ShowMenu();
    }

    private void Update()
    {
        // Polled every frame, so a character unlocked elsewhere shows the alert without a call
        // into the menu.
        m_newCharacterAlert.SetActive(scr_PlayerPref_Manager.m_instance.LoadNewCharacterUnlocked() == 1 ? true : false);
    }

    public void MoveHomePanel(string animation)
    {
        m_mainPanelAnim.Play(animation);
    }

    public void ShowMenu()
    {
        MoveHomePanel("MainPanel_Enter");
        m_settingsBtnAnim.Play("MoveIn");
        m_tickerAnim.Play("TickerEnter");
    }

    public void SettingsButton()
    {
        MoveHomePanel("MovePanel_Exit");
        m_settingsBtnAnim.Play("MoveOut");
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        StartCoroutine(ShowSettingsPanel());
    }

    public void CreditsButton()
    {
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        scr_GameInstance.m_instance.ShowHideCredits(true);
    }

    public void PlayGame()
    {
        MoveHomePanel("MovePanel_Exit");
        m_settingsBtnAnim.Play("MoveOut");
        m_tickerAnim.Play("TickerLeave");
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        FindObjectOfType<scr_GameState>().StartGame();
    }

    public void ShopButton()
    {
        MoveHomePanel("MovePanel_Exit");
        m_settingsBtnAnim.Play("MoveOut");
        m_tickerAnim.Play("TickerLeave");
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        // Opening the shop counts as seeing any new character, so the alert hides.
        scr_PlayerPref_Manager.m_instance.SaveNewCharacterUnlocked(0);
        StartCoroutine(ShowShopPanel());
    }

    IEnumerator ShowShopPanel()
    {
        // Yielding a zero wait puts the instantiation after this frame.
        yield return new WaitForSeconds(0);
        var Shop = Instantiate(ShopCanvas, this.transform.position, this.transform.rotation);
        Shop.GetComponent<scr_Shop>().SetMainMenuRef(this);
    }

    IEnumerator ShowSettingsPanel()
    {
        yield return new WaitForSeconds(0);
        var Settings = Instantiate(SettingsCanvas, this.transform.position, this.transform.rotation);
        Settings.GetComponent<scr_Settings>().SetMainMenuRef(this);
    }

    public void DestroyButton()
    {
    }


    /// <summary>
    /// Gives other screens the home panel animator.
    /// </summary>
    public Animator GetAnimator()
    {
        return m_mainPanelAnim;
    }
}
