/*
 * Runs the reward screen shown after an encounter. One of the Create methods first fills in the
 * rewards, and any experience, gold and potions go into the player inventory before anything is
 * shown. Activate then starts a state machine that Update steps every frame: the panel slides in,
 * the totals count up while the heroes walk, each item rides up a loot line, potions follow, and
 * the screen either waits for the player or fades out by itself. Init must run first, because it
 * builds the hero list and both timers that Update reads. One phase timer is restarted at each
 * transition, and its elapsed fraction drives every lerp.
 */
using System.Collections.Generic;
using UnityEngine;
using Extensions;

public class LootScreen : MonoBehaviour
{
  #region Constant
  private const float TIME_BRIGHTENING_BACKGROUND = 0.75f;
  private const float TIME_ANIMATE_XP_GOLD_TEXT = 0.5f;
  /// <summary>
  /// Each item gets this long on the loot line; with LOOT_ITEM_SPEED 1.2 its motion ends at 3 / 1.2
  /// = 2.5 s and it stays hidden for the last 0.5 s.
  /// </summary>
  private const float TIME_SHOW_LOOT = 3.0f;
  #region Screen Position
  public static readonly float ToggleInterval = 0.2f;
  /// <summary>
  /// Used only to place the darkening background against the panel's current position at the end of
  /// Update.
  /// </summary>
  private static readonly Vector2 SCREEN_LOC_IN = new Vector2(160f,120f);
  /// <summary>
  /// Resting position of the panel; the Intro phase slides it here from SCREEN_LOC_OFF, and the
  /// Exiting phase slides it back.
  /// </summary>
  private static readonly Vector2 SCREEN_LOC_OUT = new Vector2(160f,83f);
  private static readonly Vector2 SCREEN_LOC_OFF = new Vector2(160f,360f);
  #endregion

  #region Objects XP and Gold
  private const float TIME_AFTER_XP_GOLD = 1f;
  private const float TIME_MOVE_LOOT_LINE = 1f;
  /// <summary>
  /// Multiplies the timer fraction, so an item's lerp reaches its end at fraction 1 / 1.2 ≈ 0.83,
  /// and the item is hidden from then on.
  /// </summary>
  private const float LOOT_ITEM_SPEED = 1.2f;
  private const float MAX_BACKGROUND_ALPHA = 0.8f;
  private const float HERO_DEPTH = 5.0f;
  #endregion

  #region Objects Potion
  /// <summary>
  /// Target X for the third hero (index 2) in CountingStats, despite the potion name.
  /// </summary>
  private const float POSITION_POTION_ON_SCREEN = 100.0f;
  /// <summary>
  /// Hero index 1 walks to 160, while hero index 0 walks to POSITION_HERO_ON_SCREEN_SECOND (220).
  /// </summary>
  private const float POSITION_HERO_ON_SCREEN_FIRST = 160.0f;
  private const float POSITION_HERO_ON_SCREEN_SECOND = 220.0f;
  #endregion

  #region Objects GearLine
  private const float LOOT_LINE_POSITION_HIDDEN_X = -46.0f;
  private const float LOOT_LINE_POSITION_ON_SCREEN = -6.0f;
  /// <summary>
  /// Start value of the first SmartPosition argument on the loot line; it lerps toward
  /// LOOT_LINE_POSITION_HIDDEN_Y (40).
  /// </summary>
  private const float LOOT_LINE_POSITION_ON_SCREEN_Y = -75.0f;
  private const float LOOT_LINE_POSITION_HIDDEN_Y = 40.0f;
  #endregion
  #endregion

  #region Public Members
  public tk2dSprite v_DarkeningBackground;
  public tk2dTextMesh v_TextmeshEXP;
  public tk2dTextMesh v_TextmeshGold;
  public tk2dTextMesh v_TextmeshItemName;
  public GameObject v_Potions;
  public tk2dTextMesh[] v_Textmeshs_Potions;
  public tk2dSprite[] v_TextImages;
  /// <summary>
  /// Length of the counting phase in seconds; it is public, so Unity serialises it and it can be
  /// set per instance.
  /// </summary>
  public float v_TimeIntroGoldAndEXP = 3.0f;
  /// <summary>
  /// Start X of up to three heroes, captured when counting begins so that each frame lerps from a
  /// fixed origin; its three slots match the three cases in CountingStats.
  /// </summary>
  private float [] v_HeroXArray = new float[3];
  private List<CharacterHero> v_Heroes = null;
  #endregion

