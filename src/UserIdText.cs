/*
 * Text component that shows an ID in space-separated groups and returns it with whitespace
 * removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserIdText : Text
{
	public override string text
	{
		get {
			string str = base.text;
			str = str.Replace ("\t", string.Empty);
			str = str.Replace (" ", string.Empty);
			// This literal is the full-width space; it is removed along with tabs and ordinary
			// spaces.
			str = str.Replace ("　", string.Empty);
			return str;
		}
		set {
			string str = value;
			if (str.Length > 9) {
				str = str.Substring (0, 9);
			}
			// Inserts a space after every three characters. Example: "123456789" becomes "123
			// 456789", then "123 456 789".
			for ( int i = 3 ; i < str.Length ; str = str.Substring (0, i) + " " + str.Substring (i), i += 4 ) { /* do nothing */ }
			base.text = str;
		}
	}
}
