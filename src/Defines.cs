using UnityEngine;
using System;
using System.Collections;
using System.IO;

namespace Macros {

	/// <summary>
	/// Small helpers shared by the game's scripts.
	/// </summary>
	public static class Defines {

		/// <summary>
		/// Width of the sprite's bounds.
		/// </summary>
		public static float NodeWidth (tk2dSprite node) {
			return node.GetBounds().size.x;
		}

		public static float NodeHeight (tk2dSprite node) {
			return node.GetBounds().size.y;
		}

		/// <summary>
		/// Path of a save file under the app's persistent data folder.
		/// </summary>
		public static string GetFilePathWithName (string name) {
			return Path.Combine(Application.persistentDataPath, name);
		}

		/// <summary>
		/// Coroutine that runs action after seconds of game time.
		/// </summary>
		public static IEnumerator Delay (float seconds, Action action) {
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