  #region Private Members
  /// <summary>
  /// True after CreateLoot and false after the chest or shop variants. It decides whether Waiting
  /// ends in Finished, where the player leaves, or in an automatic fade and exit, and it also
  /// changes what EventSkipLoot does.
  /// </summary>
  private bool v_bLootIsAvailable = true;
  private LootState v_Phase = LootState.Intro;
  /// <summary>
  /// Shared by every phase: each transition sets a new duration and restarts it, and GetTimePerc
  /// gives the 0..1 progress behind all the animation.
  /// </summary>
  private Timer v_TimerPhaseDuration = null;
  /// <summary>
  /// Toggle timer that alternates the heroes between the alarm pose and the walk or pray frame; its
  /// interval is 0.2 s while counting and 0.5 s after that.
  /// </summary>
  private Timer v_PingPongTextEXP_Gold = null;
  private int v_iEXP = 0;
  private int v_iGold = 0;
  /// <summary>
  /// Queue of rewards still to show: index 0 is the item on screen, and it is removed once its
  /// TIME_SHOW_LOOT span ends.
  /// </summary>
  private List<Item> v_Items = null;
  private bool v_bIsOnScreen = false;
  private bool m_bCanLeave = false;
  private bool v_bPotions = false;
  #endregion

  #region Enums
  public enum LootState
  {
    Intro,
    CountingStats,
    ShowingItems,
    ShowingPotions,
    Waiting,
    Finished,
    Fading,
    Exiting,
    COUNT
  };
  public enum LootType
  {
    Normal,
    Boss,
    Elite,
  }
  #endregion

  #region Screen / Buttons Sequence
  /// <summary>
  /// Whether the player may leave the screen: it turns true on a skip request or when the
  /// sequence ends.
  /// </summary>
  public bool CanLeave() { return m_bCanLeave; }
  public bool IsOnScreen() { return v_bIsOnScreen; }

  /// <summary>
  /// Must be called before Activate or Update; it resets the phase to Intro, and a null heroes
  /// array gives an empty list, so the hero loops do nothing.
  /// </summary>
  public void Init( CharacterHero[] heroes )
  {
    v_Heroes = new List<CharacterHero>();
    if( heroes != null )
      v_Heroes.AddRange(heroes);
    // Set Sprites
    v_TextImages[ 0 ].SetSprite( "LootScreen_Top_" + ScreenBase.GetLanguageSuffix() );
    // v_TextImages needs at least two entries, the top and bottom banners, both chosen by language
    // suffix.
    v_TextImages[ 1 ].SetSprite( "LootScreen_Bottom_" + ScreenBase.GetLanguageSuffix() );
    // Default Phase
    v_bIsOnScreen = false;
    m_bCanLeave = false;
    v_Phase = LootState.Intro;

    // Init Timer
    v_TimerPhaseDuration = new Timer( Timer.eTimerModes.Once , 1.0f , false );
    v_PingPongTextEXP_Gold = new Timer( Timer.eTimerModes.Toggle , ToggleInterval , false );

    // Default position
    this.SmartPosition( SCREEN_LOC_OFF );
    v_DarkeningBackground.color = MathUtil.Transparent;
    v_Potions.Hide();
    this.Hide();
  }

