/*
 * Spawns one copy of prefabItem at each active PositioningOnSpline marker under this object. Awake
 * records each marker's world position and rotation and then destroys the marker. Start clones the
 * prefab at those spots under itemCloningNode, and RemoveAll empties that node again.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyItemGenerator : MonoBehaviour
{
	protected class PositionInfo
	{
		public Vector3 position;
		public Quaternion rotation;
	}
	private List<PositionInfo> positionList;

	[SerializeField]
	protected GameObject prefabItem;
	[SerializeField]
	protected Vector3 offset;

	public GameObject itemCloningNode;				// 生成されたアイテムのフォルダ


	void Awake()
	{
		positionList = new List<PositionInfo>();
		// Passing false leaves out inactive children, so disabled markers get no item.
		PositioningOnSpline[] p = GetComponentsInChildren<PositioningOnSpline>(false);
		if (p != null)
		{
			foreach (PositioningOnSpline i in p)
			{
				PositionInfo pInfo = new PositionInfo();
				pInfo.position = i.gameObject.transform.position;
				pInfo.rotation = i.gameObject.transform.rotation;
				positionList.Add(pInfo);

				Destroy(i.gameObject);
			}
		}
	}
	
	void Start()
	{
		if (itemCloningNode == null)
		{
			// Created when none is assigned, and named after this object.
			itemCloningNode = new GameObject(gameObject.name + "(Generated)");
		}

		// アイテム生成
		if (prefabItem != null && positionList != null)
		{
			foreach (PositionInfo p in positionList)
			{
				GameObject o = Instantiate(prefabItem);
				if (o != null)
				{
					o.transform.parent = itemCloningNode.transform;
					// The offset is rotated by the marker's rotation, so the same offset follows
					// each marker's orientation.
					o.transform.position = p.position + p.rotation * offset;
					o.transform.localScale = Vector3.one;
					o.transform.rotation = p.rotation;
					o.SetActive(true);
				}
			}
		}
	}

	public void RemoveAll()
	{
		if (itemCloningNode != null)
		{
			int num = itemCloningNode.transform.childCount;
			for (int i = num - 1; i >= 0; i--)
			{
				Destroy(itemCloningNode.transform.GetChild(i).gameObject);
			}
		}
	}
}
