/*
 * Shows one master data table as text: Start lists every table in MasterData.mstList by Name() in
 * the dropdown, and UpdateContent takes the selected option's text and prints what MasterData.Get
 * returns for that name, or nothing when it returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugMaster : MonoBehaviour {
	public Dropdown	select;
	public Text		output;
	private int		current;

	private string tablename = string.Empty;

	// Use this for initialization
	void Start () {
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		foreach( zenlara.IJsonBasedObjectList list in MasterData.Instance.mstList ){
			options.Add( new Dropdown.OptionData( list.Name() ) );
		}
		select.options = options;
		current = 0;
		UpdateContent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnUpdate()
	{
		UpdateContent();
	}

	public void OnSelect( int idx )
	{
		current = idx;
		UpdateContent();
	}

	public void UpdateContent()
	{
		// At least one option must exist, since Start draws index 0 straight away.
		tablename = select.options[current].text;
		output.text = string.Empty;
		zenlara.IJsonBasedObjectList list = MasterData.Instance.Get(tablename);
		if ( list != null ){
			output.text = list.ToString();
		}
	}
	
}
