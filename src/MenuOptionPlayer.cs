/*
 * Player account page of the options screen. Every frame it compares a cached mail address with
 * the one in GameData. Only when the address changes does it switch between the register and
 * change-password buttons and refresh the address label. The remaining handlers play a sound and
 * open account windows through MenuPopup's static helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptionPlayer : MonoBehaviour
{
    public Text textMailAddress;

    public GameObject buttonChangePlayerName;
    public GameObject buttonShowPlayerId;
    public GameObject buttonRegisterAccount;
    public GameObject buttonChangePassword;
    public GameObject buttonAccountTakeover;

    /// <summary>
    /// The initial value differs from a null address and from normal addresses, so the first
    /// UpdateContent usually sets up the buttons and label.
    /// </summary>
    private string mailAddress = "???";

    // Use this for initialization
    void Start()
    {
        UpdateContent();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateContent();
    }

    private void UpdateContent()
    {
        // The static string.Equals accepts null on either side. The button and label work runs
        // only when the address actually changes.
        if (!string.Equals(mailAddress, GameData.Instance._userData.mailAddress))
        {
            mailAddress = GameData.Instance._userData.mailAddress;

            bool isRegistered = mailAddress != null && mailAddress.Length >= 5;
            buttonRegisterAccount.SetActive(!isRegistered);
            buttonChangePassword.SetActive(isRegistered);

            // Unregistered accounts show the 未登録 label instead of an address.
            textMailAddress.text = isRegistered ? mailAddress : "未登録";
        }
    }

    public void OnChangePlayerName()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.ShowAccountChangeName();
    }

    public void OnShowPlayerId()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.ShowAccountPlayerId();
    }

    public void OnRegisterAccount()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.ShowAccountRegistration();
    }

    public void OnChangePassword()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.ShowAccountChangePassword();
    }

    public void OnAccountTakeover()
    {
        AudioManager.Instance.PlayButtonSE();
        MenuPopup.ShowAccountTakeover();
    }
}
