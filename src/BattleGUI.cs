using UnityEngine;
using Extensions;

/// <summary>
/// The battle screen: places the fighters, shows the message of each state, takes the player's command and hands the
/// turns back to BattleLogic; runs the loot screen after a victory and the game over after a defeat.
/// </summary>
public class BattleGUI : MonoBehaviour {
	public enum BattleState { NONE, STARTTURN, COMMAND, ACTION, FORMATIONCHANGE, VICTORY, GAMEOVER }

	/// <summary>x of the three enemy slots, front slot first.</summary>
	public static float[] LogicBoundaries = { 190f, 235f, 280f };
	/// <summary>The line the fighters stand on.</summary>
	public static float GroundY = 170f;

	private static readonly float[] HeroX = { 130f, 95f, 60f };
	private const float c_IntroTime = 1f;
	private const float c_FormationTime = 0.5f;
	private const float c_GameOverTime = 4f;

	public BattleLogic v_BattleLogic;
	public LogScreen v_LogScreen;
	public LootScreen v_Lootscreen;
	public DeathAnimation v_DeathAnimation;
	public HeroDisplay[] v_HeroDisplays;
	public tk2dTextMesh v_TextMessage;

	private BattleState m_State = BattleState.NONE;
	private bool m_Entered = true;
	private bool m_Resumed;
	private bool m_Left;
	private Timer m_Timer = new Timer(Timer.eTimerModes.Once, 1f);
	private float[] m_FromX = new float[3];
	private CharacterEnemy[] m_Swap;

	public void Initialize() {
		CharacterHero[] heroes = ScreenBase.Heroes;
		v_Lootscreen.Init(heroes);
		v_DeathAnimation.Initialize();
		for (int i = 0; i < heroes.Length; i++) {
			Place(heroes[i], HeroX[i]);
			heroes[i].UpdateAppearance();
			v_HeroDisplays[i].Setup(heroes[i], string.Empty);
		}
		UpdateFormation();
		ScreenBase.Audio.PlayMusic();
		RefreshCharacters();
	}

	/// <summary>The state's own work starts on the next UpdateGUI, so a state only restored from a save (and left for NONE at once) does nothing.</summary>
	public void SetState(BattleState state, bool showMessage) {
		m_State = state;
		m_Entered = false;
		if (state == BattleState.NONE) {
			m_Timer.Change(ScreenBase.ResumeDelay, 0f);
			ShowMessage(this.Translate(ET.MessageBattleResume));
		}
		else if (showMessage)
			ShowMessage(state == BattleState.COMMAND ? this.Translate(ET.MessageSelectHand) : state == BattleState.GAMEOVER ? this.Translate(ET.Graveyard_Tombstone_Defeat) : "");
	}

	public BattleState CurrentState() {
		return m_State;
	}

	public void UpdateGUI() {
		bool enter = !m_Entered;
		bool resumed = enter && m_Resumed;
		m_Entered = true;
		if (enter) m_Resumed = false;
		CharacterEnemy[] enemies = v_BattleLogic.Enemies;
		switch (m_State) {
		case BattleState.NONE:
			if (m_Timer.IsInactive()) {
				m_Resumed = true;
				v_BattleLogic.ResumeCurrentAction();
			}
			break;
		case BattleState.STARTTURN:
			if (enter) m_Timer.Change(c_IntroTime, 0f);
			else if (m_Timer.IsInactive()) v_BattleLogic.NextTurn();
			break;
		case BattleState.FORMATIONCHANGE:
			if (enter) {
				for (int i = 0; i < enemies.Length; i++)
					if (enemies[i]) m_FromX[i] = enemies[i].GetPosition().x;
				m_Timer.Change(c_FormationTime, 0f);
			}
			for (int i = 0; i < enemies.Length; i++)
				if (enemies[i]) enemies[i].SetX(MathUtil.Lerp(m_FromX[i], LogicBoundaries[i], m_Timer.GetTimePerc()));
			if (m_Timer.IsInactive()) v_BattleLogic.RequestNextTurn();
			break;
		case BattleState.VICTORY:
			// A victory restored from a save has had its loot already: the room is left at once.
			if (enter && !resumed) v_Lootscreen.Activate();
			else if ((resumed || v_Lootscreen.CanLeave()) && !m_Left) {
				m_Left = true;
				ElementCalculator.FinishRoom();
			}
			break;
		case BattleState.GAMEOVER:
			if (enter) m_Timer.Change(c_GameOverTime, 0f);
			else if (m_Timer.IsInactive() && !m_Left) {
				m_Left = true;
				MathUtil.LoadScene(eScenes.eSceneGraveyard);
			}
			break;
		}
	}

