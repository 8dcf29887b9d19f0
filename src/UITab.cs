/*
 * A Button that, when clicked, reports its index to the nearest UITabGroup among its parents; the
 * group assigns that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITab : Button 
{
	public int index;

	private UITabGroup tabGroup;
	protected override void Start()
	{
		base.Start();

		tabGroup=GetComponentInParent<UITabGroup>();

		onClick.AddListener(()=>
			{
				if(tabGroup!=null)tabGroup.OnSelect(index);
			});
	}
}
