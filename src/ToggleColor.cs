/*
 * Colors two labels each frame from the Toggle's state: when on, text_on gets color_on and
 * text_off gets color_off, and the colors swap when off.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleColor : MonoBehaviour
{
	public Text text_off;
	public Text text_on;
	public Color color_off = new Color(148/255f,88/255f,36/255f,1f);
	public Color color_on = new Color(18/255f,153/255f,72/255f,1f);
	
	void Update()
	{
		Toggle toggle = GetComponent<Toggle>();
		if (toggle != null)
		{
			if (text_off != null)
				text_off.color = toggle.isOn ? color_off : color_on;
			if (text_on != null)
				text_on.color = toggle.isOn ? color_on : color_off;
		}
	}
}
