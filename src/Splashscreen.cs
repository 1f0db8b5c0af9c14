/*
 * Runs the splash screen as a per-frame state machine: fade in, hold the logo, then either load
 * the title menu or, when no saved settings exist, ask for a language and, on mobile or in the
 * editor, a display mode. Update drives every state from one shared Timer, which each transition
 * restarts with a new duration through Change. The public Event methods only set choice flags or
 * switch state. Update mirrors those flags onto checkbox 0 and the blinking sprites every frame.
 * Settings are saved after the language OK and again after the resolution OK.
 */
using UnityEngine;
using Extensions;

public class Splashscreen : MonoBehaviour
{

	private enum SplashState { FadeIn, Hold, LanguageSelect, ResolutionSelect, LoadMenu };
	private	SplashState e_State;
	
	private	bool b_FirstStart;
	
	public	bool	X_SYSTEM_ID_1584;		//	do not delete!
	
	public	PrefabManager		v_PrefabManager;
	public	tk2dSprite			v_Fading;
	public	Container			v_OptionsLanguage;
	public	Container			v_OptionsResolutionENG;
	public	Container			v_OptionsResolutionGER;
	public	GameObject			v_Frame;

	private	Timer				s_Timer;
	
	private	bool				b_English;
	private	bool				b_German;
	private	Container			ms_ContainerToShow;
	private	readonly float		fc_TimeFading		= 0.3f;
	private	readonly float		fc_TimeShowLogo		= 2.0f;
	private	bool				b_ResolutionChosen;

	/// <summary>
	/// Static, so it survives later loads of this scene and SceneInitializer.Initialize runs once
	/// per session.
	/// </summary>
	private	static	bool		sb_FirstSplashscreen = false;

	/// <summary>
	/// Read and cleared when the fade ends; when set, the hold lasts 0.1 s instead of 2 s (10 s on
	/// macOS players).
	/// </summary>
	public	static	bool		ShortDelayRequested = false;





	private void Awake()
	{
		PrefabManager.inst = v_PrefabManager;
		
		//	init settings from here, because of resolution window!
		GameSettings.Init();
		
		// Only a start without saved data goes on to the language and resolution choices after the
		// hold.
		b_FirstStart = !GameSettings.HasSavedData();
		if ( !sb_FirstSplashscreen )
		{
			SceneInitializer.Initialize();
			sb_FirstSplashscreen = true;
		}
	}
	
	private void Start()
	{
		v_Frame.Hide();
		
		v_OptionsLanguage.Hide();
		v_OptionsResolutionENG.Hide();
		v_OptionsResolutionGER.Hide();
		
		e_State			= SplashState.FadeIn;
		
		// Starts fully covered; the timer runs once for 0.3 s while Update lowers the alpha.
		v_Fading.SetAlpha( 1.0f );
		s_Timer	= new Timer( Timer.eTimerModes.Once, fc_TimeFading, true );
		s_Timer.Start();
		
		ScreenBase.UpdateBlinkTimers();
		
		if ( !Application.isMobilePlatform )
			Cursor.SetCursor( v_PrefabManager.v_Cursor, Vector2.zero, CursorMode.Auto );
	}
	
