// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>The frame clock; Engine.Frame advances it.</summary>
	public static class Time {
		public static float time, deltaTime, smoothDeltaTime;
	}
}
