// Stand-in for the Unity engine, written from the game's calls.
namespace UnityEngine {
	/// <summary>A scripted component: the frame loop sends it Awake, Start and Update.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}
}
