/*
 * Runs the board of a brick-breaking round as one Unity component that other code reaches through
 * the static BaseGame.boardcontrol reference and the static grid and tile fields. Local_Start must
 * run first: it sizes the grid cells from the board transform, and Set_GridPositions (called from
 * init_Data) depends on those values. init_Data builds a pool of 100 block objects in EmptyTiles,
 * which move to PlayingTiles and back through Break_BoardTile, and it builds the item and ball
 * lists. Per-frame methods then ramp ball speed, move tiles down and fade the hammer overlay. Item
 * pickups go through Set_GameItemState. Collecting all eight bonus letters starts an animation
 * chain that removes the balls and later restores them; the purchased "angry hunter" item runs a
 * similar chain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BoardControl : MonoBehaviour
{
    private const string ITEM_PREFAB = "Prefabs/Item_Prefabs";

    #region variable
    /// <summary>
    /// Grid size in cells; stepX is the board width divided by columns, so a board 650 units wide
    /// gives cells 50 units wide.
    /// </summary>
    internal static int rows = 25;
    internal static int columns = 13;

    /// <summary>
    /// Cell size and half cell size, derived from the board's localScale in Local_Start; they stay
    /// 0 until then.
    /// </summary>
    internal static float stepX = 0.0f;
    internal static float stepY = 0.0f;
    internal static float halfStepX = 0.0f;
    internal static float halfStepY = 0.0f;

    /// <summary>
    /// Scale given to every pooled block object in init_Data.
    /// </summary>
    internal static Vector3 generalScale = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Centre of the top-left grid cell, recomputed in Local_Start and Set_GridPositions.
    /// </summary>
    internal static Vector3 startPosition = new Vector3(0, 0, 0);
    internal static Vector3 endPosition = new Vector3(-800f, 0f, 100f);


    public GameObject ParentGameObject = null;

    
    //ITEM
    public GameObject Item_Prefabs;
    /// <summary>
    /// Previous persistent item kind, kept so Set_GameItemState can tell when the board leaves the
    /// FIRE state.
    /// </summary>
    private Definition_DataType.ITEM_KIND item_restate;
    public Definition_DataType.ITEM_KIND item_state;

    /// <summary>
    /// Number of item objects created up front in init_Data (set to 1).
    /// </summary>
    private int item_Maxcount;
    /// <summary>
    /// Holds every live falling item object: Instantiate_Gameitem adds to it, and RemoveGameitem
    /// destroys and removes entries.
    /// </summary>
    private List<Definition_DataType.ItemTile> itemEmptyList = null;

    //BLOCK
    public GameObject[] Block_List = new GameObject[10];
    internal static int[,] m_blockType = null;
    internal static int[,] m_itemType = null;

    
    //BALL
    public int m_ballSpeed;
    /// <summary>
    /// m_ballTime counts Update frames; m_ballMaxTime (300) is how many frames pass before
    /// m_ballSpeed rises by one.
    /// </summary>
    private int m_ballTime, m_ballMaxTime;

    /// <summary>
    /// Number of balls that were in play when a bonus event began, so the COMPLETE step can give
    /// them back.
    /// </summary>
    public int ball_count;
    /// <summary>
    /// Cap on balls in ballList, set to 10 in init_Data and checked by Add_MyBall.
    /// </summary>
    public int ball_maxcount;
    public List<GameObject> ballList = null;
    public GameObject Ball_prefabs = null;

    
    //GRID
    internal static List<Definition_DataType.PlayingTile> PlayingTiles;
    /// <summary>
    /// EmptyTiles is the pool of inactive block objects and PlayingTiles holds the blocks on the
    /// board; Break_BoardTile moves entries from PlayingTiles back to the pool.
    /// </summary>
    internal static List<Definition_DataType.PlayingTile> EmptyTiles;


    //GAMEBOARD
    private Vector3 boardPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Board scale captured in Local_Start; Set_GridPositions reads it and does not refresh it.
    /// </summary>
    private Vector3 boardScale = new Vector3(0, 0, 0);

    
    //MOVE TILE
    public Definition_DataType.TILE_SPEED_STATE tile_movestate;
    /// <summary>
    /// tile_moveCount counts FixedUpdate calls while tiles move, tile_moveMaxCount is how many must
    /// pass before tiles step, and istile_moveUpdate turns the stepping on or off.
    /// </summary>
    private int tile_moveCount;
    private int tile_moveMaxCount;
    private Boolean istile_moveUpdate;

    
    //BONUSITEM
    public tk2dSprite[] obj_bonusitem = new tk2dSprite[8];


    //BONUSEFFECT
    public tk2dSpriteAnimator[] obj_bonuseffect = new tk2dSpriteAnimator[10];
    /// <summary>
    /// One slot per bonus letter: -1 means not collected and 1 means collected.
    /// </summary>
    public int[] bonus_itemIndex = new int[8];
    /// <summary>
    /// Current step of the bonus or show-time effect chain run by Effect_Change_State.
    /// </summary>
    public Definition_DataType.BONUS_EFFECT m_effecttype;
    /// <summary>
    /// bisBonusEvent stays true from the bonus start onward and blocks FIRE, GUNE, MAGNETIC and
    /// MULTY pickups; isBonusEffect keeps the eight-letter trigger from firing twice and lets
    /// Update watch the START animation.
    /// </summary>
    public Boolean bisBonusEvent, isBonusEffect;
    public Boolean bisBonusStage;
    public Boolean bisAlchemy = false;
    /// <summary>
    /// Set to gamecontrol.elapsedTime when a bonus effect starts.
    /// </summary>
    public float Old_Hp;
    
    //HammerEffect
    private Boolean ishamer_update = false;
    /// <summary>
    /// Alpha of the hammer glass overlay; it starts at 1 and Update_HammerEffect lowers it by 0.004
    /// each frame.
    /// </summary>
    private float hamer_effect_value;
    private tk2dSprite game_effect_glass;
    

    //ShowTimeEffect
    public int prev_loadlevel = 0;
    /// <summary>
    /// Guards that let each bonus animation-complete handler move the chain forward only once per
    /// bonus event.
    /// </summary>
    private int m_count1, m_count2, m_count3;
    private tk2dSprite showtime_effect = null;


    //BonusEffectAni
    private tk2dSpriteAnimator ani_bonuseffect1 = null;
    private tk2dSpriteAnimator ani_bonuseffect2 = null;

    
    /// <summary>
    /// Set in Local_Start from the character's skill3 level, plus one for character 3 with pet 9.
    /// </summary>
    public int autoGuneCount = 0;
    /// <summary>
    /// Character index cached in init_Data and used by the heart and bonus-letter pickups.
    /// </summary>
    private int m_chr;

    #endregion

    #region general
    /// <summary>
    /// Consumes one purchased shopitem_buy[3] to enable the wall shield. Slot 3 is the same counter
    /// that Set_ItemGune later spends for gune actions.
    /// </summary>
    public void Local_Start()
    {
        if (SaveLoad.instance.shopitem_buy[3] > 0)//장벽
        {
            SaveLoad.instance.shopitem_buy[3]--;
            BaseGame.useShild = true;
            GameObject.Find("wall_shild").SendMessage("init");
        }
        autoGuneCount = SaveLoad.instance.chr_skill3_level;
        if (SaveLoad.instance.selectchr == 3 && SaveLoad.instance.selectpet == 9)
        {
            autoGuneCount++;
        }
        // Registers this component in BaseGame, because many methods here and elsewhere reach
        // board state through BaseGame.boardcontrol instead of this.
        BaseGame.boardcontrol = gameObject.GetComponent<BoardControl>();

        // Example: localScale 650 by 1000 gives stepX 650/13 = 50 and stepY 1000/25 = 40, so
        // halfStepX is 25 and halfStepY is 20.
        stepX = gameObject.transform.localScale.x / BoardControl.columns;
        stepY = gameObject.transform.localScale.y / rows;
        halfStepX = stepX / 2;
        halfStepY = stepY / 2;
        boardPosition = gameObject.transform.position;
        boardScale = gameObject.transform.localScale;

        // Left edge plus half a cell and top edge minus half a cell give the centre of the
        // top-left cell; with x 0 and width 650 that is -325 + 25 = -300. Z sits one unit past the
        // board.
        startPosition = new Vector3(boardPosition.x - boardScale.x / 2 + halfStepX, boardPosition.y + boardScale.y / 2 - halfStepY, boardPosition.z + 1);
        generalScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_effecttype = Definition_DataType.BONUS_EFFECT.NULL;

        // GameObject.Find returns null when no object has the name, so GetComponent would then
        // throw; these scene objects must exist before Local_Start runs.
        showtime_effect = GameObject.Find("10_showtime_effect").GetComponent<tk2dSprite>();
        ani_bonuseffect1 = GameObject.Find("20_bonus_effect").GetComponent<tk2dSpriteAnimator>();
        ani_bonuseffect2 = GameObject.Find("30_bonus_shoot_effect").GetComponent<tk2dSpriteAnimator>();
        
        // For levels 5 and below the wall shield is also initialised and sent a time of 30 through
        // SendMessage.
        if (SaveLoad.instance.Get_Level() <= 5) {
            GameObject.Find("wall_shild").SendMessage("initShild");
            GameObject.Find("wall_shild").SendMessage("setTime", 30);
        }
    }

    /// <summary>
    /// The y of the board anchor is forced to 50 whatever the transform's y, and the x, z and scale
    /// come from the values captured in Local_Start. It stores a centre for each of the 13 × 25 =
    /// 325 cells; for column 2, row 3 that is x = startX + 2·stepX and y = startY − 3·stepY.
    /// </summary>
    public void Set_GridPositions()
    {
        boardPosition = gameObject.transform.position;
        boardPosition = new Vector3(gameObject.transform.position.x, 50, gameObject.transform.position.z);
        startPosition = new Vector3(boardPosition.x - boardScale.x / 2 + halfStepX, boardPosition.y + boardScale.y / 2 - halfStepY, boardPosition.z + 1);

        float x = 0f;
        float y = 0f;

        for (int i = 0; i < BoardControl.columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                x = startPosition.x + (i * stepX);
                y = startPosition.y - (j * stepY);
                GridPositions.SetPosition(i, j, x, y);
            }
        }
    }

    /// <summary>
    /// Destroys every block object in both lists and every ball, then nulls the tile lists. Because
    /// init_Data only rebuilds when PlayingTiles is null, this is what lets the next init_Data
    /// create a fresh pool. itemEmptyList is not touched here.
    /// </summary>
    public void Clear_Data()
    {
        if (PlayingTiles != null)
        {
            foreach (Definition_DataType.PlayingTile tile in PlayingTiles)
            {
                if (tile.Tile != null)
                    UnityEngine.Object.Destroy(tile.Tile);
                tile.Tile = null;
            }
            PlayingTiles = null;
        }

        if (EmptyTiles != null)
        {
            foreach (Definition_DataType.PlayingTile tile in EmptyTiles)
            {
                if (tile.Tile != null)
                    UnityEngine.Object.Destroy(tile.Tile);
                tile.Tile = null;
            }
            EmptyTiles = null;
        }

        deleteBallList();
        ballList = null;
    }
    /// <summary>
    /// Destroys each ball object and empties the list but keeps the list instance; it does nothing
    /// when ballList is null.
    /// </summary>
    private void deleteBallList()
    {
        if (ballList != null)
        {
            foreach (GameObject ball in ballList)
            {
                if (ball != null)
                    UnityEngine.Object.Destroy(ball);
            }
            ballList.Clear();
        }
    }
    /// <summary>
    /// The pool and lists are built only once per Clear_Data cycle, while the steps after the if
    /// block run on every call. Block_List is indexed by chr_skill5_level − 1, so that level must
    /// be between 1 and the array length (10), or indexing throws.
    /// </summary>
    public void init_Data()
    {
        if (PlayingTiles == null)
        {
            Set_GridPositions();
            PlayingTiles = new List<Definition_DataType.PlayingTile>();
            EmptyTiles = new List<Definition_DataType.PlayingTile>();
            ballList = new List<GameObject>();
            for (int i = 0; i < 100; i++)
            {
                GameObject newObject = Instantiate(Block_List[SaveLoad.instance.chr_skill5_level - 1]) as GameObject;
                newObject.name = "block_" + i;
                newObject.tag = "block_obj";
                // Every pooled block starts as BLUE, parented under ParentGameObject and inactive.
                EmptyTiles.Add(new Definition_DataType.PlayingTile(newObject, Definition_DataType.BLOCK_KIND.BLUE));
                EmptyTiles[i].Tile.transform.localScale = generalScale;
                EmptyTiles[i].Tile.transform.parent = ParentGameObject.transform;
                EmptyTiles[i].blockScript.Set_Active(false);
            }
            
            // A new item list is filled with item_Maxcount prebuilt objects.
            // Set_GameItemState(NULL) first records NULL as the current item state.
            itemEmptyList = new List<Definition_DataType.ItemTile>();
            item_Maxcount = 1;
            Set_GameItemState(Definition_DataType.ITEM_KIND.NULL);

            itemEmptyList.Clear();
            for (int i = 0; i < item_Maxcount; i++)
            {
                Instantiate_Gameitem(i);
            }
            
            // At most 10 balls; deleteBallList here runs on the list that was just created and is
            // still empty.
            ball_maxcount = 10;
            deleteBallList();
        }
        // These lines run on every call, even when the pool already exists.
        BaseGame.bBlockBreak = true;
        m_chr = SaveLoad.instance.selectchr;
        if (BaseGame.petscript != null)
            BaseGame.petscript.resetBomb();
    }
    //
    //************** 보드 초기화 *****************************
    //
    public void Init_BoardValue()
    {
        Set_HammerEffect(false);
        Init_TileMoveSpeed(true);
        Init_Ball();
        Init_GameItem();
        BaseGame.bIsPayReset = false;
    }

    /// <summary>
    /// bIsReset is set before Init_Ball so Init_Ball always takes its ball-creating branch and
    /// never spends an angry hunter item. That first ball is what Add_MyBall copies, so a paid
    /// reset ends with 1 + 4 = 5 balls, with the flag alternating true, false.
    /// </summary>
    public void Reset_BoardValue()
    {
        Set_HammerEffect(false);
        BaseGame.bIsReset = true;
        Init_Ball();

        if (BaseGame.bIsPayReset)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i % 2 == 0)
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                else
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, false);
            }
        }
    }

    /// <summary>
    /// Same as Reset_BoardValue, but the four extra balls are always added.
    /// </summary>
    public void Reset_BoardValue_PetStar()
    {
        Set_HammerEffect(false);
        BaseGame.bIsReset = true;
        Init_Ball();

        for (int i = 0; i < 4; i++)
        {
            if (i % 2 == 0)
                Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
            else
                Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, false);
        }
    }

    /// <summary>
    /// Tile stepping runs at the physics rate, while ball speed and the hammer fade run in Update
    /// at the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        Update_TilePosition();
    }
    private void Update() {
        // When the fireball count is not 1, the game is in the GAME state and purchased stock in
        // shopitem_buy[1] remains, one unit is spent and FIRE is applied. Setting the count to 1
        // stops this from repeating on the next frame.
        if (BaseGame.GetFireball_count() != 1)
        {
            if (0 < SaveLoad.instance.shopitem_buy[1] && BaseGame.game_state == Definition_DataType.GAME_STATE.GAME)
            {
                BaseGame.SetFireball_count(1);
                SaveLoad.instance.shopitem_buy[1]--;
                Set_ItemFire();
            }
        }

        Update_HammerEffect();
        Update_BallSpeed();

        // Once the START clip "bonus_effect_3" has finished, the collected letters are cleared and
        // the show-time tween begins.
        if (isBonusEffect && m_effecttype == Definition_DataType.BONUS_EFFECT.START) {
            if (!ani_bonuseffect1.IsPlaying("bonus_effect_3")) {
                Clear_BonusItem();
                Effect_Change_State(Definition_DataType.BONUS_EFFECT.SHOWTIME_IN);
            }
        }
    }
    /// <summary>
    /// Runs only in the GAME state, unpaused, with GetPlayBlockBreak() above 0. The counter must
    /// pass 300, so speed rises by 1 every 301 frames up to a cap of 100; starting from 0, it
    /// reaches 10 after 3010 frames.
    /// </summary>
    void Update_BallSpeed()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
            return;
        if (BaseGame.GetPlayBlockBreak() <= 0)
            return;

        m_ballTime++;
        if (m_ballTime > m_ballMaxTime)
        {
            m_ballTime = 0;
            m_ballSpeed += 1;

            if (m_ballSpeed > 100)
            {
                m_ballSpeed = 100;
            }
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not skip entries. With _isall every tile is deactivated and
    /// sent back to the pool; otherwise only tiles that are already inactive go back, and then the
    /// current wave is checked.
    /// </summary>
    public void Break_BoardTile(bool _isall)
    {
        int i;
        for (i = PlayingTiles.Count - 1; i >= 0; i--)
        {
            if (_isall)
            {
                PlayingTiles[i].blockScript.Set_Active(false);
                EmptyTiles.Add(PlayingTiles[i]);
                PlayingTiles.RemoveAt(i);
            }
            else
            {
                if (!PlayingTiles[i].blockScript.Get_Active())
                {
                    EmptyTiles.Add(PlayingTiles[i]);
                    PlayingTiles.RemoveAt(i);
                }
            }
        }
        if (!_isall)
            Util_Game.Check_CurrentWavetile();
    }
    #endregion

    #region tile_move

    /// <summary>
    /// Resets the step counter and stops the tiles.
    /// </summary>
    private void Init_TileMoveSpeed(Boolean isSetMaxCount)
    {
        tile_moveCount = 0;
        Set_TileMoveState(Definition_DataType.TILE_SPEED_STATE.STOP);
    }

    /// <summary>
    /// FAST enables stepping with a threshold of 1 and STOP disables it. Any other state is only
    /// recorded and leaves istile_moveUpdate as it was.
    /// </summary>
    public void Set_TileMoveState(Definition_DataType.TILE_SPEED_STATE _state)
    {
        tile_movestate = _state;
        switch (_state)
        {
            case Definition_DataType.TILE_SPEED_STATE.FAST:
                tile_moveMaxCount = 1;
                istile_moveUpdate = true;
                break;
            case Definition_DataType.TILE_SPEED_STATE.STOP:
                istile_moveUpdate = false;

                // On STOP, when angry hunter is active outside a bonus event and not during a
                // reset, the board fires fever gune while time remains; when the time is used up
                // it plays ANI4, whose handler ends the sequence.
                if (!bisBonusEvent && !BaseGame.bIsReset && BaseGame.useAngryHunter)
                {
                    if (BaseGame.useAngryHunter_time > 0)
                        Set_ItemGuneFeverMode();
                    else
                        AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.ANI4);
                }
                break;
        }
    }

    /// <summary>
    /// Step size is -1 by default, -6 in FAST, and -50 for a SPEED item push; only active blocks
    /// move.
    /// </summary>
    private void Set_TileMoveNow(bool _isitem)
    {
        float moveSpeed = -1f;

        if (tile_movestate == Definition_DataType.TILE_SPEED_STATE.FAST)
            moveSpeed = -6f;

        if (_isitem)
            moveSpeed = -50f;

        for (int i = 0; i < PlayingTiles.Count; i++)
        {
            if (PlayingTiles[i].blockScript.Get_Active())
                PlayingTiles[i].blockScript.Move_Block(moveSpeed);
        }
    }
    /// <summary>
    /// Makes two passes: the first counts active breakable blocks, the second copies their x
    /// values. Random.Range with int bounds excludes the upper bound, so the index is 0 to count−1.
    /// It returns 0 when no block qualifies, which a caller cannot tell apart from a block at x 0.
    /// </summary>
    public float GetRandomLineX()
    {
        int i;
        int count = 0;
        for (i = 0; i < PlayingTiles.Count; i++)
        {
            if (PlayingTiles[i].blockScript.Get_Active() && PlayingTiles[i].blockScript.MyType != Definition_DataType.BLOCK_KIND.NOBREAK)
                count++;
        }
        if (count == 0)
            return 0f;

        float[] positions = new float[count];
        int index = 0;
        for (i = 0; i < PlayingTiles.Count; i++)
        {
            if (PlayingTiles[i].blockScript.Get_Active() && PlayingTiles[i].blockScript.MyType != Definition_DataType.BLOCK_KIND.NOBREAK)
                positions[index++] = PlayingTiles[i].Tile.transform.position.x;
        }
        float x = positions[UnityEngine.Random.Range(0, count)];
        positions = null;
        return x;
    }
    /// <summary>
    /// tile_moveCount is not reset here, so once it passes the threshold every later FixedUpdate
    /// steps the tiles until Init_TileMoveSpeed resets it. With FAST (threshold 1) the first call
    /// does not step and the second and later calls do.
    /// </summary>
    private void Update_TilePosition()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause || !istile_moveUpdate)
            return;

        if (tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP)
        {
            tile_moveCount++;
            if (tile_moveCount > tile_moveMaxCount)
                Set_TileMoveNow(false);
        }
    }
    #endregion

    #region Gune

    /// <summary>
    /// Triggers the gune only when it is idle, the game is in the GAME state and no bonus stage is
    /// running.
    /// </summary>
    public void Auto_gune()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
            return;

        gune_script cs = GameObject.Find("01_gune_animation").GetComponent<gune_script>();
        if (cs.Get_State() != Definition_DataType.GUNE_STATE.NULL || bisBonusStage)
            return;

        cs.Set_AutoAction();
    }
    /// <summary>
    /// During a bonus stage the action is free. Otherwise it needs a free gune charge or purchased
    /// stock in shopitem_buy[3]; the free charge is used first (set to 0) before one purchased unit
    /// is spent.
    /// </summary>
    public void Set_ItemGune()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
            return;

        gune_script cs = GameObject.Find("01_gune_animation").GetComponent<gune_script>();
        if (cs.Get_State() != Definition_DataType.GUNE_STATE.NULL)
            return;

        if (bisBonusStage) {
            cs.Set_Action();
            return;
        }
        if (SaveLoad.instance.shopitem_buy[3] + BaseGame.Getgune_count() > 0)
        {
            cs.Set_Action();
            if (!bisBonusStage)
            {
                if (BaseGame.Getgune_count() > 0)
                {
                    BaseGame.Setgune_count(0);
                }
                else
                {
                    SaveLoad.instance.shopitem_buy[3]--;
                }
            }
            BaseGame.gamecontrol.Update_GuneItemCount();
        }
    }

    /// <summary>
    /// Acts only during a bonus stage or while angry hunter has time left, and passes the number of
    /// board tiles to the gune.
    /// </summary>
    public void Set_ItemGuneFeverMode()
    {
        if (bisBonusStage || (BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0))
        {
            gune_script cs = GameObject.Find("01_gune_animation").GetComponent<gune_script>();
            cs.Set_ActionFever(PlayingTiles.Count);
        }
    }

    #endregion

    #region item
    /// <summary>
    /// Counts every entry in PlayingTiles, active or not, and counts TWOBLOCK tiles twice; three
    /// tiles with one TWOBLOCK give 4.
    /// </summary>
    public int getTileCount()
    {
        int count = 0;
        foreach (Definition_DataType.PlayingTile p in PlayingTiles) {
            count++;
            if (p.blockScript.MyType == Definition_DataType.BLOCK_KIND.TWOBLOCK) {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Iterates backwards because RemoveGameitem removes each entry from itemEmptyList, which
    /// leaves the list empty afterward.
    /// </summary>
    public void Init_GameItem()
    {
        for (int i = itemEmptyList.Count - 1; i >= 0; i--)
        {
            itemEmptyList[i].itemScript.Set_Active(false);
            RemoveGameitem(itemEmptyList[i].itemScript.gameObject);
        }
        Set_GameItemState(Definition_DataType.ITEM_KIND.NULL);
    }
    /// <summary>
    /// NULL creates nothing. The new object is added at the end of the list, so the last entry is
    /// the one configured.
    /// </summary>
    public void Create_GameItem(Definition_DataType.ITEM_KIND _kind, Vector3 _position)
    {
        if (_kind == Definition_DataType.ITEM_KIND.NULL)
            return;

        Instantiate_Gameitem(itemEmptyList.Count);
        itemEmptyList[itemEmptyList.Count - 1].itemScript.Set_ItemCreate(_kind, _position);
    }

    /// <summary>
    /// _index must equal the list count before the add, so that it points at the entry just added.
    /// </summary>
    private void Instantiate_Gameitem(int _index)
    {
        Definition_DataType.ItemTile itemtile;
        GameObject Itemobj = Instantiate(Item_Prefabs) as GameObject;
        itemtile = new Definition_DataType.ItemTile(Itemobj, Definition_DataType.ITEM_KIND.NULL);
        itemEmptyList.Add(itemtile);

        itemEmptyList[_index].Itemobj.transform.parent = ParentGameObject.transform;
    }

    /// <summary>
    /// Finds the entry holding this object by linear search, then destroys it and removes it.
    /// Returning at once avoids continuing a foreach over a list that has just changed; null or
    /// unknown objects are ignored.
    /// </summary>
    public void RemoveGameitem(GameObject p)
    {
        if (p == null)
            return;

        foreach (Definition_DataType.ItemTile item in itemEmptyList)
        {
            if (item.Itemobj == p)
            {
                Destroy(item.Itemobj);

                itemEmptyList.Remove(item);
                return;
            }
        }
    }
    /// <summary>
    /// Each pass removes one entry other than p and then restarts the foreach, until one entry is
    /// left. If p is not in the list, one arbitrary item is the one that remains.
    /// </summary>
    public void RemoveAllGameItemExceptOne(GameObject p)
    {
        while (itemEmptyList.Count > 1)
        {
            foreach (Definition_DataType.ItemTile item in itemEmptyList)
            {
                if (item.Itemobj != p)
                {
                    Destroy(item.Itemobj);

                    itemEmptyList.Remove(item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Persistent kinds replace item_state and store the old one in item_restate; instant pickups
    /// (coins, hearts, bonus letters, dia coins) leave item_state alone. After the effect is
    /// applied, leaving FIRE turns fire off. Example: FIRE, then a LARGE pickup, sets restate to
    /// FIRE, fire control off, and item_state to NULL.
    /// </summary>
    public void Set_GameItemState(Definition_DataType.ITEM_KIND _kind)
    {
        int petcoin_level = 0;
        int selectpet = SaveLoad.instance.selectpet;

        //setting item
        if (_kind != Definition_DataType.ITEM_KIND.COIN &&
             _kind != Definition_DataType.ITEM_KIND.HEART_SMALL &&
             _kind != Definition_DataType.ITEM_KIND.HEART_BIG &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_1 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_2 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_3 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_4 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_5 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_6 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_7 &&
             _kind != Definition_DataType.ITEM_KIND.BONUS_8 &&
             _kind != Definition_DataType.ITEM_KIND.COIN_DIA
             )
        {
            item_restate = item_state;
            item_state = _kind;
        }


        switch (_kind)
        {
            case Definition_DataType.ITEM_KIND.FIRE:
                // During a bonus event these four effects are skipped, but item_state has already
                // been updated above.
                if (BaseGame.boardcontrol.bisBonusEvent)
                    break;
                Set_FireBallControl(true);
                BaseGame.barscript.Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.CURRENT);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_FIRE);
                break;
            case Definition_DataType.ITEM_KIND.GUNE:
                if (BaseGame.boardcontrol.bisBonusEvent)
                    break;
                BaseGame.padgunescript.Set_ActivePadGune(true);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_GUNE);
                break;
            case Definition_DataType.ITEM_KIND.MAGNETIC:
                if (BaseGame.boardcontrol.bisBonusEvent)
                    break;
                BaseGame.barscript.Set_Magnetic(true);
                BaseGame.barscript.Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.CURRENT);
                break;
            case Definition_DataType.ITEM_KIND.MULTY:
                if (BaseGame.boardcontrol.bisBonusEvent)
                    break;
                Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, false);

                BaseGame.barscript.Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.CURRENT);
                break;
            case Definition_DataType.ITEM_KIND.LARGE:
                BaseGame.barscript.Set_BarState(Definition_DataType.BAR_TYPE.LARGE, Definition_DataType.BAR_STATE.CURRENT);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_LONGPAD);
                break;
            case Definition_DataType.ITEM_KIND.SMALL:
                BaseGame.barscript.Set_BarState(Definition_DataType.BAR_TYPE.SMALL, Definition_DataType.BAR_STATE.CURRENT);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_SHORTPAD);
                break;
            // Gives tiles a single -50 push, and only while they are not stopped.
            case Definition_DataType.ITEM_KIND.SPEED:
                if (BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP)
                    Set_TileMoveNow(true);
                break;
            case Definition_DataType.ITEM_KIND.HAMMER:
                Set_HammerEffect(true);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_HAMMER);
                break;


            case Definition_DataType.ITEM_KIND.COIN:
                // Only pet 19 gets a bonus value, taken from its stat at the current pet level; it
                // drives the score animation further down.
                if (selectpet == 19)
                {
                    petcoin_level = (int)DataManager.instance.Get_PetStat(selectpet, SaveLoad.instance.pet_level[selectpet]);
                }

                BaseGame.gamecontrol.Set_PlusGameGold(DataManager.instance.get_Coin());
                BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_COIN);
                BaseGame.barscript.GetCoinEff();
                break;

            case Definition_DataType.ITEM_KIND.HEART_SMALL:
                BaseGame.gamecontrol.Set_PlusHP(DataManager.instance.get_SmallHP());
                // Character 1 with pet 5 gets 5 extra HP on each heart pickup.
                if (m_chr == 1 && SaveLoad.instance.selectpet == 5) {
                    BaseGame.gamecontrol.Set_PlusHP(5);
                }
                BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_COIN);
                break;
            case Definition_DataType.ITEM_KIND.HEART_BIG:
                BaseGame.gamecontrol.Set_PlusHP(DataManager.instance.get_LargeHP());
                if (m_chr == 1 && SaveLoad.instance.selectpet == 5) {
                    BaseGame.gamecontrol.Set_PlusHP(5);
                }
                BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_COIN);
                break;
            case Definition_DataType.ITEM_KIND.BONUS_1:
            case Definition_DataType.ITEM_KIND.BONUS_2:
            case Definition_DataType.ITEM_KIND.BONUS_3:
            case Definition_DataType.ITEM_KIND.BONUS_4:
            case Definition_DataType.ITEM_KIND.BONUS_5:
            case Definition_DataType.ITEM_KIND.BONUS_6:
            case Definition_DataType.ITEM_KIND.BONUS_7:
            case Definition_DataType.ITEM_KIND.BONUS_8:
                // Each letter pickup adds 40 score. Character 5 with skill4 level above 1 also
                // shows a score popup 45 units above the mover bar.
                BaseGame.gamecontrol.Set_PlusGameScore(40);
                
                if (m_chr == 5 && SaveLoad.instance.chr_skill4_level[5] > 1) {
                    GameObject bar = GameObject.Find("mover_bar");
                    Vector3 scorePos = new Vector3(bar.transform.localPosition.x, bar.transform.localPosition.y + 45, bar.transform.localPosition.z - 100);
                    bar.GetComponent<bar_script>().AddScoreAni(DataManager.instance.get_AlphabetAddScore(SaveLoad.instance.chr_skill4_level[5]), scorePos);
                }
                break;
            // The dia coin tier depends on the wave: above 6 gives tier 2, 4 to 6 gives tier 1,
            // and lower gives tier 0. Wave 5 gives get_DiaCoin(1).
            case Definition_DataType.ITEM_KIND.COIN_DIA:
                if (BaseGame.GetPlaywavelevel() > 6)
                    BaseGame.gamecontrol.Set_PlusGameGold(DataManager.instance.get_DiaCoin(2));
                else if (BaseGame.GetPlaywavelevel() > 3)
                    BaseGame.gamecontrol.Set_PlusGameGold(DataManager.instance.get_DiaCoin(1));
                else
                    BaseGame.gamecontrol.Set_PlusGameGold(DataManager.instance.get_DiaCoin(0));

                BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_COIN);
                BaseGame.barscript.GetCoinEff();

                if (selectpet == 19)
                {
                    petcoin_level = (int)DataManager.instance.Get_PetStat(selectpet, SaveLoad.instance.pet_level[selectpet]);
                }
                break;

            case Definition_DataType.ITEM_KIND.SHILD:
                GameObject.Find("wall_shild").SendMessage("initShild");
                break;
        }

        if (item_state != Definition_DataType.ITEM_KIND.FIRE)
        {
            if (item_restate == Definition_DataType.ITEM_KIND.FIRE)
            {
                Set_FireBallControl(false);
                BaseGame.boardcontrol.item_state = Definition_DataType.ITEM_KIND.NULL;
            }
        }

        // Positive only after pet 19 picks up a coin or dia coin. A score popup is shown above the
        // pet, and the coin clip plays unless it is already running, with the pet's own renderer
        // hidden until CoinAni_CompleteDelegate shows it again.
        if (petcoin_level > 0)
        {
            tk2dSprite petSprite = GameObject.Find("mover_pet").GetComponent<tk2dSprite>();
            Vector3 scorePos = new Vector3(petSprite.transform.localPosition.x, petSprite.transform.localPosition.y + 45, petSprite.transform.localPosition.z - 100);
            BaseGame.barscript.AddScoreAni(petcoin_level, scorePos);

            //pet coin ani add
            tk2dAnimatedSprite coinpanisprite = GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dAnimatedSprite>();
            if (coinpanisprite.IsPlaying("pet_20_ani") == false)
            {
                coinpanisprite.animationCompleteDelegate = CoinAni_CompleteDelegate;
                coinpanisprite.Play("pet_20_ani");
                coinpanisprite.renderer.enabled = true;
                coinpanisprite.transform.localPosition = new Vector3(0f, 5f, coinpanisprite.transform.localPosition.z);
                GameObject petObject = GameObject.Find("mover_pet");
                petObject.renderer.enabled = false;
            }
        }
    }
    /// <summary>
    /// Hides the coin animation and shows the pet's own renderer again.
    /// </summary>
    void CoinAni_CompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        tk2dAnimatedSprite coinpanisprite = GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dAnimatedSprite>();
        coinpanisprite.renderer.enabled = false;

        GameObject petObject = GameObject.Find("mover_pet");
        petObject.renderer.enabled = true;
    }

    /// <summary>
    /// Finds the glass sprite on first use. Turning it on sets alpha 1 and randomly sets FlipX and
    /// FlipY to true; this method never sets them back to false.
    /// </summary>
    private void Set_HammerEffect(Boolean _isset)
    {
        if (game_effect_glass == null)
        {
            game_effect_glass = GameObject.Find("03_game_effect_glass").GetComponent<tk2dSprite>();
        }

        if (_isset)
        {
            hamer_effect_value = 1.0f;

            int flipX = UnityEngine.Random.Range(0, 2);
            int flipY = UnityEngine.Random.Range(0, 2);
            if (flipX != 0)
            {
                game_effect_glass.FlipX = true;
            }
            if (flipY != 0)
            {
                game_effect_glass.FlipY = true;
            }
        }
        else
        {
            hamer_effect_value = 0f;
        }

        game_effect_glass.color = new Color(1.0f, 1.0f, 1.0f, hamer_effect_value);
        ishamer_update = _isset;
    }

    /// <summary>
    /// Lowers alpha by 0.004 per active frame, so a full overlay lasts about 250 frames; once it
    /// drops below 0 the effect turns itself off.
    /// </summary>
    private void Update_HammerEffect()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
            return;

        if (ishamer_update)
        {
            hamer_effect_value -= 0.004f;
            if (hamer_effect_value < 0.0f)
            {
                Set_HammerEffect(false);
            }
            else
            {
                game_effect_glass.color = new Color(1.0f, 1.0f, 1.0f, hamer_effect_value);
            }
        }
    }
    #endregion

    #region ball
    /// <summary>
    /// Also restarts the speed ramp: timer at 0, one step every 301 frames.
    /// </summary>
    public void Set_BallSpeed(int _set)
    {
        m_ballSpeed = _set;
        m_ballTime = 0;
        m_ballMaxTime = 300;
    }
    /// <summary>
    /// With purchased stock in shopitem_buy[7], no active angry hunter and no reset, one unit is
    /// spent, a 5-unit hunter timer starts, the bonus stage flag is set and the data is saved. No
    /// ball is made then; the sequence's COMPLETE step makes it. Otherwise all balls are replaced
    /// by a single ball with index 0.
    /// </summary>
    private void Init_Ball()
    {
        Set_BallSpeed(0);
        if (SaveLoad.instance.shopitem_buy[7] > 0 && !BaseGame.useAngryHunter && !BaseGame.bIsReset)
        {
            BaseGame.useAngryHunter = true;
            BaseGame.useAngryHunter_time = 5;
            SaveLoad.instance.shopitem_buy[7]--;
            AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.START);

            BaseGame.boardcontrol.bisBonusStage = true;
            SaveLoad.instance.Save_Data();
        }
        else
        {
            deleteBallList();
            GameObject Ball = Instantiate(Ball_prefabs) as GameObject;
            Ball.GetComponent<ball_script>().Init_Ball(ballList.Count);
            ballList.Add(Ball);
        }
    }

    /// <summary>
    /// START goes to ANI1; ANI1's clip leads to ANI2 and ANI2's to ANI3, which fires fever gune.
    /// ANI4, reached from STOP once the time runs out, leads to COMPLETE. Assigning
    /// AnimationCompleted replaces any earlier handler, and each handler then unsubscribes itself.
    /// </summary>
    private void AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT state)
    {
        switch (state)
        {
            case Definition_DataType.ANGRYHUNTER_EFFECT.START:
                AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.ANI1);
                break;
            case Definition_DataType.ANGRYHUNTER_EFFECT.ANI1:
                ani_bonuseffect1.Sprite.color = new Color(1f, 1f, 1f, 0f);
                ani_bonuseffect2.Sprite.color = new Color(1f, 1f, 1f, 1f);
                ani_bonuseffect2.Play("angryhunter_effect_1");
                ani_bonuseffect2.AnimationCompleted = AngryHunterAni1_CompleteDelegate;
                break;
            case Definition_DataType.ANGRYHUNTER_EFFECT.ANI2:
                BaseGame.sound.Stop_Loop();
                // The effect is placed lower on taller screens: above 16 gives -570, 16 gives
                // -540, and anything else gives -500.
                if (BaseGame.screenSize > 16)
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -570f, -50f);
                else if (BaseGame.screenSize == 16)
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -540f, -50f);
                else
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -500f, -50f);

                ani_bonuseffect2.Play("bonus_effect_2_1");
                ani_bonuseffect2.AnimationCompleted = AngryHunterAni2_CompleteDelegate;
                break;
            case Definition_DataType.ANGRYHUNTER_EFFECT.ANI3:
                ani_bonuseffect2.Play("bonus_effect_2_3");
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE2);
                Set_ItemGuneFeverMode();
                break;
            case Definition_DataType.ANGRYHUNTER_EFFECT.ANI4:
                ani_bonuseffect2.Play("bonus_effect_2_2");
                ani_bonuseffect2.AnimationCompleted = AngryHunterAni4_CompleteDelegate;
                break;
            // Hides the effect, gives one ball, shows the item button again and clears the hunter
            // flags. If useAngryHunter is still set, four more balls are added (5 in all, within
            // the cap of 10).
            case Definition_DataType.ANGRYHUNTER_EFFECT.COMPLETE:
                ani_bonuseffect2.transform.localPosition = new Vector3(0f, 0f, -50f);
                ani_bonuseffect2.Sprite.color = new Color(1f, 1f, 1f, 0f);
                GameObject Ball = Instantiate(Ball_prefabs) as GameObject;
                Ball.GetComponent<ball_script>().Init_Ball(ballList.Count);
                ballList.Add(Ball);
                BaseGame.gamecontrol.View_ItemButton(true);

                if (BaseGame.useAngryHunter)
                {
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                }

                BaseGame.boardcontrol.bisBonusStage = false;
                BaseGame.useAngryHunter = false;
                ball_count = 0;
                break;
        }
    }
    private void AngryHunterAni1_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.ANI2);
        ani.AnimationCompleted -= AngryHunterAni1_CompleteDelegate;
    }
    private void AngryHunterAni2_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.ANI3);
        ani.AnimationCompleted -= AngryHunterAni2_CompleteDelegate;
    }
    private void AngryHunterAni4_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        AngryHunterEffect(Definition_DataType.ANGRYHUNTER_EFFECT.COMPLETE);
        ani.AnimationCompleted -= AngryHunterAni4_CompleteDelegate;
    }
    private void PangAni_CompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
    }
    //
    //******* ball and item 충돌 그리고 아이템 실행*******
    //
    public void Set_ItemFire()
    {
        Set_GameItemState(Definition_DataType.ITEM_KIND.FIRE);
    }
    public void Set_BallAllRemove()
    {
        deleteBallList();
    }
    public void Set_BallAllStop()
    {

        foreach (GameObject ball in ballList)
        {
            ball.GetComponent<ball_script>().Stop_Ball();
        }
    }
    /// <summary>
    /// The ITEM type spawns at the first ball's position; any other type spawns 1 unit left of and
    /// 55 units above the pet. Both copy the first ball's velocity.
    /// </summary>
    public void Add_MyBall(Definition_DataType.ADDBALL_TYPE _type, bool flag)
    {
        // At ball_maxcount balls (10) no more is added. ballList[0] must exist, because the new
        // ball copies its velocity.
        if (ballList.Count >= ball_maxcount)
            return;

        GameObject obj = Instantiate(Ball_prefabs) as GameObject;

        if (_type == Definition_DataType.ADDBALL_TYPE.ITEM)
            obj.GetComponent<ball_script>().Add_Ball(ballList[0].gameObject.transform.position, ballList[0].GetComponent<ball_script>().Get_Velocity(), flag);
        else
            obj.GetComponent<ball_script>().Add_Ball(new Vector3(BaseGame.petscript.Get_Position().x - 1.0f, BaseGame.petscript.Get_Position().y + 55f, BaseGame.petscript.Get_Position().z), ballList[0].GetComponent<ball_script>().Get_Velocity(), flag);

        ballList.Add(obj);
    }
    /// <summary>
    /// When the last ball is gone, the warning wall is shown, item_state is cleared, the death
    /// sound plays, lives are checked and the device vibrates.
    /// </summary>
    public void Lost_MyBall(GameObject obj)
    {
        BaseGame.boardcontrol.ballList.Remove(obj);
        if (ballList.Count == 0)
        {
            BaseGame.warningwall.Show = true;
            BaseGame.boardcontrol.item_state = Definition_DataType.ITEM_KIND.NULL;
            BaseGame.sound.Play_MultySound(CM_SOUND.SOUDN_DIE);
            BaseGame.gamecontrol.Check_MyLife();
            Util_Game.Play_Vibrate();
        }
    }

    /// <summary>
    /// Fire mode makes the colliders of active breakable blocks into triggers. Turning it off
    /// restores non-trigger colliders on every tile, NOBREAK and inactive ones included.
    /// </summary>
    public void Set_FireBallControl(Boolean _isset)
    {
        //FIRE ITEM
        foreach (GameObject ball in ballList)
        {
            if (_isset)
            {
                ball.GetComponent<ball_script>().Set_State(Definition_DataType.BALL_STATE.FIRE);
            }
            else
            {
                ball.GetComponent<ball_script>().Set_State(Definition_DataType.BALL_STATE.NORMAL);
            }
        }

        for (int i = 0; i < PlayingTiles.Count; i++)
        {
            if (_isset)
            {
                if (PlayingTiles[i].blockScript.Get_Active() && PlayingTiles[i].blockScript.MyType != Definition_DataType.BLOCK_KIND.NOBREAK)
                    PlayingTiles[i].Tile.collider.isTrigger = true;
            }
            else
            {
                PlayingTiles[i].Tile.collider.isTrigger = false;
            }
        }
    }

    #endregion

    #region BonusItemEffect

    /// <summary>
    /// Looks up the eight letter sprites and effect animators by the names "01_alphabet" to
    /// "08_alphabet", hides the letters and marks them uncollected. Only the first 8 of
    /// obj_bonuseffect's 10 slots are filled.
    /// </summary>
    public void Init_BonusItem()
    {
        for (int i = 0; i < 8; i++)
        {
            if (i < 8)
            {
                obj_bonusitem[i] = GameObject.Find("0" + (i + 1) + "_alphabet").GetComponent<tk2dSprite>();
                obj_bonuseffect[i] = GameObject.Find("0" + (i + 1) + "_alphabet_effect").GetComponent<tk2dSpriteAnimator>();
            }

            obj_bonusitem[i].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            bonus_itemIndex[i] = -1;
        }
    }

    /// <summary>
    /// Hides all eight letters and marks them uncollected, without looking the objects up again.
    /// </summary>
    public void Clear_BonusItem()
    {
        for (int i = 0; i < 8; i++)
        {
            obj_bonusitem[i].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            bonus_itemIndex[i] = -1;
        }
    }
    /// <summary>
    /// Records how many balls were in play and removes them all, so the COMPLETE step can restore
    /// the count.
    /// </summary>
    public void Set_Bonus_Event()
    {
        ball_count = ballList.Count;
        deleteBallList();

    }
    /// <summary>
    /// Proceeds only when the state is already START, which is why Check_SetAlphabet sets it first.
    /// It adds HP, records elapsedTime, removes the balls, resets the handler guards and plays the
    /// START clip.
    /// </summary>
    public void Set_BonusItem_Effect()
    {
        if (Get_State() != Definition_DataType.BONUS_EFFECT.START)
            return;
        Old_Hp = 0;
        BaseGame.iShowTimeCount++;
        BaseGame.gamecontrol.Set_PlusHP(DataManager.instance.get_AddShowTimeClearHp());

        Old_Hp = BaseGame.gamecontrol.elapsedTime;
        Set_Bonus_Event();
        bisBonusEvent = true;
        prev_loadlevel = -1;
        m_count1 = m_count2 = m_count3 = 0;


        Effect_Change_State(Definition_DataType.BONUS_EFFECT.START);
    }
    /// <summary>
    /// START is followed, once Update sees its clip end, by SHOWTIME_IN, then SHOWTIME_OUT, then
    /// BOMB. ANI1 leads to ANI2 and then ANI3, where isBonusEffect is cleared; ANI4 leads to
    /// COMPLETE. Callers enter ANI1 and ANI4 directly.
    /// </summary>
    public void Effect_Change_State(Definition_DataType.BONUS_EFFECT _state)
    {
        m_effecttype = _state;

        switch (_state)
        {
            case Definition_DataType.BONUS_EFFECT.START:
                ani_bonuseffect1.Sprite.color = new Color(1f, 1f, 1f, 1f);
                ani_bonuseffect1.Play("bonus_effect_3");
                break;

            case Definition_DataType.BONUS_EFFECT.SHOWTIME_IN:
                showtime_effect.color = new Color(1f, 1f, 1f, 1f);
                // Adds a new TweenScale each time: scale 0.1 to 1 over 0.75 s after a 0.25 s
                // delay. onFinished destroys the tween, so components do not pile up.
                TweenScale showtime_tw_size1 = showtime_effect.gameObject.AddComponent<TweenScale>();
                showtime_tw_size1.from = new Vector3(0.1f, 0.1f, 0.1f);
                showtime_tw_size1.to = new Vector3(1f, 1f, 1f);
                showtime_tw_size1.duration = 0.75f;
                showtime_tw_size1.delay = 0.25f;
                showtime_tw_size1.method = UITweener.Method.BounceIn;
                showtime_tw_size1.onFinished = delegate(UITweener tween)
                {
                    Destroy(tween);
                    showtime_effect.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    ShowTime_Effect_In();
                };

                BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_SHOWTIME);
                break;
            case Definition_DataType.BONUS_EFFECT.SHOWTIME_OUT:
                TweenScale showtime_tw_size2 = showtime_effect.gameObject.AddComponent<TweenScale>();
                showtime_tw_size2.from = new Vector3(1f, 1f, 1f);
                showtime_tw_size2.to = new Vector3(0.1f, 0.1f, 0.1f);
                showtime_tw_size2.duration = 0.75f;
                showtime_tw_size2.delay = 0.25f;
                showtime_tw_size2.method = UITweener.Method.BounceOut;
                showtime_tw_size2.onFinished = delegate(UITweener tween)
                {
                    Destroy(tween);
                    showtime_effect.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    showtime_effect.color = new Color(1f, 1f, 1f, 0f);
                    ShowTime_Effect_Out();
                };

                break;
            case Definition_DataType.BONUS_EFFECT.BOMB:
                BaseGame.petscript.Set_WaponState(true, false);
                break;
            case Definition_DataType.BONUS_EFFECT.ANI1:
                ani_bonuseffect1.Sprite.color = new Color(1f, 1f, 1f, 0f);
                ani_bonuseffect2.Sprite.color = new Color(1f, 1f, 1f, 1f);
                ani_bonuseffect2.Play("bonus_effect_1");
                ani_bonuseffect2.AnimationCompleted = Ani1_CompleteDelegate;

                BaseGame.sound.Play_Loop(CM_SOUND.SFX_BEAR2);
                Set_LightEffect();

                break;
            case Definition_DataType.BONUS_EFFECT.ANI2:
                BaseGame.sound.Stop_Loop();

                if (BaseGame.screenSize > 16)
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -570f, -50f);
                else if (BaseGame.screenSize == 16)
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -540f, -50f);
                else
                    ani_bonuseffect2.transform.localPosition = new Vector3(0f, -500f, -50f);

                ani_bonuseffect2.Play("bonus_effect_2_1");
                ani_bonuseffect2.AnimationCompleted = Ani2_CompleteDelegate;

                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE2);
                break;
            case Definition_DataType.BONUS_EFFECT.ANI3:
                ani_bonuseffect2.Play("bonus_effect_2_3");
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE2);

                Set_ItemGuneFeverMode();
                isBonusEffect = false;
                break;
            case Definition_DataType.BONUS_EFFECT.ANI4:
                ani_bonuseffect2.Play("bonus_effect_2_2");
                ani_bonuseffect2.AnimationCompleted = Ani3_CompleteDelegate;
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BEARGUNE2);
                break;

            case Definition_DataType.BONUS_EFFECT.COMPLETE:
                ani_bonuseffect2.transform.localPosition = new Vector3(0f, 0f, -50f);
                ani_bonuseffect2.Sprite.color = new Color(1f, 1f, 1f, 0f);
                m_effecttype = Definition_DataType.BONUS_EFFECT.NULL;

                Reset_LightEffect();

                GameObject Ball = Instantiate(Ball_prefabs) as GameObject;
                Ball.GetComponent<ball_script>().Init_Ball(ballList.Count);
                ballList.Add(Ball);

                // Adds ball_count − 1 balls to the new one; a saved count of 3 gives 1 + 2 = 3,
                // and 0 or 1 gives one ball. Add_MyBall still applies the cap of 10.
                while (ball_count > 1)
                {
                    Add_MyBall(Definition_DataType.ADDBALL_TYPE.ITEM, true);
                    ball_count--;
                }
                ball_count = 0;

                BaseGame.gamecontrol.View_ItemButton(true);

                break;
        }
    }

    /// <summary>
    /// Hides the four background light renderers turned on by Set_LightEffect.
    /// </summary>
    private void Reset_LightEffect()
    {
        MeshRenderer light1 = GameObject.Find("05_background_light1").GetComponent<MeshRenderer>();
        MeshRenderer light2 = GameObject.Find("06_background_light2").GetComponent<MeshRenderer>();
        MeshRenderer light3 = GameObject.Find("07_background_light3").GetComponent<MeshRenderer>();
        MeshRenderer light4 = GameObject.Find("08_background_light4").GetComponent<MeshRenderer>();

        light1.enabled = false;
        light2.enabled = false;
        light3.enabled = false;
        light4.enabled = false;

    }
    /// <summary>
    /// Shows the four background light renderers during the ANI1 bonus clip.
    /// </summary>
    private void Set_LightEffect()
    {
        MeshRenderer light1 = GameObject.Find("05_background_light1").GetComponent<MeshRenderer>();
        MeshRenderer light2 = GameObject.Find("06_background_light2").GetComponent<MeshRenderer>();
        MeshRenderer light3 = GameObject.Find("07_background_light3").GetComponent<MeshRenderer>();
        MeshRenderer light4 = GameObject.Find("08_background_light4").GetComponent<MeshRenderer>();

        light1.enabled = true;
        light2.enabled = true;
        light3.enabled = true;
        light4.enabled = true;
    }

    /// <summary>
    /// Called from the SHOWTIME_IN tween's onFinished and moves straight on to SHOWTIME_OUT.
    /// </summary>
    private void ShowTime_Effect_In()
    {
        BaseGame.boardcontrol.Effect_Change_State(Definition_DataType.BONUS_EFFECT.SHOWTIME_OUT);
    }
    private void ShowTime_Effect_Out()
    {
        BaseGame.sound.Stop_Loop();
        BaseGame.boardcontrol.Effect_Change_State(Definition_DataType.BONUS_EFFECT.BOMB);
    }

    /// <summary>
    /// Only the first completion in each bonus event moves the chain forward; m_count1 to m_count3
    /// are reset in Set_BonusItem_Effect.
    /// </summary>
    private void Ani1_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        if (m_count1 < 1)
        {
            Effect_Change_State(Definition_DataType.BONUS_EFFECT.ANI2);
            ani.AnimationCompleted -= Ani1_CompleteDelegate;
        }
        m_count1++;
    }
    private void Ani2_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        if (m_count2 < 1)
        {
            Effect_Change_State(Definition_DataType.BONUS_EFFECT.ANI3);
            ani.AnimationCompleted -= Ani2_CompleteDelegate;
        }
        m_count2++;

    }
    private void Ani3_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        if (m_count3 < 1)
        {
            Effect_Change_State(Definition_DataType.BONUS_EFFECT.COMPLETE);
            ani.AnimationCompleted -= Ani3_CompleteDelegate;
        }
        m_count3++;
    }
    #endregion


    public Definition_DataType.BONUS_EFFECT Get_State() { return m_effecttype; }
    public Boolean Check_GetAlphabet(int index)
    {
        if (bonus_itemIndex[index] == 1)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// True when exactly 7 of the 8 letters are collected and the given slot is the missing one;
    /// with slots 0 to 6 collected, index 7 returns true.
    /// </summary>
    public Boolean Check_LastAlphabet(int index)
    {
        var count = 0;
        for (int i = 0; i < 8; ++i)
        {
            if (bonus_itemIndex[i] == 1)
            {
                count++;
            }
        }
        if (count == 7 && bonus_itemIndex[index] != 1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Once all eight are collected and no bonus effect is running, the state is set to START
    /// before Set_BonusItem_Effect, because that method returns unless START is already set.
    /// isBonusEffect is set last, which turns on Update's watch of the START clip.
    /// </summary>
    public void Check_SetAlphabet(int index)
    {
        if (bonus_itemIndex[index] != 1)
            bonus_itemIndex[index] = 1;

        var count = 0;
        for (int i = 0; i < 8; ++i)
        {
            if (bonus_itemIndex[i] == 1)
                count++;
        }

        if (count == 8 && !BaseGame.boardcontrol.isBonusEffect)
        {
            BaseGame.boardcontrol.bisBonusEvent = true;
            BaseGame.boardcontrol.m_effecttype = Definition_DataType.BONUS_EFFECT.START;
            BaseGame.boardcontrol.Set_BonusItem_Effect();
            BaseGame.boardcontrol.isBonusEffect = true;
        }
    }

    /// <summary>
    /// Shows the letter unless a bonus event is running, removes falling copies of it, and hides
    /// all letters once the eighth is held. This method only reads bonus_itemIndex;
    /// Check_SetAlphabet is what marks slots.
    /// </summary>
    public void Set_BonusAlphabet(int index)
    {
        var count = 0;

        if (!BaseGame.boardcontrol.bisBonusEvent)
            obj_bonusitem[index].color = new Color(1f, 1f, 1f, 1f);

        for (int i = itemEmptyList.Count - 1; i >= 0; i--)
        {
            // Removes every falling item of this letter, so the letter cannot be picked up twice.
            // Slot 4 is BONUS_5 (7); the other slots are kind value 12 + slot.
            if (itemEmptyList[i].itemScript.itemtype == (index == 4 ? Definition_DataType.ITEM_KIND.BONUS_5 : (Definition_DataType.ITEM_KIND)(index + 12)))
            {
                itemEmptyList[i].itemScript.Set_Active(false);
                RemoveGameitem(itemEmptyList[i].itemScript.gameObject);
            }
        }

        for (int i = 0; i < 8; ++i)
        {
            if (bonus_itemIndex[i] == 1)
                count++;
        }

        if (count == 8 && !BaseGame.boardcontrol.isBonusEffect)
        {
            for (int i = 0; i < 8; ++i)
            {
                obj_bonusitem[i].color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Calls Break_Block with the BONUS effect on each board tile, from last to first.
    /// </summary>
    public void Set_Bonus_Break(bool _isall)
    {
        int i;
        for (i = PlayingTiles.Count - 1; i >= 0; i--)
        {
           PlayingTiles[i].blockScript.Break_Block(true, PlayingTiles[i].blockScript.gameObject.transform.position, EFFECT_BLOCK.BONUS);
        }
    }

}
