/*
 * Drives the in-game HUD from values that other scripts push in: timer text, egg, magic and target
 * counters, per-player stamina and magic fill gauges, and a catch gauge showing how far along an
 * animal is. Setters write the backing field and the widget together, and gauge values are clamped
 * to 0..1. Update only redraws the catch gauge from the last distance given to SetDistanse.
 * FrameIn and FrameOut slide the root animator in and out and gate the button handlers, which
 * forward pause, magic and player-switch requests to the scene's GameSceneController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Security.Cryptography;

public class InGameUI : MonoBehaviour
{
	[Header("UI ROOT")]
	public Animator animatorRoot;

	[Header("TIMER")]
	public Text text_time;

	[Header("CATCH GUAGE")]
	public GameObject objGuage;
	public Animator animatorGuageAlert;
	public Image imageGuage;
	public Image iconStart;
	public Image iconGoal;
	public Image iconPlayer;
	public Image iconAnimal;
	public enum GUAGE_TYPE
	{
		CATCH_ANIMAL,
		START_TO_GOAL,
		DONT_DISP,
	}
	/// <summary>
	/// Defaults to CATCH_ANIMAL, the first enum member; any other value hides the catch gauge in
	/// UpdateCatchGuage.
	/// </summary>
	private GUAGE_TYPE guageType;

	[Header("TARGET COUNT")]
	public GameObject objTarget;
	public Text text_target;

	[Header("MAGIC COUNT")]
	public GameObject objMagic;
	public Text text_magic;

	[Header("EGG COUNT")]
	public GameObject objEgg;
	public Text text_egg;

	[Header("--------- FOOTER ---------")]
	public Animator animatorFooter;

	[Header("PLAYER GUAGE")]
	public GameObject staminaGuageP0;
	public GameObject magicGuageP0;
	public Image iconCharacrtorP0;
	public Image img_guage_stamina_0;
	public Image img_guage_magic_0;
	public Animator animatorGuageP0;
	public Animator animatorMagicP0;

	[Header("PARTNER GUAGE")]
	public GameObject firendGuageObject;
	public GameObject staminaGuageP1;
	public GameObject magicGuageP1;
	public Image iconCharacrtorP1;
	public Image img_guage_stamina_1;
	public Image img_guage_magic_1;
	public Animator animatorGuageP1;
	public Animator animatorMagicP1;

	[Header("CLEAR CONDITION")]
	public GameObject ObjClearCondition;
	public Text textClearCondition;


	private GameSceneController gameSceneController;
	/// <summary>
	/// True only between FrameIn and FrameOut, and only with a root animator present; while false,
	/// the button handlers do nothing.
	/// </summary>
	private bool interactable;

	// Param
	[System.NonSerialized]
	public bool isGuageAlert;
	/// <summary>
	/// Stamina fraction below which a player's gauge animator gets "in" set to true; with 0.3, a
	/// value of 0.25 sets it but 0.3 does not.
	/// </summary>
	public float staminaPinchThreshold = 0.3f;

	private float distance;
	private float time;
	private int egg;
	private int magic;

	private float guage_stamina_0;
	private float guage_stamina_1;
	private float guage_magic_0;
	private float guage_magic_1;

	private void Awake()
	{
		gameSceneController = FindObjectOfType<GameSceneController>();
	}

	void Start()
	{
		// Going through the setters writes the starting texts and fill amounts as well as the
		// fields, so both stamina gauges start full and both magic gauges start empty.
		Time = 0;
		Egg = 0;
		Magic = 0;

		GuageStaminaP0 = 1f;
		GuageStaminaP1 = 1f;
		GuageMagicP0 = 0f;
		GuageMagicP1 = 0f;

		// Start resets this flag, so a FrameIn made before Start runs would be undone.
		interactable = false;
	}

	void Update()
	{
		UpdateCatchGuage();
	}

	/// <summary>
	/// Only stores the catch fraction; UpdateCatchGuage clamps it to 0..1 and draws it on the next
	/// frame.
	/// </summary>
	public void SetDistanse(float distance)
	{
		this.distance = distance;
	}

	void UpdateCatchGuage()
	{
		Vector3 start = iconStart.transform.localPosition;
		Vector3 goal = iconGoal.transform.localPosition;
		Vector3 center = imageGuage.transform.localPosition;
		float guageWidth = imageGuage.rectTransform.sizeDelta.x;

		// Example: a distance of 0.4 puts the animal icon 40% of the way from the start icon to
		// the goal icon and fills the bar to 0.4; a value of 1.5 is held at the goal.
		distance = Mathf.Clamp(distance, 0, 1f);

		switch (guageType)
		{
			case GUAGE_TYPE.CATCH_ANIMAL:
				{
					objGuage.SetActive(true);
					Vector3 pos = new Vector3();

					// position calc
					pos.x = center.x - guageWidth / 2;
					pos.y = center.y;
					pos.z = center.z;

					// player
					iconPlayer.transform.localPosition = start;

					// animal
					pos.x = center.x - guageWidth / 2 + guageWidth * distance;
					iconAnimal.transform.localPosition = Vector3.Lerp(start, goal, distance);

					imageGuage.fillAmount = distance;
				}
				break;
			default:
				{
					objGuage.SetActive(false);
				}
				break;
		}

		// Both alert parameters follow the same flag every frame, whatever the gauge type.
		animatorGuageAlert.SetBool("in", isGuageAlert);
		animatorGuageAlert.SetBool("pinch", isGuageAlert);
	}

	public void FrameIn()
	{
		// Without a root animator, the HUD never becomes interactable.
		if (animatorRoot != null)
		{
			animatorRoot.SetBool("in", true);
			interactable = true;
		}
	}
	public void FrameOut()
	{
		if (animatorRoot != null)
		{
			animatorRoot.SetBool("in", false);
			interactable = false;
		}
	}

	public void OnPause()
	{
		if (interactable && gameSceneController)
		{
			gameSceneController.OnPause();
		}
	}

	public void OnMagic()
	{
		if (interactable && gameSceneController)
		{
			gameSceneController.OnUIUseMagic();
		}
	}

	public void OnSwitchPlayer()
	{
		if (interactable && gameSceneController)
		{
			gameSceneController.OnUISwicthPlayer();
		}
	}

	public void ShowFriendGuage(bool b)
	{
		firendGuageObject.gameObject.SetActive(b);
	}

	/**
	 * Clear condition widget
	 */
	public string clearCondition
	{
		get { return textClearCondition.text; }
		set { textClearCondition.text = value; }
	}
	public void ShowClearCondition(bool b)
	{
		ObjClearCondition.SetActive(b);		
	}

	/// <summary>
	/// Write-only; shows minutes, seconds and milliseconds. Example: 75.5 gives 1 minute, 75 % 60 =
	/// 15 seconds and 75500 % 1000 = 500 ms, shown as "01:15.500".
	/// </summary>
	public float Time
	{
		set
		{
			time = value;
			if (text_time != null)
			{
				int time_h = (int)(time / 60 / 60);
				int time_m = (int)(time / 60) % 60;
				int time_s = (int)time % 60;
				int time_ms = (int)(time * 1000) % 1000;
				text_time.text = string.Format("{0:D2}:{1:D2}.{2:D3}", time_m, time_s, time_ms);
			}
		}
	}

	public int Egg
	{
		set
		{
			egg = value;
			text_egg.text = "" + egg;
		}
	}

	public int Magic
	{
		set
		{
			magic = value;
			text_magic.text = "" + magic;
		}
	}

	/// <summary>
	/// For current 3 and target 10, shows "3 / 10".
	/// </summary>
	public void SetTarget(int current, int traget)
	{
		text_target.text = "" + current + " / " + traget;
	}

	public void ShowStaminaGuage(bool b)
	{
		staminaGuageP0.SetActive(b);
		staminaGuageP1.SetActive(b);
	}

	public void SwitchPlayerGuage(bool isPlayer)
	{
		// Passes which side is active to the footer animator as its "player" parameter.
		animatorFooter.SetBool("player", isPlayer);
	}
	
	public float GuageStaminaP0
	{
		set
		{
			guage_stamina_0 = Mathf.Clamp(value, 0, 1f);
			img_guage_stamina_0.fillAmount = guage_stamina_0;
			// The fill is always applied; the pinch animation is only driven once the animator is
			// initialized.
			if (animatorGuageP0.isInitialized)
			{
				animatorGuageP0.SetBool("in", guage_stamina_0 < staminaPinchThreshold);
			}
		}
	}
	public float GuageStaminaP1
	{
		set
		{
			guage_stamina_1 = Mathf.Clamp(value, 0, 1f);
			img_guage_stamina_1.fillAmount = guage_stamina_1;
			if (animatorGuageP1.isInitialized)
			{
				animatorGuageP1.SetBool("in", guage_stamina_1 < staminaPinchThreshold);
			}
		}
	}

	public void ShowMagicGuage(bool b)
	{
		magicGuageP0.SetActive(b);
		magicGuageP1.SetActive(b);
	}

	public float GuageMagicP0
	{
		set
		{
			guage_magic_0 = Mathf.Clamp(value, 0, 1f);
			img_guage_magic_0.fillAmount = guage_magic_0;
			if (animatorMagicP0.isInitialized)
			{
				// True only when the clamped value is exactly 1, so any input at or above 1 (for
				// example 1.2) lights it and 0.99 does not.
				animatorMagicP0.SetBool("in", guage_magic_0 == 1f);
			}
		}
	}
	public float GuageMagicP1
	{
		set
		{
			guage_magic_1 = Mathf.Clamp(value, 0, 1f);
			img_guage_magic_1.fillAmount = guage_magic_1;
			if (animatorMagicP1.isInitialized)
			{
				animatorMagicP1.SetBool("in", guage_magic_1 == 1f);
			}
		}
	}

	/// <summary>
	/// isPlayer picks the P0 icon, otherwise the partner's P1 icon; nothing happens without an
	/// AssetDataBank instance.
	/// </summary>
	public void SetCharactorId(bool isPlayer,int charactorId)
	{
		if (AssetDataBank.Instance != null)
		{
			AssetDataBank.Instance.GetIcon(AssetDataBank.ICON_TYPE.GAME_MAGIC_GAUGE, charactorId, isPlayer ? iconCharacrtorP0 : iconCharacrtorP1);
		}
	}
}
