/*
 * Keeps a reference to an ObjectActiveController; its lifecycle methods do nothing.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Schema;

[ExecuteInEditMode]
public class ObjectActiveRemoteController : MonoBehaviour
{
	public ObjectActiveController target;

	private void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	private void OnValidate()
	{
	}
}
