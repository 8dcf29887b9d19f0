using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account registration: mail, password, a secret question of the master list and its answer; OK
/// opens the confirmation, which sends them.
/// </summary>
public class AccountRegistration : MonoBehaviour
{
	public InputField inputMailAddress;
	public InputField inputPassword;
	public Dropdown dropdownQuestion;
	public InputField inputAnswer;

	void Start()
	{
		dropdownQuestion.options = MasterData.Instance.mstUserSecretQuestionList.ConvertAll(q => new Dropdown.OptionData(q.description));
	}

	public void OnOK()
	{
		AudioManager.Instance.PlayButtonSE();
		int questionId = MasterData.Instance.mstUserSecretQuestionList[dropdownQuestion.value].questionId;
		MenuPopup.ShowAccountRegistrationConfirm(inputMailAddress.text, inputPassword.text, questionId, inputAnswer.text);
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}