	/// <summary>The command menu's choice of hero slot, item slot and target slot; the item's range picks the BattleLogic call.</summary>
	public void Command(int hero, int item, int target) {
		CharacterHero h = hero >= 0 && hero < ScreenBase.Heroes.Length ? ScreenBase.Heroes[hero] : null;
		if (m_State != BattleState.COMMAND || h && !h.IsAlive()) return;
		ItemActive ia = h && item >= 0 && item < h.ActiveItems.Length ? h.GetItem(item) : null;
		if (ia == null) {
			ShowMessage(this.Translate(ET.MessageSelectTarget));
			return;
		}
		if (!ia.IsUsable()) {
			ShowMessage(this.Translate(ET.MessageSelectedCoolingDown));
			return;
		}
		switch (ia.GetRange()) {
		case TargetRange.ENTIREENEMYPARTY:
			v_BattleLogic.UseItemOnAllEnemies(h, ia);
			break;
		case TargetRange.TARGETOTHERPARTYRELATIVE:
		case TargetRange.TARGETOTHERPARTYRANDOM:
		case TargetRange.BODYSWAP:
			CharacterEnemy e = target >= 0 && target < v_BattleLogic.Enemies.Length ? v_BattleLogic.Enemies[target] : null;
			if (e && e.IsAlive()) v_BattleLogic.UseItemOnTarget(h, ia, target);
			else ShowMessage(this.Translate(ET.MessageSelectTarget));
			break;
		default:
			CharacterHero t = target >= 0 && target < ScreenBase.Heroes.Length ? ScreenBase.Heroes[target] : null;
			if (t && (t.IsAlive() || ia.GetRange() == TargetRange.ENTIREPARTY)) v_BattleLogic.UseItem(h, ia, target);
			else ShowMessage(this.Translate(ET.MessageSelectTarget));
			break;
		}
	}

	public void ShowMessage(string text) {
		v_TextMessage.SetText(text);
	}

	/// <summary>A body swap between two enemies waits here until CommitFormation.</summary>
	public void RequestSwap(CharacterEnemy a, CharacterEnemy b) {
		m_Swap = new[] { a, b };
	}

	public void CommitFormation() {
		if (m_Swap == null) return;
		CharacterEnemy[] enemies = v_BattleLogic.Enemies;
		int i = System.Array.IndexOf(enemies, m_Swap[0]), j = System.Array.IndexOf(enemies, m_Swap[1]);
		if (i >= 0 && j >= 0) {
			enemies[i] = m_Swap[1];
			enemies[j] = m_Swap[0];
			UpdateFormation();
		}
		m_Swap = null;
	}

	public void RefreshCharacters() {
		foreach (HeroDisplay d in v_HeroDisplays) d.Refresh();
	}

	/// <summary>Snaps the enemies to their slots.</summary>
	public void UpdateFormation() {
		CharacterEnemy[] enemies = v_BattleLogic.Enemies;
		for (int i = 0; i < enemies.Length; i++)
			if (enemies[i]) Place(enemies[i], LogicBoundaries[i]);
	}

	/// <summary>Puts a fighter on its spot with its shadow and a fresh hit display; the fallen stay hidden.</summary>
	private void Place(Character c, float x) {
		c.Move(x, GroundY);
		if (!c.transform.FindChild(Shadow.inst_name))
			Shadow.CreateForSprite(v_BattleLogic.v_PrefabManager.v_Prefab_Shadow, c);
		BehaviorDamage d = c.GetComponent<BehaviorDamage>();
		(d ? d : c.gameObject.AddComponent<BehaviorDamage>()).Initialize(c);
		c.SetVisible(c.IsAlive());
	}
}
