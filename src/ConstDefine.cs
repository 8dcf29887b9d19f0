/*
 * Holds a support mail address as one shared static string.
 */
using UnityEngine;

internal class ConstDefine
{
	public static string SUPPORT_MAILADDRESS = "support@mail.example";
}