	private void Update()
	{
		s_Timer.Update();
		switch ( e_State )
		{
			case SplashState.FadeIn:
			{
				// RemainingPart runs from 1 to 0 over the 0.3 s fade, so the black overlay fades out;
				// at the end it is 0.
				v_Fading.SetAlpha( s_Timer.RemainingPart() );
				if ( s_Timer.IsExpired() )
				{
					e_State		= SplashState.Hold;
					v_Fading.SetAlpha( 0.0f );
					// The flag is cleared either way, so a request affects only one splash.
					if ( ShortDelayRequested )
					{
						s_Timer.Change( 0.1f, 0.0f );
					}
					else
					{
						float	time = fc_TimeShowLogo;
						if ( Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer )
							time	= 10.0f;
						s_Timer.Change( time, 0.0f );
					}
					
					ShortDelayRequested = false;
				}
				break;
			}
			
			
			case SplashState.Hold:
			{
				if ( s_Timer.IsExpired() )
				{
					if ( b_FirstStart )
					{
						e_State	= SplashState.LanguageSelect;
						v_OptionsLanguage.Show();
						v_OptionsLanguage.PositionScreen( 160.0f, 120.0f );
						
						b_English	= false;
						b_German	= false;
						// Both flags start false, so checkbox 0 stays off until a language is
						// picked.
						v_OptionsLanguage.Checkbox( 0 ).Set( false, true );
						
						ScreenBase.UpdateBlinkTimers();
					
					}
					else
					{	
						StartLoadingMenu();
					}
				}
				break;
			}
			
			
			case SplashState.LanguageSelect:
			{
				// Checkbox 0 is on exactly when some language is chosen; Set is called only on a
				// change, not every frame.
				if ( ( b_English || b_German ) != v_OptionsLanguage.Checkbox( 0 ).isON() )
				{
					v_OptionsLanguage.Checkbox( 0 ).Set( ( b_English || b_German ), true );
				}
				ScreenBase.Blink( v_OptionsLanguage.Sprite( 1 ), b_English );
				ScreenBase.Blink( v_OptionsLanguage.Sprite( 2 ), b_German );
				break;
			}
			
			
			case SplashState.ResolutionSelect:
			{
				// Same mirroring as in LanguageSelect, driven by whether either display checkbox
				// was pressed.
				if ( b_ResolutionChosen != ms_ContainerToShow.Checkbox( 0 ).isON() )
				{
					ms_ContainerToShow.Checkbox( 0 ).Set( b_ResolutionChosen, true );
				}
				// Which option was chosen is read from tk2dCamera.pOptionsResolutionFullscreen.
				ScreenBase.Blink( ms_ContainerToShow.Sprite( 1 ), b_ResolutionChosen && tk2dCamera.pOptionsResolutionFullscreen );
				ScreenBase.Blink( ms_ContainerToShow.Sprite( 2 ), b_ResolutionChosen && !tk2dCamera.pOptionsResolutionFullscreen );
				break;
			}
			
			
			case SplashState.LoadMenu:
			{
				// Waits out the 0.1 s set by StartLoadingMenu before switching scenes.
				if ( s_Timer.IsExpired() )
				{
					//	!!! do not reset stuff here, cause we need it on GUI-Scene !!!
					
					MathUtil.LoadScene( eScenes.eSceneTitleMenu );
				}
				break;
			}

		}
	}

	
	

	/// <summary>
	/// Hides the frame and starts the 0.1 s wait before the title menu loads.
	/// </summary>
	private void StartLoadingMenu()
	{
		//	disable frame!
		v_Frame.Hide();
		// Reached from Hold on a later start, from the language OK, or from the resolution OK.
		e_State	= SplashState.LoadMenu;
		s_Timer.Change( 0.1f, 0.0f );
	}

	

	
	public void EventCheckboxEnglish()
	{
		b_English			= true;
		b_German			= false;
	}
	
	
	public void EventCheckboxGerman()
	{
		b_English			= false;
		b_German			= true;
	}
	
	

	public void EventButtonLanguageOk()
	{
		v_OptionsLanguage.Hide();
		// Any state other than German, including no choice at all, falls back to English.
		if ( b_German )
		{
			ms_ContainerToShow	= v_OptionsResolutionGER;
			GameOptions.DefaultLanguage		= GameOptions.eLanguages.German;
		}
		else
		{
			ms_ContainerToShow	= v_OptionsResolutionENG;
			GameOptions.DefaultLanguage		= GameOptions.eLanguages.English;
		}
		GameSettings.Save();
		
		// The resolution step appears only on mobile or in the editor, and only when the maximum
		// resolution is not already pixel perfect.
		if ( Application.isMobilePlatform || Application.isEditor )
		{
			if ( !tk2dCamera.pResolutionMaximumIsEqualPixelPerfect )
			{
		
				//	show frame!
				v_Frame.Show();
		
				e_State	= SplashState.ResolutionSelect;
				
				// ResolutionSelect never reads the timer, so this duration only matters once
				// StartLoadingMenu changes it again.
				s_Timer.Change( 0.1f, 0.0f );
				
				ms_ContainerToShow.Show();
				ms_ContainerToShow.PositionScreen( 160.0f, 120.0f );
				ms_ContainerToShow.Checkbox( 0 ).Set( false, true );
				
				b_ResolutionChosen = false;
				ScreenBase.UpdateBlinkTimers();
			}
			else
			{
				StartLoadingMenu();
			}
		}
		else
		{
			StartLoadingMenu();
		}
	}
	
	
	public void EventCheckboxFullscreen()
	{
		// The camera matrix is rebuilt at once, so the chosen mode takes effect before OK is
		// pressed.
		tk2dCamera.pOptionsResolutionFullscreen	= true;
		tk2dCamera.inst.UpdateCameraMatrix();
		b_ResolutionChosen	= true;
	}
	
	public void EventCheckboxPixelPerfect()
	{
		tk2dCamera.pOptionsResolutionFullscreen	= false;
		tk2dCamera.inst.UpdateCameraMatrix();
		b_ResolutionChosen	= true;
	}
	
	


	public void EventButtonResolutionOk()
	{
		// Saves again so the display choice made after the language save is stored as well.
		GameSettings.Save();
		
		ms_ContainerToShow.Hide();
		StartLoadingMenu();
	}

	
	
}
