/*
 * Runs the credits screen: it builds the scrolling credits text once on entry, then loops two
 * animations every frame. Three heroes are placed on fixed X slots in a shuffled order, and each
 * time a one-shot timer expires they are sent to a different shuffled order. Only when all have
 * stopped are they snapped into place and the timer restarted. Meanwhile the credits container
 * climbs steadily and wraps back to its start.
 */
using UnityEngine;
using Extensions;

public class Credits : ScreenBase
{
	public bool X_SYSTEM_ID_6676;
	
	public BehaviorMove[] v_Heroes;
	public tk2dTextMesh v_TextMesh_Title;
	public tk2dTextMesh v_TextMesh_Credits;
	public tk2dTextMesh v_TextMesh_Copyright;
	public Transform v_Scrolling;
	
	/// <summary>
	/// The three X slots; m_HeroesXIndex holds which slot each hero takes.
	/// </summary>
	private static readonly float[] v_HeroesPositionX = { - 50f, 0f, 50f };
	private static readonly float v_WaitHeroes = 2.5f;
	private static readonly float v_WaitBetweenHeroes = 0.5f;
	private static readonly float v_ScrollingVelocity = 16f;
	private static readonly float v_ScrollingPositionMin = 0f;
	/// <summary>
	/// At 16 units per second, climbing from 0 to 750 takes about 47 seconds before wrapping.
	/// </summary>
	private static readonly float v_ScrollingPositionMax = 750f;	
	
	private Timer m_Timer;
	private int[] m_HeroesXIndex = {0, 1, 2};
	
	protected override void OnEnterScreen()
	{
		Audio.PlayMusic(AudioControl.eMusicTracks.Screen_TitleMenu);
		
		v_TextMesh_Copyright.SetText(GetText(ET.Credits_Copyright));
		v_TextMesh_Title.SetText(ElementCalculator.v_TextCredits);
		
		v_TextMesh_Credits.text = string.Empty;
		v_TextMesh_Credits.text += GetText(ET.Credits_TheZenbevo1);
		v_TextMesh_Credits.text += GetText(ET.Credits_TheZenbevo2);
		v_TextMesh_Credits.text += GetText(ET.Credits_TheZenbevo3);
		v_TextMesh_Credits.text += "\n\n\n\n\n\n\n";
		v_TextMesh_Credits.text += GetText(ET.Creadits_Selrania1);
		v_TextMesh_Credits.text += GetText(ET.Creadits_Selrania2);
		v_TextMesh_Credits.text += "\n\n\n\n\n\n\n";
		v_TextMesh_Credits.text += "Thank you for playing!";
		v_TextMesh_Credits.Commit();
		
		// Starts the scroll from the bottom each time the screen opens.
		v_Scrolling.SetPositionY(v_ScrollingPositionMin);
		
		foreach(BehaviorMove hero in v_Heroes)
		{
			hero.SetIdle(false);
		}
		
		ShuffleHeroesXIndexes();
		AssignNewHeroesXPos();
		
		m_Timer = new Timer(Timer.eTimerModes.Once, v_WaitHeroes, false);
		m_Timer.Start();
	}
	
	protected override void UpdateScreen()
	{
		// Set Targets
		if (m_Timer.IsExpired())
		{
			// A new order is picked before the move orders go out, so every hero walks to the slot
			// it will be snapped to below.
			ShuffleHeroesXIndexes();
			m_Timer.Reset();
			
			for (int i = 0; i < v_Heroes.Length; i++)
			{
				v_Heroes[i].MoveToPositionX(v_HeroesPositionX[ m_HeroesXIndex[i] ], v_WaitBetweenHeroes);
			}
		}
		
		// Once all heroes have stopped, place them anew and restart the timer
		if (!m_Timer.IsRunning() &&
 	   		!v_Heroes[0].IsMoving() && !v_Heroes[1].IsMoving() && !v_Heroes[2].IsMoving())
		{
			AssignNewHeroesXPos();
			m_Timer.Start();
		}
		
		// Frame-rate independent: the climb scales with smoothed frame time.
		v_Scrolling.localPosition = new Vector3(v_Scrolling.localPosition.x, v_Scrolling.localPosition.y + v_ScrollingVelocity * Time.smoothDeltaTime, v_Scrolling.localPosition.z);
		
		if (v_Scrolling.localPosition.y >= v_ScrollingPositionMax)
			v_Scrolling.SetPositionY(v_ScrollingPositionMin);
	}
	
	private void ShuffleHeroesXIndexes()
	{
		// A copy of the current order, to compare against after shuffling.
		int[] heroesXIndexOld = {m_HeroesXIndex[0], m_HeroesXIndex[1], m_HeroesXIndex[2]};
		
		do
		{
			// Reshuffles until the order differs from the previous one, so heroes always visibly
			// swap. With three distinct values another order always exists, so the loop ends.
			ListExtensions.List_Shuffle<int>(m_HeroesXIndex);
		}
		while (ListExtensions.List_IsEqual<int>(m_HeroesXIndex, heroesXIndexOld));
	}
	
	private void AssignNewHeroesXPos()
	{
		for (int i = 0; i < v_Heroes.Length; i++)
		{
			// Snaps each hero straight onto its slot with no movement.
			v_Heroes[i].SetPositionX(v_HeroesPositionX[ m_HeroesXIndex[i] ]);
		}
	}
	
	private void EventButtonBack()
	{
		SwitchScene(eScenes.eSceneTitleMenu, false, Fading.eFadingColors.Black);
	}
}
