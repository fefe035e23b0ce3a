/*
 * Holds the player's shared state as a singleton reached through Instance. This covers the stat
 * array, owned cards, levels, current grid id and the player's transform. PlayerMove writes
 * GridIndex and isTrigger as it walks, and it reads forceSelecting at forks. The scene and battle
 * states write forceSelecting and add rewards into PlayerProperty and CardsProperty, which battle
 * decks are drawn from.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using LitJson;
using Spine;


public class PlayerController : ISingleton
{  
    /// <summary>
    /// Indexed by the int value of PropertyType; the five starting entries match the array length.
    /// </summary>
    private int[] playerProperty = new int[5] { 0, 5, 5, 100, 3 };
    private ArrayList cardsProperty = new ArrayList() ;
    private int[] lv = new int[3];
    /// <summary>
    /// Grid id the player stands on; PlayerMove and SetTargetAndGridIndex overwrite it on each
    /// step.
    /// </summary>
    private int gridIndex = 10001;
    public int GMDice;
    public int[] PlayerProperty
    {
        get => playerProperty; set => playerProperty = value;
    }

    public ArrayList CardsProperty
    {
        get => cardsProperty;
    }

    public int[] Lv
    {
        get => lv;
    }

    public static PlayerController Instance
    {
        get
        {
            return QSingleton<PlayerController>.Instance;
        }
    }
    public void OnSingletonInit()
    {

    }

    private Transform player;
    public bool isTrigger ;

    public int CurSkId;
    /// <summary>
    /// Read by PlayerMove at a fork: 0 picks NextId[0], and any value of 1 or more picks NextId[1].
    /// </summary>
    public int forceSelecting;

    public Transform Player { get => player; set => player = value ; }
    public int GridIndex { get => gridIndex; set => gridIndex = value; }

    /// <summary>
    /// Life is the hp entry times ten, so an hp entry of 5 gives 50.
    /// </summary>
    public int GetLife()
    {
        return playerProperty[(int)PropertyType.hp] * 10;
    }

    public int GetAtk()
    {
        return playerProperty[(int)PropertyType.atk];
    }

   

    public void PlayerIdleAnim()
    {
        player.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "skin01_idle", true);
    }

    /// <summary>
    /// Hides the object, sets the initial skin for the four listed card ids, then re-initializes
    /// the skeleton so the new skin takes effect. Any other id keeps the current skin, but CurSkId
    /// is still updated.
    /// </summary>
    public void SetPlayerSkByCardId(int id)
    {
        player.gameObject.SetActive(false);
        if (id == 10010)
        {
            player.GetComponent<SkeletonAnimation>().initialSkinName = "01_yisheng";
        }
        else if (id == 10011)
        {
            player.GetComponent<SkeletonAnimation>().initialSkinName = "01_bailing";
        }
        else if (id == 10012)
        {
            player.GetComponent<SkeletonAnimation>().initialSkinName = "01_waimai";
        }
        else if (id == 10013)
        {
            player.GetComponent<SkeletonAnimation>().initialSkinName = "01_gongren";
        }
        // Initialize(true) rebuilds the animation state, which is why idle is set again on the
        // following line.
        player.GetComponent<SkeletonAnimation>().Initialize(true);
        Player.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "skin01_idle", true);
        player.gameObject.SetActive(true);
        CurSkId = id;
    }

    public void PlayerHappyAnim()
    {

    }

    public void PlayerSadAnim()
    {

    }


}
