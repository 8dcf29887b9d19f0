// Stand-in for the Unity engine's script attributes (plain: markers; SerializeField and
// RequireComponent are honoured by the stand-in's serialization and AddComponent).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Attribute markers that keep their arguments; unlike Unity, RequireComponent here takes only
	/// one type, so m_Type1 and m_Type2 stay null, and SpaceAttribute has no parameterless form.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		internal readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		internal readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		internal readonly float min;
		internal readonly float max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		internal Type m_Type1;
		internal Type m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		readonly string m_AddComponentMenu;
		public AddComponentMenu(string menuName) { m_AddComponentMenu = menuName; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		internal readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		readonly string m_oldName;
		public FormerlySerializedAsAttribute(string oldName) { m_oldName = oldName; }
	}
}

namespace UnityEngine.SceneManagement
{
	// Only imported by the game; scene loading goes through Application.LoadLevel / Host.LoadScene.
	static class SceneManagementNamespace { }
}
