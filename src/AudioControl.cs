using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's audio: one music track at a time and the sounds started since the last Reset, with
/// volumes taken from GameOptions.
/// </summary>
public class AudioControl : MonoBehaviour {
	public enum eMusicTracks { None, Screen_TitleMenu, Screen_Graveyard, Screen_Progress, Screen_Victory, Dungeon }
	public enum eSoundsMenu { Click, SwitchToggle }

	public eMusicTracks Track;
	public float MusicVolume = 1f;
	public readonly List<string> Sounds = new List<string>();

	/// <summary>Switches to the track; one already playing goes on without a restart.</summary>
	public void PlayMusic(eMusicTracks t) {
		Track = t;
		UpdateVolumes();
	}

	/// <summary>The music of the place the party is in.</summary>
	public void PlayMusic() {
		PlayMusic(eMusicTracks.Dungeon);
	}

	public void PlayMenuSound(eSoundsMenu s) {
		PlaySound(s.ToString());
	}

	public void Play(EffectCatalog.eEffectSounds s, bool flag) {
		if (s != EffectCatalog.eEffectSounds.None)
			PlaySound(s.ToString());
	}

	public void UpdateVolumes() {
		MusicVolume = GameOptions.MusicEnabled ? 1f : 0f;
		if (!GameOptions.SfxEnabled)
			Sounds.Clear();
	}

	/// <summary>Stops the running sounds.</summary>
	public void Reset() {
		Sounds.Clear();
	}

	private void PlaySound(string s) {
		if (GameOptions.SfxEnabled)
			Sounds.Add(s);
	}
}
