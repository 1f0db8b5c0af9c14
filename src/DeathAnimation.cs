/*
 * Plays a battle character's death by swapping its material for a death shader driven by a 32×32
 * mask texture, whose texels are rewritten one at a time in a shuffled order. Initialize builds
 * the texture, timers and pixel order and must run before StartDeath. StartDeath picks a mode from
 * the victim: boss, hero or generic. UpdateDeath is called each frame and steps that mode's phase
 * machine until ComputeState_DesolveFinished restores the original material and sets the mode back
 * to None, which IsInactive reports. Each phase that disintegrates calls ComputeState_Desolve
 * until one full pass over the mask ends, and ResetTargetTexture refills the mask and rewinds the
 * pass for the next phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathAnimation : MonoBehaviour
{
	/// <summary>
	/// Seconds between two mask texel writes, one value each for generic, hero and boss deaths; a
	/// smaller value makes the whole pass shorter.
	/// </summary>
	private const float c_SpeedDesolve = 0.0024414062f;
	private const float c_SpeedDesolve_Hero = 0.0048828125f;
	private const float c_SpeedDesolve_Boss = 0.0036621094f;

	private const float c_defEarlyDeathTime = 2.5f;
	/// <summary>
	/// Display time given to the hero's death speech bubble; the Waiting phase holds until that
	/// bubble is hidden.
	/// </summary>
	private const float c_defEarlyDeathEndScreenTime = 1.75f;

	private const float c_DurationFadeToBlack = 0.25f;
	private const float c_DurationFadeScreenIn = 0.5f;
	private const float c_DurationFadeScreenOut = 1.5f;
	private const float c_DurationDelayQuakes = 0.2f;
	private const float c_DurationReaperToIdle = 3.0f;
	private const float c_DurationRedScreenBeforeCards = 6.0f;

	private const float c_HeroRatioFireEmission = (0.5f);

    const int c_texSize = 32;
    /// <summary>
    /// Must equal c_texSize squared (32 × 32 = 1024). A pass ends when m_iPixelsSet reaches this
    /// value, and the shuffled list holds c_texSize² entries, so a larger value would index past
    /// the end of the list.
    /// </summary>
    const int c_texPixelCount = 1024;

	/// <summary>
	/// Reaper path: down from y 90 to y 16, then back up while swaying in x; c_ReaperSwayCycles
	/// sets the triangle timer's period in SoulGone.
	/// </summary>
	private static readonly float c_ReaperSwayCycles = 8.0f;
	private static readonly float c_ReaperSwayWidth = 10.0f;
	private static readonly float c_ReaperYTop = 90.0f;
	private static readonly float c_ReaperYBottom = 16.0f;

	private static Color c_ColorEnemyDeath = new Color(1.0f, 0.0f, 0.0f);
	private static Color c_ColorHeroDeath = new Color(0.2f, 0.3f, 1.0f);
	/// <summary>
	/// These colours are written into the mask texture, not onto the sprite; boss phases switch
	/// between them as fill and as per-texel colour.
	/// </summary>
	private static Color c_ColorAlphaToDisintegrate = new Color(1.0f, 0.0f, 0.0f);
	private static Color c_ColorAlphaToBorders = new Color(0.5f, 0.7f, 0.0f);
	/// <summary>
	/// Red at alpha 217/255, applied to the boss screen overlay by DoFadeBossDeath.
	/// </summary>
	private static Color c_ColorBossDeadFade = new Color32(255, 0, 0, 217);

	/// <summary>
	/// Z given to the victim when its death starts.
	/// </summary>
	private static readonly float c_DyingSpriteDepth = 9.0f;
	private static readonly float c_BossExplosionSpread = 8.0f;

	// Serialized members
	public bool X_SYSTEM_ID_4871 = false;
	public Material v_Material_DeathAnimation = null;
	public tk2dSprite v_ScreenFadingBossDeath = null;

	public Animation2D v_Reaper = null;				// Dependent script
	public Animation2D v_Ray = null;					// Dependent script
	public Animation2D v_Soul = null;					// Dependent script
	
	// Private members
	private EffectDefinition m_EPackage_DeathExplosion = null;
    private AudioControl m_ScreenEffects = null;

	private Character m_DyingSprite = null;
	private CharacterHero m_DyingHero = null;
    private DeathMode m_DeadType = DeathMode.None;
	private DeathPhase m_HeroState = DeathPhase.Waiting;
	private EnemyPhase m_BossState = EnemyPhase.Idle;
	/// <summary>
	/// m_ShowTimer times each timed phase; m_ShowTimerTriangle only drives the reaper's sway and
	/// flip.
	/// </summary>
	private Timer m_ShowTimer;
	private Timer m_ShowTimerTriangle;
	/// <summary>
	/// Seconds accumulated but not yet spent on texel writes; ResetTargetTexture sets it back to
	/// zero.
	/// </summary>
	private float m_TimeToNextPositionChange;
	private Texture2D m_texTargetAlt;
	/// <summary>
	/// Each texel coordinate appears exactly once, and the list is shuffled only in Initialize;
	/// every pass walks it from index 0, so all passes of all deaths use the same order.
	/// </summary>
	private List<rPixel> m_listAllPixels;
	/// <summary>
	/// Texels written in the current pass, from 0 to c_texPixelCount, and also the index of the
	/// next entry in m_listAllPixels.
	/// </summary>
	private int m_iPixelsSet;
	private float m_SpeedDesolve;
	private EffectPlayer m_BossExplosion;

	private enum DeathPhase
	{
		Waiting = 0,
		ReaperRising = 1,
		SoulRelease = 2,
		SoulGone = 3,
		Complete = 4,
	}

	private enum EnemyPhase
	{
		Idle = 0,
		Prepare = 1,
		Flash = 2,
		Fade = 3,
		ScreenFade = 4,
		Pulse = 5,
		Stopping = 6,
		FadeOutScreen = 7,
		Finished = 8,
	}

	private enum DeathMode
	{
		None = 0,
		HeroDeath = 1,
		GenericDeath = 2,
		BossDeath = 3,
	}
	
	//------------------------------------------------------------------------------------------------------
	// Public methods ////////////////////////////////////////////////////////////////////////////////////
	
	public void Initialize()
	{
		m_DeadType = DeathMode.None;
		m_DyingSprite = null;

		m_ScreenEffects = ScreenBase.Audio;
		if(v_ScreenFadingBossDeath)
			Extensions.ListExtensions.Hide(v_ScreenFadingBossDeath);
		
		m_ShowTimer = new Timer(Timer.eTimerModes.Once, 1.0f, false);
		m_ShowTimerTriangle = new Timer(Timer.eTimerModes.Triangle, 1.0f, false);
		
		// Prepare texture
        m_texTargetAlt = new Texture2D(c_texSize, c_texSize, TextureFormat.ARGB32, false);
		// Point filtering means the shader sees each texel as a hard-edged cell instead of a blend
		// of neighbours.
		m_texTargetAlt.filterMode = FilterMode.Point; // We're gonna be using integers to set the pixels, so we don't want any filtering or interpolation here
		ResetTargetTexture();
		
		// The material keeps a reference to this texture object, so later SetPixel and Apply calls
		// reach the shader without binding it again.
		v_Material_DeathAnimation.SetTexture("_DeathTex", m_texTargetAlt);
		
		Extensions.ListExtensions.Hide(v_Reaper);
		Extensions.ListExtensions.Hide(v_Ray);
		Extensions.ListExtensions.Hide(v_Soul);
		
		m_listAllPixels = new List<rPixel>();
		for(int a = 0; a < c_texSize; a++)
		{
			for(int y = 0; y < c_texSize; y++)
			{
				// The outer variable a is the x coordinate and y is the y coordinate.
				m_listAllPixels.Add(new rPixel(a, y));
			}
		}
		// Shuffling is what makes the sprite break up in scattered texels instead of row by row.
		Extensions.ListExtensions.Shuffle(m_listAllPixels);

		// A single explosion definition is built here and reused for every boss death.
		m_EPackage_DeathExplosion = new EffectDefinition(
			EffectCatalog.eEffectTypesImpact.Explosion, 
			EffectCatalog.eEffectSounds.SpellExplosion_2, 
			EffectCatalog.eEffectTypesProjectile.None, 
			EffectCatalog.eEffectSounds.None, 
			-1.0f);
	}

	public bool IsInactive()
	{
		return (m_DeadType == DeathMode.None);
	}
	
	public void StartDeath(Character iw_Victim)
	{
        m_DyingSprite = iw_Victim;
		// Bosses are checked before heroes, so a character for which both tests hold takes the
		// boss path.
		if(m_DyingSprite.IsBoss())
		{
			m_DeadType = DeathMode.BossDeath;
		}
		else if(m_DyingSprite.IsHero())
		{
			m_DeadType = DeathMode.HeroDeath;
		}
		else
		{
			m_DeadType = DeathMode.GenericDeath;
		}
		
		switch(m_DeadType)
		{
			case DeathMode.HeroDeath:
				m_SpeedDesolve = c_SpeedDesolve_Hero;
				m_HeroState = DeathPhase.Waiting;
				// No shader swap happens here; the hero keeps its normal look until the reaper has
				// finished descending.
				m_DyingHero = (CharacterHero)m_DyingSprite;
				((CharacterHero)m_DyingSprite).v_SpeechBubble.Show(HeroClasses.eHeroTexts.BattleDeath, 0.0f, c_defEarlyDeathEndScreenTime);
			break;
			
			case DeathMode.GenericDeath:
				m_DyingSprite.SetColor(c_ColorEnemyDeath);
				m_ScreenEffects.Play(EffectCatalog.eEffectSounds.EnemyDies, false);
				m_SpeedDesolve = c_SpeedDesolve;
				
				SetShader(); // Now
			break;

			case DeathMode.BossDeath:
				m_DyingSprite.SetColor(Color.white);
				m_ScreenEffects.Play(EffectCatalog.eEffectSounds.EnemyDies, false);
				m_SpeedDesolve = c_SpeedDesolve_Boss;
				// The phase is set before SetShader because SetShader calls ResetTargetTexture,
				// which chooses its fill colour from m_BossState.
				m_BossState = EnemyPhase.Idle;
				
				SetShader(); // Now

				m_BossExplosion = new EffectPlayer();
				// Twelve explosions are spread between the battle's logic boundaries, 5 to 45
				// units above GroundY, with 0.2 s between quakes.
				m_BossExplosion.Initialize(m_EPackage_DeathExplosion, 12, c_DurationDelayQuakes,
					BattleGUI.LogicBoundaries[0], BattleGUI.LogicBoundaries[2],
					BattleGUI.GroundY + 5.0f, BattleGUI.GroundY + 45.0f,
					c_BossExplosionSpread);

				m_BossExplosion.Play(0.0f);
            break;
		}
		
		Extensions.ListExtensions.Move(this, Extensions.ListExtensions.GetPosition(m_DyingSprite).x, Extensions.ListExtensions.GetPosition(m_DyingSprite).y);
		// Depth is set on the victim itself, not on this component.
		Extensions.ListExtensions.SetZ(m_DyingSprite, c_DyingSpriteDepth);
	}

	/// <summary>
	/// Runs one frame of the current mode; in mode None it does nothing.
	/// </summary>
	public void UpdateDeath()
	{
		switch(m_DeadType)
		{
			//----------------------------------------
			case DeathMode.HeroDeath:
			switch(m_HeroState)
			{
				//----------------------------------------
				case DeathPhase.Waiting:
				// The reaper appears only after the death speech bubble has closed.
				if(!m_DyingHero.v_SpeechBubble.IsVisible())
				{
					m_ShowTimer.Change(c_DurationReaperToIdle, 0.0f);
					m_HeroState = DeathPhase.ReaperRising;
					
					Extensions.ListExtensions.Move(v_Reaper, 0.0f, c_ReaperYTop);
					Extensions.ListExtensions.Show(v_Reaper);

					Extensions.ListExtensions.Move(v_Soul, 0.0f, c_ReaperYBottom);
					Extensions.ListExtensions.Hide(v_Soul);
				}
				break;

				//----------------------------------------
				case DeathPhase.ReaperRising:
				// Over the 3 s timer, y moves from 90 (fraction 0) down to 16 (fraction 1).
				Extensions.ListExtensions.SetY(v_Reaper, MathUtil.Lerp(c_ReaperYTop, c_ReaperYBottom, m_ShowTimer.GetTimePerc()));
				
				if(m_ShowTimer.IsInactive())
				{
					m_ScreenEffects.Play(EffectCatalog.eEffectSounds.HeroDies, false);
					m_HeroState = DeathPhase.SoulRelease;
					m_DyingSprite.SetColor(c_ColorHeroDeath);
					
					// The material is swapped only at this point, so the sprite stays whole while
					// the reaper descends.
					SetShader(); // Now
					
					v_Soul.ComputeProcessInPercentage(0.0f);
					Extensions.ListExtensions.Show(v_Soul);

					v_Ray.ComputeProcessInPercentage(0.0f);
					Extensions.ListExtensions.Show(v_Ray);
				}
				break;
				
				//----------------------------------------
				case DeathPhase.SoulRelease:
					if(ComputeState_Desolve())
					{
						m_ShowTimer.Change(6.0f, 0.0f);
						// The triangle timer gets a duration of 6 / (8 − 0.5) = 0.8 s and a second
						// argument of 0.5.
						m_ShowTimerTriangle.Change(6.0f / (c_ReaperSwayCycles - 0.5f), 0.5f);
						
						m_HeroState = DeathPhase.SoulGone;
						m_ScreenEffects.Play(EffectCatalog.eEffectSounds.HeroDeath, false);

						v_Soul.ComputeProcessInPercentage(1.0f);
						v_Ray.ComputeProcessInPercentage(1.0f);
					}
					else
					{
						// Soul and ray follow the eased share of texels written; for example, 512
						// of 1024 gives Ease(0.5).
						float v_Process = GetPercentageHeroFading();
						v_Soul.ComputeProcessInPercentage(v_Process);
						v_Ray.ComputeProcessInPercentage(v_Process);
					}
				break;
				
				//----------------------------------------
				case DeathPhase.SoulGone:
				Extensions.ListExtensions.SetY(v_Reaper, MathUtil.Lerp(c_ReaperYBottom, c_ReaperYTop, m_ShowTimer.GetTimePerc()));
				// The soul is kept at the reaper's height while it rises from y 16 back to y 90.
				Extensions.ListExtensions.SetY(v_Soul, Extensions.ListExtensions.GetPosition(v_Reaper).y);
				// The reaper's x is the triangle timer's fraction times 10.
				Extensions.ListExtensions.SetX(v_Reaper, m_ShowTimerTriangle.GetTimePerc() * c_ReaperSwayWidth);
				// The reaper is flipped whenever the triangle timer was not going up in the last
				// frame.
				v_Reaper.FlipX(!m_ShowTimerTriangle.itsGoingUpLastFrame());
				
				v_Soul.ComputeProcessInPercentage(1.0f); // Maintain it forever
				v_Ray.ComputeProcessInPercentage(1.0f); // Maintain it forever

				if(m_ShowTimer.IsInactive())
				{
					m_ShowTimer.Change(0.5f, 0.0f);
					m_HeroState = DeathPhase.Complete;
				}
				break;

				//----------------------------------------
				case DeathPhase.Complete:
				// The ray fades from 1 to 0 over the 0.5 s set when SoulGone ended.
				v_Ray.ComputeProcessInPercentage(1.0f - m_ShowTimer.GetTimePerc());

				if(m_ShowTimer.IsInactive())
				{
					ComputeState_DesolveFinished();
				}
				break;
			}
			break; // Hero death
			
			//----------------------------------------
			case DeathMode.GenericDeath:
				if(ComputeState_Desolve())
				{
					ComputeState_DesolveFinished();
				} 
			break; // Enemies
				
			//----------------------------------------
			case DeathMode.BossDeath:
	
				// Phases run Idle → Prepare → Flash → Fade → ScreenFade → Pulse → Stopping →
				// FadeOutScreen → Finished. The case order below differs: the cases that run a
				// disintegration pass come first.
				switch(m_BossState)
				{
					//----------------------------------------
					case EnemyPhase.Idle:
					if(ComputeState_Desolve())
					{
						m_BossState = EnemyPhase.Prepare;
						m_ShowTimer.Change(c_DurationFadeToBlack, 0.0f);
					}
					break;

					//----------------------------------------
					case EnemyPhase.Flash:
					if(ComputeState_Desolve())
					{
						m_BossState = EnemyPhase.Fade;
						m_ShowTimer.Change(c_DurationFadeToBlack, 0.0f);
					}
					break;

					//----------------------------------------
					case EnemyPhase.Pulse:
					if(ComputeState_Desolve())
					{
						m_BossState = EnemyPhase.Stopping;
						m_ShowTimer.Change(c_DurationFadeToBlack, 0.0f);
					}
					break;
					
					//----------------------------------------
					case EnemyPhase.Prepare:
					if(m_ShowTimer.IsInactive())
					{
						m_BossState = EnemyPhase.Flash;
						// The phase must become Flash before the reset, so the mask is filled with
						// c_ColorAlphaToDisintegrate; the Flash pass then writes
						// c_ColorAlphaToBorders over it.
						ResetTargetTexture();
						m_ScreenEffects.Play(EffectCatalog.eEffectSounds.EnemyDies, false);
					}
					break;

					//----------------------------------------
					case EnemyPhase.Fade:
					if(m_ShowTimer.IsInactive())
					{
						m_BossState = EnemyPhase.ScreenFade;
						m_ShowTimer.Change(c_DurationFadeScreenOut, 0.0f);
						Extensions.ListExtensions.Show(v_ScreenFadingBossDeath);
						// The overlay is placed at the fixed point 160, 120, not at the victim's
						// position.
						Extensions.ListExtensions.Move(v_ScreenFadingBossDeath, 160.0f, 120.0f);
						
						// The overlay starts at alpha 0 and is faded in over the next 1.5 s.
						DoFadeBossDeath(0.0f);
					}
					break;

					//----------------------------------------
					case EnemyPhase.ScreenFade:
					DoFadeBossDeath(m_ShowTimer.GetTimePerc());

					if(m_ShowTimer.IsInactive())
					{
						m_BossState = EnemyPhase.Pulse;
						// Pulse fills the mask with c_ColorAlphaToBorders and then writes
						// transparent black over it, texel by texel.
						ResetTargetTexture();
						m_ScreenEffects.Play(EffectCatalog.eEffectSounds.EnemyDies, false);
					}
					break;

					//----------------------------------------
					case EnemyPhase.Stopping:
					if(m_ShowTimer.IsInactive())
					{
						m_BossState = EnemyPhase.FadeOutScreen;
						m_ShowTimer.Change(c_DurationFadeScreenOut, 0.0f);
						// FadeOutScreen begins from the overlay's full value and fades it to 0
						// over 1.5 s.
						DoFadeBossDeath(1.0f);
					}
					break;
					
					//----------------------------------------
					case EnemyPhase.FadeOutScreen:
					DoFadeBossDeath(1.0f - m_ShowTimer.GetTimePerc());
					
					if(m_ShowTimer.IsInactive())
					{
						m_BossState = EnemyPhase.Finished;
						m_ShowTimer.Change(0.5f, 0.0f);
					}
					break;
					
					//----------------------------------------
					case EnemyPhase.Finished:
					if(m_ShowTimer.IsInactive())
					{
						ComputeState_DesolveFinished();
					}
					break;
				}

				// This check runs after the switch, so Stop is called on every frame spent in
				// Stopping, starting with the frame the Pulse pass ends.
				if(m_BossState == EnemyPhase.Stopping)
				{
					m_BossExplosion.Stop();
				}
			break; // Boss
		}
	}

	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private void SetShader()
	{
		// The victim's shadow child is hidden before the disintegration begins.
		Extensions.ListExtensions.Hide(m_DyingSprite.transform.FindChild(Shadow.inst_name).gameObject);

		v_Material_DeathAnimation.SetFloat("v_ObjectWidth", m_DyingSprite.renderer.bounds.size.x);
		v_Material_DeathAnimation.SetFloat("v_ObjectHeight", m_DyingSprite.renderer.bounds.size.y);

        // Bounds are divided by the camera's x scale; for example, with a sprite 64 wide and scale
        // 1, v_FactorX = 64 / 1 / 32 = 2.
        float ratio = tk2dCamera.inst.transform.localScale.x;
        v_Material_DeathAnimation.SetFloat("v_FactorX", (m_DyingSprite.renderer.bounds.size.x / ratio) / c_texSize);
		v_Material_DeathAnimation.SetFloat("v_FactorY", (m_DyingSprite.renderer.bounds.size.y / ratio) / c_texSize);
		// The sprite's own texture is copied into the death material, so it still draws the same
		// image after the swap below.
		v_Material_DeathAnimation.SetTexture("_MainTex", m_DyingSprite.renderer.material.GetTexture("_MainTex"));

	    // The original material is put back from m_Material_OriginalRenderer in
	    // ComputeState_DesolveFinished.
	    m_DyingSprite.renderer.material = v_Material_DeathAnimation;
		ResetTargetTexture();
	}

	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private bool ComputeState_Desolve()
	{
		m_TimeToNextPositionChange += Time.deltaTime;
		
		// Leftover time carries over, so a long frame sets several pixels at once and a short one
		// may set none. The full 1024-pixel pass takes 1024 × m_SpeedDesolve seconds: 2.5 s for
		// c_SpeedDesolve, 3.75 s for the boss speed and 5 s for the hero speed.
		while(m_TimeToNextPositionChange >= m_SpeedDesolve)
		{
			// Transparent black is used for hero and generic deaths and for the boss Pulse phase;
			// the boss Idle and Flash phases write their own colours.
			Color v_Color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			
			if(m_DeadType == DeathMode.BossDeath)
			{
				switch(m_BossState)
				{
					case EnemyPhase.Idle:
					v_Color = c_ColorAlphaToDisintegrate;
					break;
					
					case EnemyPhase.Flash:
					v_Color = c_ColorAlphaToBorders;
					break;
						
					case EnemyPhase.Pulse:
					v_Color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
					break;
				}
			}
			
			m_TimeToNextPositionChange -= m_SpeedDesolve;
			
			// Get texture
			m_texTargetAlt.SetPixel(m_listAllPixels[m_iPixelsSet].x, m_listAllPixels[m_iPixelsSet].y, v_Color);
			// Apply uploads the texture to the GPU after each pixel, so the shader sees the change
			// in the same frame.
			m_texTargetAlt.Apply(false, false);
			
			//Next pixel to set
			m_iPixelsSet++;
			
			// Had set every pixel? Then I'm done ;)
			if(m_iPixelsSet == c_texPixelCount)
			{
				// Returns true on the frame the last texel is written. Callers must then change
				// phase or call ResetTargetTexture before calling again, because the next write
				// would index past the end of the list.
				return true;
			}
		}
		
		return false;
	}
	
	// State methods //////////////////////////////////////////////////////////
	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private void ResetTargetTexture()
	{
		// The default fill is opaque black, which is the opposite of the transparent black that
		// the plain passes write.
		Color v_Color = new Color(0.0f, 0.0f, 0.0f, 1.0f);

		if( m_DeadType == DeathMode.BossDeath
		&&  m_BossState == EnemyPhase.Flash)
		{
			v_Color = c_ColorAlphaToDisintegrate;
		}
		
		if( m_DeadType == DeathMode.BossDeath
		&&  m_BossState == EnemyPhase.Pulse)
		{
			v_Color = c_ColorAlphaToBorders;
		}

		// Rewinding the counter and the leftover time makes the next ComputeState_Desolve call
		// start a fresh pass.
		m_TimeToNextPositionChange = 0.0f;
		m_iPixelsSet = 0;
		
		for(int x = 0; x < c_texSize; x++)
		{
			for(int y = 0; y < c_texSize; y++)
			{
				m_texTargetAlt.SetPixel(x, y, v_Color);
			}
		}
		
		// The whole 32×32 fill is uploaded with a single Apply.
		m_texTargetAlt.Apply(false, false);
	}
	
	//- - - - - - - - - - - - - - - - - - - - - - - - - - -
	private void ComputeState_DesolveFinished()
	{
		// Resetting the triangle timer keeps its state from carrying over into the next hero
		// death.
		m_ShowTimerTriangle.Reset();
		Extensions.ListExtensions.Hide(v_Reaper);
		Extensions.ListExtensions.Hide(v_Ray);
		Extensions.ListExtensions.Hide(v_Soul);
		// Moves the victim to y 10000.
		Extensions.ListExtensions.SetY(m_DyingSprite, 10000.0f);
		
		m_DyingSprite.renderer.material = m_DyingSprite.m_Material_OriginalRenderer;
		
		// Mode None makes IsInactive return true and UpdateDeath do nothing until StartDeath is
		// called again.
		m_DeadType = DeathMode.None;
	}
	
	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private void DoFadeBossDeath(float a_fProcess)
	{
		// The final alpha is a · Lerp(0, a, p) with a = 217/255 ≈ 0.85. At p = 1 it reaches
		// about 0.72, and at p = 0 it is 0.
		v_ScreenFadingBossDeath.color = new Color(c_ColorBossDeadFade.r, c_ColorBossDeadFade.g, c_ColorBossDeadFade.b, c_ColorBossDeadFade.a * MathUtil.Lerp(0.0f, c_ColorBossDeadFade.a, a_fProcess));
	}
	
	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private float GetPercentageHeroFading()
	{
		// The share of texels written, from 0 to 1, is passed through MathUtil.Ease.
		return MathUtil.Ease(m_iPixelsSet / (float)c_texPixelCount);
	}

	//- - - - - - - - - - - - - - - - - - - - - - - - - -
	private struct rPixel
	{
		/// <summary>
		/// x and y are integer texel coordinates in the range 0 to c_texSize − 1.
		/// </summary>
		public int x, y;
		public rPixel(int a, int b)
		{
			x = a;
			y = b;
		}
	}
}
