using UnityEngine;

/// <summary>
/// Shows the player's ID, in groups of three digits.
/// </summary>
public class AccountIDConfirm : MonoBehaviour
{
	public UserIdText textUserId;

	void Start()
	{
		textUserId.text = GameData.Instance.userId;
	}

	public void OnClose()
	{
		AudioManager.Instance.PlayCancelSE();
		MenuPopup.Instance.Close(gameObject);
	}
}
