using UnityEngine;

/// <summary>
/// The run's audio: music tracks and sounds, with volumes taken from GameOptions. There is no sound
/// output here, so only the music volume is kept.
/// </summary>
public class AudioControl : MonoBehaviour {
	public enum eMusicTracks { None, Screen_TitleMenu, Screen_Graveyard, Screen_Progress, Screen_Victory, Dungeon }
	public enum eSoundsMenu { Click, SwitchToggle }

	public float MusicVolume = 1f;

	public void PlayMusic(eMusicTracks t) {
		UpdateVolumes();
	}

	/// <summary>The music of the place the party is in.</summary>
	public void PlayMusic() {
		PlayMusic(eMusicTracks.Dungeon);
	}

	public void PlayMenuSound(eSoundsMenu s) {
	}

	public void Play(EffectCatalog.eEffectSounds s, bool flag) {
	}

	public void UpdateVolumes() {
		MusicVolume = GameOptions.MusicEnabled ? 1f : 0f;
	}

	/// <summary>Stops the running sounds.</summary>
	public void Reset() {
	}
}
