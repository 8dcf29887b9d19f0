/*
 * Declares IJsonBasedObject, whose single ParseJSON method takes a JSONObject and returns bool.
 */
namespace zenlara
{
	public interface IJsonBasedObject
	{
		bool ParseJSON(JSONObject json);
	}
}
