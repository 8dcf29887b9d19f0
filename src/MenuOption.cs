/*
 * Options screen with three tabbed pages and three volume sliders. Start copies the stored volumes
 * from zenlara.Configuration into the sliders. Each slider handler writes the new value both to
 * the configuration and to AudioManager, so the sound changes at once. OnClose saves the
 * configuration and removes this window through MenuPopup. Which page is visible is recomputed
 * every frame from the selected tab index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOption : MonoBehaviour
{
    public UITabGroup tabGroup;
    public GameObject pageGame;
    public GameObject pageNtice;
    public GameObject pagePlayer;

    // VALUME
    [SerializeField]
    private Slider bgmVolumeSlider;
    [SerializeField]
	private Slider seVolumeSlider;
	[SerializeField]
	private Slider voiceVolumeSlider;

	/// <summary>
	/// Tab index: 0 is the player page, 1 the game page and 2 the notice page. Any other value
	/// hides all three pages.
	/// </summary>
	private int page = 0;

	void Start()
	{
		zenlara.Configuration config = zenlara.Configuration.Instance;
		// When no configuration instance exists, the sliders keep the values set in the editor.
		if (config != null)
		{
			bgmVolumeSlider.value = config.bgm_volume;
			seVolumeSlider.value = config.se_volume;
			voiceVolumeSlider.value = config.voice_volume;
		}
	}

    void Update()
    {
        pagePlayer.SetActive(page == 0);
        pageGame.SetActive(page == 1);
        pageNtice.SetActive(page == 2);
    }

    public void OnTab(int idx)
    {
        // Choosing the tab that is already open changes nothing and plays no sound.
        if (page != idx)
        {
            page = idx;
            AudioManager.Instance.PlayButtonSE();
        }
    }

    public void OnClose()
    {
        AudioManager.Instance.PlayCancelSE();

        // セーブする
        zenlara.Configuration.Instance.Save();

        // The popup is found by scene search rather than through MenuPopup.Instance.
        MenuPopup popup = FindObjectOfType<MenuPopup>();
        popup.Close(transform.gameObject);
    }

    public void OnBGMVolumeChanged()
	{
		float volume = bgmVolumeSlider.value;
		zenlara.Configuration.Instance.bgm_volume = volume;
		AudioManager.Instance.SetBGMVolume(volume);
	}

	public void OnSEVolumeChanged()
	{
		float volume = seVolumeSlider.value;
		zenlara.Configuration.Instance.se_volume = volume;
		AudioManager.Instance.SetSEVolume(volume);
	}

	public void OnVoiceVolumeChanged()
	{
		float volume = voiceVolumeSlider.value;
		zenlara.Configuration.Instance.voice_volume = volume;
		AudioManager.Instance.SetVoiceVolume(volume);
	}
}
