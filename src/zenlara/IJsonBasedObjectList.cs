/*
 * Declares a list contract with a Name, JSON parsing, and Load and Save.
 */
namespace zenlara
{
	public interface IJsonBasedObjectList
	{
        string Name();
		bool ParseJSON(JSONObject json);
		void Load();
		void Save();
	}
}
