using UnityEngine;

namespace EvreBex.API
{
	/// <summary>
	/// The native library is there in a player build, not in the editor.
	/// </summary>
	public static class Native
	{
		public static bool Available()
		{
			return !Application.isEditor;
		}
	}
}
