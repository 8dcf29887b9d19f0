/*
 * A collectible pickup that, when hit, goes inactive, plays its hit sound, hides its model and
 * disables its collider. If resurrection is set, it comes back after 3 seconds of play-phase time,
 * and all three are restored.
 */
using UnityEngine;

/**
 * 所得できるキーアイテム
 */
public class KeyItem : ObjectBase
{
	[Space(20)]
	public GameObject objectPrefab;
	public GameObject objectInstance;

	[SerializeField]
	private bool resurrection;
	private float resurrectionWait;


	private Collider collider;
	private GameSceneController gameSceneController;

	void Awake()
	{
		type = TYPE.KEY_ITEM;
	}

	void Start()
	{
		Activate(true);

		gameSceneController = FindObjectOfType<GameSceneController>();

		// A model already placed in the scene is kept; otherwise the prefab is cloned as a child,
		// copying the prefab's own local position, scale and rotation.
		if (objectInstance == null && objectPrefab != null)
		{
			objectInstance = Instantiate(objectPrefab);
			if (objectInstance != null)
			{
				objectInstance.transform.parent = transform;
				objectInstance.transform.localPosition = objectPrefab.transform.localPosition;
				objectInstance.transform.localScale = objectPrefab.transform.localScale;
				objectInstance.transform.localRotation = objectPrefab.transform.localRotation;
				objectInstance.SetActive(true);
			}
		}

		// Search collider
		collider = GetComponent<Collider>();
		if (collider == null)
		{
			collider = GetComponentInChildren<Collider>();
		}
		if (collider != null)
		{
			collider.enabled = true;
		}
	}

	void Update()
	{
		// 復活
		if (gameSceneController != null && gameSceneController.phase == GameSceneController.PHASE.PLAY && resurrectionWait > 0f)
		{
			resurrectionWait -= Time.deltaTime;
			if (resurrectionWait <= 0f)
			{
				resurrectionWait = 0f;
				Activate(true);
				if (collider != null)
				{
					collider.enabled = true;
				}
				if (objectInstance != null)
				{
					objectInstance.SetActive(true);	
				}
			}
		}
	}

	/// <summary>
	/// Replaces ObjectBase.Hit entirely and plays soundHit itself.
	/// </summary>
	public override void Hit()
	{
		Activate(false);

		// SE
		AudioManager.Instance.PlaySE(soundHit, 0f);

		// 消去
		if (objectInstance != null)
		{
			objectInstance.SetActive(false);
		}
		if (collider != null)
		{
			collider.enabled = false;
		}

		// 復活
		if (resurrection)
		{
			resurrectionWait = 3f;
		}
	}

}