  public void Activate( bool playMusic = true )
  {
    if( playMusic ) { ScreenBase.Audio.PlayMusic( AudioControl.eMusicTracks.Screen_Victory ); }
    this.SmartPosition( SCREEN_LOC_OFF );
    this.Show();
    // Gives the phase timer TIME_BRIGHTENING_BACKGROUND (0.75 s); the Intro slide is measured
    // against it.
    v_TimerPhaseDuration.Change( TIME_BRIGHTENING_BACKGROUND , 0.0f );
    v_TextmeshEXP.SetText( "+ 0" );
    v_TextmeshGold.SetText( "+ 0" );
    v_TextmeshItemName.SetText( string.Empty );
    // Update does nothing until this is set; Activate leaves v_Phase as it is.
    v_bIsOnScreen = true;
  }
  private void Update()
  {
    if( !v_bIsOnScreen ) { return; }
    switch( v_Phase )
    {
      case LootState.Intro:
      {
        transform.SmartPosition( MathUtil.Lerp( SCREEN_LOC_OFF , SCREEN_LOC_OUT , v_TimerPhaseDuration.GetTimePerc() ) );
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_Phase = LootState.CountingStats;
          // Get HeroPositionStart
          for( int i = 0 ; i < v_Heroes.Count ; ++i )
          {
            // Saves each hero's current X as the origin for the CountingStats walk.
            v_HeroXArray[ i ] = v_Heroes[ i ].GetSmartPosition().x;
          }
          v_TimerPhaseDuration.SetTime( v_TimeIntroGoldAndEXP );
          v_TimerPhaseDuration.Start();
          v_PingPongTextEXP_Gold.Start();
          transform.SmartPosition( SCREEN_LOC_OUT );
        }
      }
      break;
      case LootState.CountingStats:
      {
        // Background darkens from transparent to alpha 0.8 over the counting span.
        v_DarkeningBackground.color = new Color( 0.0f , 0.0f , 0.0f , MathUtil.Lerp( 0.0f , MAX_BACKGROUND_ALPHA , v_TimerPhaseDuration.GetTimePerc() ) );
        for( int i = 0 ; i < v_Heroes.Count ; ++i  )
        {
          if( v_PingPongTextEXP_Gold.IsToggled() )
          {
            v_Heroes[ i ].SetAlarm( true );
          }
          else
          {
            v_Heroes[ i ].SetFrame( Character.eAnimationFrames.Walking , false );
          }

          switch( i )
          {
            case 0:
              // Example: a hero starting at X 40, at fraction 0.5, is placed at 40 + (220 - 40) *
              // 0.5 = 130.
              v_Heroes[ i ].SetPositionX(Mathf.Lerp(v_HeroXArray[ i ],POSITION_HERO_ON_SCREEN_SECOND,v_TimerPhaseDuration.GetTimePerc()));
            break;
            case 1:
              v_Heroes[ i ].SetPositionX(Mathf.Lerp(v_HeroXArray[ i ],POSITION_HERO_ON_SCREEN_FIRST,v_TimerPhaseDuration.GetTimePerc()));
            break;
            case 2:
              v_Heroes[ i ].SetPositionX(Mathf.Lerp(v_HeroXArray[ i ],POSITION_POTION_ON_SCREEN,v_TimerPhaseDuration.GetTimePerc()));
            break;
          }
          v_Heroes[ i ].SetZ( HERO_DEPTH );
        }
        // Counts up with the timer; with v_iEXP 200 at fraction 0.5 it shows "+ 100", and at
        // expiry it shows the full total.
        v_TextmeshEXP.SetText( "+ " + MathUtil.FormatNumber(MathUtil.RoundToInt(MathUtil.Lerp(0.0f,v_iEXP,v_TimerPhaseDuration.GetTimePerc()))));
        v_TextmeshGold.SetText( "+ " + MathUtil.FormatNumber(MathUtil.RoundToInt(MathUtil.Lerp(0.0f,v_iGold,v_TimerPhaseDuration.GetTimePerc()))));
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_Phase = LootState.ShowingItems;
          v_PingPongTextEXP_Gold.SetTime( TIME_ANIMATE_XP_GOLD_TEXT );
          v_TimerPhaseDuration.SetTime( TIME_SHOW_LOOT );
          v_TimerPhaseDuration.Start();
          // Puts the first queued item on the loot line and shows its name before the ShowingItems
          // phase begins.
          displayItemName();
        }
      }
      break;
      case LootState.ShowingItems:
      {
        updateHeroStates();
        if( v_Items.Count > 0 )
        {
          // Moves the head item along the loot line, and only its first coordinate changes with
          // time.
          v_Items[ 0 ].SmartPosition( MathUtil.Lerp( LOOT_LINE_POSITION_ON_SCREEN_Y , LOOT_LINE_POSITION_HIDDEN_Y , v_TimerPhaseDuration.GetTimePerc() * LOOT_ITEM_SPEED ) , LOOT_LINE_POSITION_HIDDEN_X , LOOT_LINE_POSITION_ON_SCREEN );
          if( v_TimerPhaseDuration.GetTimePerc() * LOOT_ITEM_SPEED >= 1.0f )
          {
            v_Items[ 0 ].Hide();
          }
        }
        // When the 3 s span ends, the shown item leaves the queue, the next one is shown and the
        // same timer restarts for it.
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_Items.RemoveAt( 0 );
          displayItemName();
          v_TimerPhaseDuration.Start();
        }
        // Checked in the same frame as the removal, so an empty queue moves straight on; it is
        // never dequeued while empty, because a freshly started timer has not yet expired.
        if( v_Items.Count == 0 )
        {
          if( v_bPotions )
          {
            v_Phase = LootState.ShowingPotions;
            v_PingPongTextEXP_Gold.SetTime( TIME_ANIMATE_XP_GOLD_TEXT );
            v_TimerPhaseDuration.SetTime( TIME_SHOW_LOOT );
            v_TimerPhaseDuration.Start();
            v_Potions.Show();
            v_Potions.SmartPosition( LOOT_LINE_POSITION_ON_SCREEN_Y , LOOT_LINE_POSITION_HIDDEN_X , LOOT_LINE_POSITION_ON_SCREEN );
            // Potions use the same loot-line motion as items, under a translated heading.
            v_TextmeshItemName.SetText( this.Translate( ET.Lootscreen_Potions ) );
          }
          else
          {
            v_Phase = LootState.Waiting;
            v_TimerPhaseDuration.SetTime( TIME_AFTER_XP_GOLD );
            v_TimerPhaseDuration.Start();
            v_TextmeshItemName.SetText( string.Empty );
          }
        }
      }
      break;

      case LootState.ShowingPotions:
      {
        updateHeroStates();
        // Same travel and hide point as an item, over one TIME_SHOW_LOOT span.
        v_Potions.SmartPosition( MathUtil.Lerp( LOOT_LINE_POSITION_ON_SCREEN_Y , LOOT_LINE_POSITION_HIDDEN_Y , v_TimerPhaseDuration.GetTimePerc() * LOOT_ITEM_SPEED ) , LOOT_LINE_POSITION_HIDDEN_X , LOOT_LINE_POSITION_ON_SCREEN );
        if( v_TimerPhaseDuration.GetTimePerc() * LOOT_ITEM_SPEED >= 1.0f )
        {
          v_Potions.Hide();
        }
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_Phase = LootState.Waiting;
          v_TimerPhaseDuration.SetTime( TIME_AFTER_XP_GOLD );
          v_TimerPhaseDuration.Start();
          v_TextmeshItemName.SetText( string.Empty );
        }
      }
      break;
      case LootState.Waiting:
      {
        updateHeroStates();
        if( v_TimerPhaseDuration.IsExpired() )
        {
          // Normal loot stops in Finished and lets the player leave; chest and shop loot fade and
          // slide out by themselves.
          if( v_bLootIsAvailable )
          {
            v_Phase = LootState.Finished;
            m_bCanLeave = true;
          }
          else
          {
            // Sets up the 0.75 s span used by the fade.
            v_TimerPhaseDuration.Change( TIME_BRIGHTENING_BACKGROUND , 0.0f );
            v_Phase = LootState.Fading;
          }
        }
      }
      break;

      case LootState.Finished:
      {
        updateHeroStates();
      }
      break;
      case LootState.Fading:
      {
        // Reverses the counting darkening, using SmoothLerp from alpha 0.8 down to 0.
        v_DarkeningBackground.color = new Color( 0.0f , 0.0f , 0.0f , MathUtil.SmoothLerp( MAX_BACKGROUND_ALPHA , 0.0f , v_TimerPhaseDuration.GetTimePerc() ) );
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_TimerPhaseDuration.Start();
          v_Phase = LootState.Exiting;
        }
      }
      break;
      case LootState.Exiting:
      {
        // Slides the panel from its resting spot back off screen over the same span.
        transform.SmartPosition(MathUtil.SmoothLerp( SCREEN_LOC_OUT , SCREEN_LOC_OFF , v_TimerPhaseDuration.GetTimePerc() ));
        if( v_TimerPhaseDuration.IsExpired() )
        {
          v_bIsOnScreen = false;
          m_bCanLeave = true;
          // Leaves the phase, hero origins and both timers ready for counting, so a later
          // Activate, which does not touch v_Phase, resumes at CountingStats.
          v_Phase = LootState.CountingStats;

          // Get HeroPositionStart
          for( int i = 0 ; i < v_Heroes.Count ; ++i )
          {
            v_HeroXArray[ i ] = v_Heroes[ i ].GetSmartPosition().x;
          }
          v_TimerPhaseDuration.SetTime( v_TimeIntroGoldAndEXP );
          v_TimerPhaseDuration.Start();
          v_PingPongTextEXP_Gold.Start();

          this.Hide();
        }
      }
      break;
    }
    // Offsets the background by the panel's own position so that the two sum to SCREEN_LOC_IN;
    // with the panel at (160, 83), the background is set to (0, 37).
    v_DarkeningBackground.SmartPosition( SCREEN_LOC_IN - (Vector2)transform.GetSmartPosition() );
  }

  /// <summary>
  /// Pose loop for every phase after counting: alarm while the toggle timer is on, otherwise the
  /// Pray frame.
  /// </summary>
  private void updateHeroStates()
  {
    foreach( CharacterHero hero in v_Heroes )
    {
      if( v_PingPongTextEXP_Gold.IsToggled() )
      {
        hero.SetAlarm( true );
      }
      else
      {
        hero.SetFrame( Character.eAnimationFrames.Pray , false );
      }
    }
  }

  private void resetItems()
  {
    for( int i = 0 ; i < v_Items.Count ; ++i )
    {
      // Each item is attached, reset and hidden, so that displayItemName can show and place the
      // items one at a time.
      v_Items[ i ].AttachTo( this );
      v_Items[ i ].Reset();
      v_Items[ i ].Hide();
    }
  }
  private void displayItemName()
  {
    // An empty queue clears the name label.
    if( v_Items.Count > 0 )
    {
      Item NextItem = v_Items.GetFirst();
      v_TextmeshItemName.text = NextItem.DisplayName();
      // Unique items get the ItemDisplay.UNIQUE_ITEM colour, and others get white.
      if( NextItem.IsUniqueItem() )
        v_TextmeshItemName.color = ItemDisplay.UNIQUE_ITEM;
      else
        v_TextmeshItemName.color = Color.white;
      v_TextmeshItemName.Commit();
      NextItem.Show();
      // Places the item at the start of the loot line, where the lerp in ShowingItems begins at
      // fraction 0.
      NextItem.SmartPosition( LOOT_LINE_POSITION_ON_SCREEN_Y , LOOT_LINE_POSITION_HIDDEN_X , LOOT_LINE_POSITION_ON_SCREEN );
    }
    else
    {
      v_TextmeshItemName.text = string.Empty;
      v_TextmeshItemName.Commit();
    }
  }
  public void EventSkipLoot()
  {
    // Only acts while the screen is shown and leaving is not yet allowed.
    if( v_bIsOnScreen  && !m_bCanLeave )
    {
      // For normal loot a skip only allows leaving; the animation keeps running.
      if ( v_bLootIsAvailable )
      {
        m_bCanLeave = true;
      }
      else if ( v_Phase > LootState.CountingStats 
           && v_Phase < LootState.Fading )
      {
        foreach( Item item in v_Items )
        {
          item.Hide();
        }
        v_TimerPhaseDuration.Change( TIME_BRIGHTENING_BACKGROUND , 0.0f );
        v_Phase = LootState.Fading;
      }
    }
  }

  /// <summary>
  /// Rolls and credits the rewards before anything is shown, then fills v_Items and the potion
  /// labels for Update to present; it must run before the screen reaches ShowingItems.
  /// </summary>
  public void CreateLoot( LootType level , DropTable dropTable )
  {
    v_bLootIsAvailable = true;

    v_iEXP = GameBalance.RollExperience();
    switch( level )
    {
      // Boss experience is 1.1 times the roll and elite experience 0.3 times, so a roll of 100
      // gives 110 or 30; Normal keeps the roll.
      case LootType.Boss: { v_iEXP = MathUtil.RoundToInt( 1.1f * v_iEXP ); } break;
      case LootType.Elite: { v_iEXP = MathUtil.RoundToInt( 0.3f * v_iEXP ); } break;
    }
    ElementCalculator.PlayerInventory.IncreaseEXP( v_iEXP );
    v_iGold = 0;
    switch( level )
    {
      case LootType.Normal:
      {
        if( dropTable != null )
        {
          for( int i = 0 ; i < dropTable.groups.Count ; ++i )
          {
            if( dropTable.groups[ i ] != 0 )
            {
              ItemGroup group = Factions.GetGroup( dropTable.groups[ i ] );
              // Each non-zero group adds the sum of its three values, each divided by
              // GameBalance.Damage, times 0.7, rounded per group; values 10, 20 and 30 with Damage
              // 2 give (5 + 10 + 15) * 0.7 = 21.
              float value = group.firstValue / GameBalance.Damage + group.secondValue / GameBalance.Damage + group.thirdValue / GameBalance.Damage;
              value *= 0.7f;
              v_iGold += MathUtil.RoundToInt( value );
            }
          }
        }
      }
      break;
      // Boss and elite gold ignore the drop table and take a 0.1 spread around a fixed base.
      case LootType.Boss: { v_iGold = RandomSource.Spread( GameBalance.BossGold , 0.1f ); } break;
      case LootType.Elite: { v_iGold = RandomSource.Spread( GameBalance.EliteGold , 0.1f ); } break;
    }
    // Every loot type's gold is then scaled by GetHealth() and rounded before it is credited.
    v_iGold = MathUtil.RoundToInt( GameBalance.GetHealth() * v_iGold );
    ElementCalculator.PlayerInventory.IncreaseGold( v_iGold , false );

    v_Items = new List<Item>();
    if( level == LootType.Normal && dropTable != null )
    {
      for( int i = 0 ; i < dropTable.groups.Count; ++i )
      {
        if( dropTable.groups[ i ] != 0 )
        {
          ItemGroup group = Factions.GetGroup( dropTable.groups[ i ] );
          foreach( ItemEntry entry in group.items )
          {
            // Each entry of each non-zero group is rolled on its own chance, so one group can
            // yield several items or none.
            if( RandomSource.RollChance( entry.chance ) )
            {
              v_Items.Add( ItemGenerator.CreateItemByName( entry.itemName , ItemGenerator.ItemSource.Loot , 1.0f ) );
            }
          }
        }
      }
    }
    // Runs for every loot type after the drop-table rolls and takes the list by ref.
    ItemGenerator.RollLoot( ref v_Items , level );
    resetItems();
    int [] iPotions = new int[2];
    for( int i = 0 ; i < 2 ; ++i )
    {
      if( level == LootType.Normal )
      {
        // Only Normal loot rolls potions, one count per kind between that kind's min and max;
        // index 0 and 1 are cast to the potion kind.
        iPotions[ i ] = RandomSource.RollBetween( GameBalance.PotionCountMin[ i ] , GameBalance.PotionCountMax[ i ] );
      }
      else
      {
        iPotions[ i ] = 0;
      }
    }
    v_bPotions = false;
    for( int i = 0 ; i < 2 ; ++i )
    {
      // Both labels are always written, so v_Textmeshs_Potions needs two entries; v_bPotions alone
      // decides whether the potion phase runs.
      v_Textmeshs_Potions[ i ].SetText( iPotions[ i ].ToString() );
      if( iPotions[ i ] > 0 )
      {
        v_bPotions = true;
        ElementCalculator.PlayerInventory.AddPotion( ( ItemPotion.PotionKind )i , iPotions[ i ] );
      }
    }
  }
  /// <summary>
  /// Chest loot: experience is the roll scaled by multiplierExp and rounded, with no potions. The
  /// return value says whether the chest produced anything worth showing: any experience, any gold
  /// or any item that v_Items.AllNull() does not reject.
  /// </summary>
  public bool CreateLootDungeonChest( EncounterData loot )
  {
    v_bLootIsAvailable = false;
    v_bPotions = false;
    v_iEXP = MathUtil.RoundToInt( loot.multiplierExp * GameBalance.RollExperience() );
    ElementCalculator.PlayerInventory.IncreaseEXP( v_iEXP );
    // Chest gold has no random part: multiplier times GetHealth() times ChestGold, rounded.
    v_iGold = MathUtil.RoundToInt( loot.multiplierGold * GameBalance.GetHealth() * GameBalance.ChestGold );
    ElementCalculator.PlayerInventory.IncreaseGold( v_iGold , false );
    v_Items = new List<Item>();
    foreach( ItemEntry entry in loot.items )
    {
      if( RandomSource.RollChance( entry.chance ) )
      {
        v_Items.Add( ItemGenerator.CreateItemByName( entry.itemName , ItemGenerator.ItemSource.Loot , 1.0f ) );
      }
    }
    resetItems();
    return ( v_iEXP > 0 || v_iGold > 0 || !v_Items.AllNull() );
  }
  /// <summary>
  /// Shop loot credits no experience or gold and does no rolls: one item is created per name, with
  /// the given source and damage. The screen then fades out by itself, because v_bLootIsAvailable
  /// is false.
  /// </summary>
  public void CreateShopLoot( List<string> itemList , ItemGenerator.ItemSource level = ItemGenerator.ItemSource.Loot , float damage = 1.0f )
  {
    v_bLootIsAvailable = false;
    v_bPotions = false;
    v_iEXP = 0; v_iGold = 0;
    v_Items = new List<Item>();
    foreach( string item in itemList )
    {
      // The entry only carries the name into CreateItemByName; its chance of 100 is never rolled
      // here.
      ItemEntry dummy = new ItemEntry( 100 , item );
      v_Items.Add( ItemGenerator.CreateItemByName( dummy.itemName , level , damage ) );
    }
    resetItems();
  }
  #endregion
}
