/*
 * Holds a list of GameObjects with their wanted active flags and applies them at the time chosen
 * by updateMode; it also runs in the editor. Entries with no target are resolved by name in Awake.
 * SetActive changes one entry's flag by name and applies it at once.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Schema;

[ExecuteInEditMode]
public class ObjectActiveController : MonoBehaviour
{
	public enum UPDATEMODE
	{
		DontUpdate,
		OnAwake,
		OnStart,
		EveryFrame,
	}

	[System.Serializable]
	public class ObjectInfo
	{
		public GameObject target;
		public string targetName;
		public bool active;
	}

	public UPDATEMODE updateMode;

	public List<ObjectInfo> objectList;

	public void SetActive( string name, bool b)
	{
		if (objectList != null)
		{
			// Only the first entry with a matching name is changed.
			ObjectInfo o = objectList.Find(i => i.targetName.Equals(name));
			if (o != null)
			{
				o.active = b;
				if (o.target != null)
				{
					o.target.SetActive(b);
				}
			}
		}
	}


	private void Awake()
	{
		if (objectList != null)
		{
			foreach (ObjectInfo i in objectList)
			{
				// GameObject.Find only returns active objects, so an inactive target is not found
				// by name.
				if (i.target == null && i.targetName != null)
				{
					i.target = GameObject.Find(i.targetName);
				}
			}
		}

		if (updateMode == UPDATEMODE.OnAwake)
		{
			UpdateObjects();
		}
	}

	void Start()
	{
		if (updateMode == UPDATEMODE.OnStart)
		{
			UpdateObjects();
		}
	}

	void Update()
	{
		if (updateMode == UPDATEMODE.EveryFrame)
		{
			UpdateObjects();
		}
	}

	void SaveProperty()
	{
	}

	void UpdateObjects()
	{
		if (objectList != null)
		{
			foreach (ObjectInfo i in objectList)
			{
				if (i != null && i.target != null)
				{
					i.target.SetActive(i.active);
				}
			}
		}
	}
}
