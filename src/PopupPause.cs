/*
 * Pause popup with two tabs: tab 0 is the pause menu, tab 1 the options. Refresh opens on tab 0,
 * while OpenOptions opens straight on tab 1 and sets optionsOnly, so Back closes the popup instead
 * of returning to tab 0. Each option handler changes a GameOptions value or the fullscreen mode,
 * redraws every checkbox from the current settings and plays a toggle sound. Language checkboxes
 * work only in the title menu scene, and choosing a new language saves settings and closes the
 * popup.
 */
using Extensions;
using UnityEngine;
public class PopupPause : Popup
{
	public GameObject[] v_Tabs;
	public tk2dSprite v_CheckboxMusic;
	public tk2dSprite v_CheckboxSFX;
	public Container v_CheckboxEnglish;
	public Container v_CheckboxGerman;
	public Container v_CheckboxResolution1;
	public Container v_CheckboxResolution2;
	public tk2dButton v_ButtonExit;
	/// <summary>
	/// Set by OpenOptions and cleared by Refresh; decides whether Back closes the popup or returns
	/// to tab 0.
	/// </summary>
	private bool optionsOnly;
	private GameOptions.eLanguages selectedLanguage;
	protected override void Initialize()
	{
	}
	private void UpdateLanguageCheckboxes()
	{
		// Resets any pending choice to the active language on every refresh, so the checkboxes
		// always start from the saved setting.
		selectedLanguage = GameOptions.DefaultLanguage;
		// Outside the title menu both language buttons are disabled and text 3 is shown in place
		// of text 2.
		if (IsInTitleMenu())
		{
			v_CheckboxEnglish.Button(1).SetEventBool(true, true);
			v_CheckboxEnglish.Text(2).Show();
			v_CheckboxEnglish.Text(3).Hide();
			v_CheckboxGerman.Button(1).SetEventBool(true, true);
			v_CheckboxGerman.Text(2).Show();
			v_CheckboxGerman.Text(3).Hide();
		}
		else
		{
			v_CheckboxEnglish.Button(1).SetEventBool(false, true);
			v_CheckboxEnglish.Text(2).Hide();
			v_CheckboxEnglish.Text(3).Show();
			v_CheckboxGerman.Button(1).SetEventBool(false, true);
			v_CheckboxGerman.Text(2).Hide();
			v_CheckboxGerman.Text(3).Show();
		}
	}
	public void OpenOptions()
	{
		optionsOnly = true;
		ShowTab(1);
		base.Refresh();
		// Must run before UpdateCheckboxes, which reads selectedLanguage.
		UpdateLanguageCheckboxes();
		UpdateCheckboxes();
	}
	public override void Refresh()
	{
		optionsOnly = false;
		ShowTab(0);
		base.Refresh();
		UpdateLanguageCheckboxes();
		UpdateCheckboxes();
	}
	private void HideAllTabs()
	{
		for (int i = 0; i < v_Tabs.Length; i++)
		{
			v_Tabs[i].Hide();
		}
	}
	private void ShowTab(int tabIndex)
	{
		HideAllTabs();
		// Hides every tab first so only one shows; tabIndex must be a valid index into v_Tabs.
		v_Tabs[tabIndex].Show();
		ScreenBase.RefreshLayout();
	}
	private void UpdateCheckboxes()
	{
		ScreenBase.SetCheckbox(v_CheckboxMusic, GameOptions.MusicEnabled);
		ScreenBase.SetCheckbox(v_CheckboxSFX, GameOptions.SfxEnabled);
		// At most one language box is checked, since selectedLanguage holds one value.
		ScreenBase.SetCheckbox(v_CheckboxEnglish.Sprite(0), selectedLanguage == GameOptions.eLanguages.English);
		ScreenBase.SetCheckbox(v_CheckboxGerman.Sprite(0), selectedLanguage == GameOptions.eLanguages.German);
		ScreenBase.SetCheckbox(v_CheckboxResolution1.Sprite(0), tk2dCamera.pOptionsResolutionFullscreen);
		ScreenBase.SetCheckbox(v_CheckboxResolution2.Sprite(0), !tk2dCamera.pOptionsResolutionFullscreen);
		// On mobile, when pResolutionMaximumIsEqualPixelPerfect is set, box 1 is forced on with
		// the "is equal" text and its button disabled, and box 2 is cleared and hidden; otherwise
		// both get mobile labels and box 2 is shown again.
		if (Application.isMobilePlatform)
		{
			if (tk2dCamera.pResolutionMaximumIsEqualPixelPerfect)
			{
				ScreenBase.SetCheckbox(v_CheckboxResolution1.Sprite(0), true);
				v_CheckboxResolution1.Text(1).SetText(this.Translate(ET.Options_ResolutionIsEqual));
				v_CheckboxResolution1.GetComponent<tk2dButton>().SetEventBool(false, true);
				v_CheckboxResolution2.Text(1).SetText(string.Empty);
				v_CheckboxResolution2.Hide();
			}
			else
			{
				v_CheckboxResolution1.Text(1).SetText(this.Translate(ET.Options_Checkbox_MobileFullscreen));
				v_CheckboxResolution1.GetComponent<tk2dButton>().SetEventBool(true, true);
				v_CheckboxResolution2.Text(1).SetText(this.Translate(ET.Options_Checkbox_MobilePixelPerfect));
				v_CheckboxResolution2.Show();
			}
		}
		else
		{
			v_CheckboxResolution1.Text(1).SetText(this.Translate(ET.Options_Checkbox_StandaloneFullscreen));
			v_CheckboxResolution2.Text(1).SetText(this.Translate(ET.Options_Checkbox_StandaloneWindowed));
		}
		// Applied on every redraw so music and SFX toggles take effect at once, before the toggle
		// sound plays.
		ScreenBase.Audio.UpdateVolumes();
	}
	private void PlayToggleSound()
	{
		ScreenBase.Audio.PlayMenuSound(AudioControl.eSoundsMenu.SwitchToggle);
	}
	private bool IsInTitleMenu()
	{
		return ScreenBase.CurrentScene == eScenes.eSceneTitleMenu;
	}
	public GameOptions.eLanguages GetCurrentLanguage()
	{
		return selectedLanguage;
	}
	private void SelectLanguage(GameOptions.eLanguages language)
	{
		// Ignored outside the title menu, matching the disabled buttons there.
		if (!IsInTitleMenu())
		{
			return;
		}
		selectedLanguage = language;
		PlayToggleSound();
		UpdateCheckboxes();
		// Picking a language other than the active one makes it the active one, saves settings and
		// closes the popup; picking the active one only updates the boxes.
		if (selectedLanguage != GameOptions.DefaultLanguage)
		{
			GameOptions.DefaultLanguage = language;
			GameSettings.Save();
			Close(false);
		}
	}
	public void EventButtonOptions()
	{
		ShowTab(1);
	}
	public void EventButtonOptionsBack()
	{
		// Settings are saved whenever the options tab is left, whichever way it closes.
		GameSettings.Save();
		if (optionsOnly)
		{
			Close(false);
		}
		else
		{
			ShowTab(0);
		}
	}
	public void EventCheckboxMusic()
	{
		// Flip, redraw, then sound: the redraw updates volumes first, so the toggle sound uses the
		// new SFX setting.
		GameOptions.MusicEnabled = !GameOptions.MusicEnabled;
		UpdateCheckboxes();
		PlayToggleSound();
	}
	public void EventCheckboxSFX()
	{
		GameOptions.SfxEnabled = !GameOptions.SfxEnabled;
		UpdateCheckboxes();
		PlayToggleSound();
	}
	public void EventButtonResolution1()
	{
		SceneInitializer.SetFullscreen(true);
		UpdateCheckboxes();
		PlayToggleSound();
	}
	public void EventButtonResolution2()
	{
		SceneInitializer.SetFullscreen(false);
		UpdateCheckboxes();
		PlayToggleSound();
	}
	public void EventCheckboxEnglish()
	{
		SelectLanguage(GameOptions.eLanguages.English);
	}
	public void EventCheckboxGerman()
	{
		SelectLanguage(GameOptions.eLanguages.German);
	}
}
