/*
 * Drives a companion pet that accompanies the player's bar. It loads the chosen pet kind's sprites
 * and animations, moves it through a state machine of entry, idle, wander and attack states, and
 * launches its weapon at the board. Set_PetCreate must run before the other methods, because it
 * caches the animator, weapon sprites, colliders and effect sprites they use; resetBomb fetches
 * its own subset. State changes come from three sources: the per-frame timers called from Update,
 * the onFinished callbacks of the TweenPosition components that Set_StateAction adds for each
 * movement, and the tk2d clip-completion and frame-event callbacks. Every weapon flight ends in
 * Set_DestroyWapen, which starts a two-frame countdown after which Update_DestroyWapen hides the
 * weapon and turns its colliders off.
 */
using UnityEngine;

public class pet_script : MonoBehaviour
{
    /// <summary>
    /// Whether the pet is placed near the player. Only Set_Active writes it, and Get_Active reads
    /// it.
    /// </summary>
    private bool isActive; //
    /// <summary>
    /// The current state. Set_StateAction writes it before doing anything else, and the Update
    /// timers, tween callbacks and clip callbacks switch on it to pick the next state.
    /// </summary>
    private Definition_DataType.PET_STATE pet_state; //펫의 상태
    /// <summary>
    /// The kind chosen in Set_PetCreate. NULL parks the pet, and the kind switch in Set_StateAction
    /// then leaves every state change as a bare assignment.
    /// </summary>
    private Definition_DataType.PET_KIND pet_type; //펫의 종류
    /// <summary>
    /// Portrait sprite, set from the kind's sprite collection in Set_PetCreate and slid by the
    /// ACTION1/ACTION2 block in Set_StateAction.
    /// </summary>
    private tk2dSprite pet_uisprite;
    /// <summary>
    /// Main projectile. It is shown by setting alpha to 1 and hidden by setting alpha to 0; the
    /// rabbit branches also switch its renderer off.
    /// </summary>
    private tk2dSprite pet_waponsprite; //펫의 무기(폭탄)
    /// <summary>
    /// The two extra projectiles only fly in a bonus-event launch that the pet did not fire;
    /// otherwise they just stay transparent.
    /// </summary>
    private tk2dSprite pet_waponsprite1; //펫의 무기(폭탄)
    private tk2dSprite pet_waponsprite2; //펫의 무기(폭탄)
    /// <summary>
    /// The three bomb colliders get a radius of 35, or 50 with the drink item, at creation, and 50
    /// once any weapon finishes. Each bomb effect is placed at its own collider's transform.
    /// </summary>
    private SphereCollider pet_bombCollider;
    private SphereCollider pet_bombCollider1;
    private SphereCollider pet_bombCollider2;
    /// <summary>
    /// Enabled while a rabbit shot is in flight. Its radius is 10, or 20 with the drink item.
    /// </summary>
    private SphereCollider pet_lineCollider;
    private tk2dSpriteAnimator pet_animSprite;
    /// <summary>
    /// Bird-only effect sprite, shown while ACTION3 runs and hidden by IDLE, ACTION4 and
    /// Set_Active.
    /// </summary>
    private tk2dSprite pet4_effect;
    /// <summary>
    /// Mole-only sprite. READY1 places it at the mole's destination, and READY2 hides it again.
    /// </summary>
    private tk2dSprite pet_afterimage;
    private Vector3 myPosition;
    /// <summary>
    /// Gate for the portrait slide in Set_StateAction. Set_Active clears it and
    /// Complete_UIspriteMove sets it.
    /// </summary>
    private bool isuisprite;
    /// <summary>
    /// When true, Set_EndState sends any of the four kinds straight to ACTION1. Init_InvokeValue is
    /// the only method that writes it.
    /// </summary>
    private bool isinvoke;
    /// <summary>
    /// Seconds spent in IDLE or MOVE during play, compared against pet_invoke_Maxcount in
    /// Update_invoke. Every Init_InvokeValue call sets it back to zero.
    /// </summary>
    private float pet_invoke_Count;
    /// <summary>
    /// Attack interval in seconds, shared by Update_invoke and Updata_attatTime. After Start it is
    /// 5 when a pet is selected, and Updata_attatTime sets it to 20 after each timed attack.
    /// </summary>
    private float pet_invoke_Maxcount;
    /// <summary>
    /// Every Set_StateAction call resets this through Init_IdelValue, so it measures time since the
    /// last state change.
    /// </summary>
    private float pet_idle_Time; //idle 모션 시간
    /// <summary>
    /// Set to 2.5 in Start and never changed afterwards.
    /// </summary>
    private float pet_idle_MaxTime;
    /// <summary>
    /// Armed when a wait runs out. For the rabbit it sends the next MOVE to a board line and makes
    /// the next Set_EndState choose ACTION1.
    /// </summary>
    private bool mbAttack;
    /// <summary>
    /// Assigned in the inspector. Start calls SetActive on it, so it needs an object assigned
    /// before the scene runs.
    /// </summary>
    public GameObject birdEffect_2;
    /// <summary>
    /// Seconds of play with tiles stopped since the last timed attack. It is zeroed while a bonus
    /// event or bonus effect is on.
    /// </summary>
    private float attatTime;
    /// <summary>
    /// Saved pet selection index. Selection 11 runs the HP bonus in Updata_attatTime even when
    /// pet_type is NULL.
    /// </summary>
    private int m_pet;
    /// <summary>
    /// Frame counter used by Update_DestroyWapen. The value 2 means idle; Set_DestroyWapen sets it
    /// to 0 to start the countdown.
    /// </summary>
    private int m_delayTime = 2;

    static UITweener.OnFinished vg;

    // Use this for initialization
    void Start()
    {
        // Keeps the bird's second effect hidden until ACTION3 switches it on.
        birdEffect_2.SetActive(false);
        
        // Publishes this component through a static field on BaseGame so other scripts can reach
        // the pet.
        BaseGame.petscript = GetComponent<pet_script>();
        mbAttack = false;
        pet_idle_MaxTime = 2.5f;

        attatTime = 0.0f;
        // A negative selection skips the branch below and leaves pet_invoke_Maxcount at its
        // default of 0.
        m_pet = SaveLoad.instance.selectpet;
        if (m_pet >= 0)
        {
            pet_invoke_Maxcount = DataManager.instance.Get_PetStat(m_pet, SaveLoad.instance.pet_level[m_pet]);
            // The interval that takes effect for a selected pet is this 5 seconds, assigned after
            // the stat lookup.
            pet_invoke_Maxcount = 5.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Per-frame order: the idle timer may end IDLE, the invoke timer may arm mbAttack, the
        // attack timer may force ACTION1, and the weapon countdown may hide the weapon.
        Update_Idletime();
        Update_invoke();
        Updata_attatTime();
        Update_DestroyWapen();
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Looks up wall_shild by name twice; if no such object exists, the call throws.
            GameObject.Find("wall_shild").GetComponent<shild_script>().enabled = false;
            GameObject.Find("wall_shild").SendMessage("initShild");
        }
    }

    /// <summary>
    /// Gets the name of the collection.
    /// </summary>
    /// <returns>The collection name.</returns>
    /// <param name="_type">Type.</param>
    string Get_CollectionName(Definition_DataType.PET_KIND _type)
    {
        // The kind's integer value indexes the four names, so values outside 0–3 throw
        // IndexOutOfRangeException. For example, index 1 gives pet_resources/pet_2_sprite
        // Data/pet_2_sprite.
        string[] Names = { "pet_1_sprite", "pet_2_sprite", "pet_3_sprite", "pet_4_sprite" };

        return "pet_resources/" + Names[(int)_type] + " Data/" + Names[(int)_type];
    }

    /// <summary>
    /// Gets the name of the collection sprite.
    /// </summary>
    /// <returns>The collection sprite name.</returns>
    /// <param name="_type">Type.</param>
    string Get_CollectionSpriteName(Definition_DataType.PET_KIND _type)
    {
        // Uses the same indexing as Get_CollectionName. Index 0 gives pet1_big, which is the
        // sprite looked up inside that collection.
        string[] Names = { "pet1_big", "pet2_big", "pet3_big", "pet4_big" };

        return Names[(int)_type];
    }

    /// <summary>
    /// Gets the name of the ani lib.
    /// </summary>
    /// <returns>The ani lib name.</returns>
    /// <param name="_type">Type.</param>
    string Get_AniLibName(Definition_DataType.PET_KIND _type)
    {
        // Index 3 gives pet_resources/pet_4_animation, which is loaded as the animator's clip
        // library.
        string[] Names = { "pet_1_animation", "pet_2_animation", "pet_3_animation", "pet_4_animation" };

        return "pet_resources/" + Names[(int)_type];
    }

    /// <summary>
    /// Gets the name of the ani.
    /// </summary>
    /// <returns>The ani name.</returns>
    /// <param name="_type">Type.</param>
    /// <param name="_state">State.</param>
    string Get_AniName(Definition_DataType.PET_KIND _type, Definition_DataType.PET_STATE _state)
    {
        string[] Names_1 = { "1", "2", "3", "4" };
        // The clip name joins the kind's entry in Names_1 with the state's entry in Names_2, so
        // kind 0 with state 4 gives pet_1_action1. State values past 7 throw.
        string[] Names_2 = { "ready1", "ready2", "idle", "move", "action1", "action2", "action3", "action4" };
		
		return "pet_" + Names_1[(int)_type] + "_" + Names_2[(int)_state];

    }

    string Get_EffectName(Definition_DataType.PET_STATE _state)
    {
        // Only indices 3 to 5 give effect names. Indices 0 to 2 return a single space, and
        // anything past 5 throws.
        string[] Names = { " ", " ", " ", "pet4_eff_1", "pet4_eff_2", "pet4_eff_3" };

        string _name = Names[(int)_state];

        return _name;
    }

    public bool Get_Active()
    {
        return isActive;
    }

    public Vector3 Get_Position()
    {
        return this.transform.position;
    }


    /// <summary>
    /// 펫에 맞는 종류로 생성해준다.
    /// </summary>
    /// <param name="_type">Type.</param>
    public void Set_PetCreate(Definition_DataType.PET_KIND _type)
    {

        // Scene references are looked up by name only the first time a pet is created. Later calls
        // reuse them and only reload the kind-specific assets.
        if (pet_animSprite == null)
        {
            pet_animSprite = GetComponent<tk2dSpriteAnimator>();
            // The callbacks are assigned rather than added, so any earlier handler on this
            // animator is replaced.
            pet_animSprite.AnimationCompleted = CompleteDelegate_Animation;
            pet_animSprite.AnimationEventTriggered = Delegate_petAniEvent;
            pet_uisprite = GameObject.Find("pet_uisprite").GetComponent<tk2dSprite>();
            pet_waponsprite = GameObject.Find("pet_waponsprite").GetComponent<tk2dSprite>();
            pet_waponsprite1 = GameObject.Find("pet_waponsprite1").GetComponent<tk2dSprite>();
            pet_waponsprite2 = GameObject.Find("pet_waponsprite2").GetComponent<tk2dSprite>();
            pet_bombCollider = GameObject.Find("pet_bombcollider").GetComponent<SphereCollider>();
            pet_bombCollider1 = GameObject.Find("pet_bombcollider1").GetComponent<SphereCollider>();
            pet_bombCollider2 = GameObject.Find("pet_bombcollider2").GetComponent<SphereCollider>();
            pet_lineCollider = GameObject.Find("pet_linecollider").GetComponent<SphereCollider>();
            pet4_effect = GameObject.Find("pet4_effect").GetComponent<tk2dSprite>();
            pet_afterimage = GameObject.Find("pet_afterimage").GetComponent<tk2dSprite>();
            pet_afterimage.renderer.enabled = false;
        }

        pet_type = _type;

        // The weapons start transparent for every kind, including NULL.
        pet_waponsprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        // NULL parks the pet off the board. INIT then falls through Set_StateAction's kind switch,
        // so that call only records the state and resets the idle timer.
        if (_type == Definition_DataType.PET_KIND.NULL)
        {
            Set_Active(false);
            Set_StateAction(Definition_DataType.PET_STATE.INIT);
        }
        else
        {
            // The collection is loaded by path from a Resources folder and supplies the portrait
            // sprite for the UI sprite.
            tk2dSpriteCollectionData _Collection = (tk2dSpriteCollectionData)Resources.Load(Get_CollectionName(_type), typeof(tk2dSpriteCollectionData));
            int _spriteIndex = _Collection.GetSpriteIdByName(Get_CollectionSpriteName(_type));
            pet_uisprite.SetSprite(_spriteIndex);

            // The drink item enlarges the hit areas: bombs get a radius of 50 instead of 35, and
            // the rabbit's line gets 20 instead of 10.
            if (BaseGame.GetISitem_drink())
            {
                pet_bombCollider.radius = 50.0f;
                pet_bombCollider1.radius = 50.0f;
                pet_bombCollider2.radius = 50.0f;
                pet_lineCollider.radius = 20.0f;
            }
            else
            {
                pet_bombCollider.radius = 35.0f;
                pet_bombCollider1.radius = 35.0f;
                pet_bombCollider2.radius = 35.0f;
                pet_lineCollider.radius = 10.0f;
            }

            // The library must be assigned before READY1 plays its first clip from it.
            pet_animSprite.Library = (tk2dSpriteAnimation)Resources.Load(Get_AniLibName(_type), typeof(tk2dSpriteAnimation));
            // Set_Active places the pet at an idle spot first. READY1 then moves it to its entry
            // point and tweens it to a new spot.
            Set_Active(true);
            Set_StateAction(Definition_DataType.PET_STATE.READY1);

            // The rabbit's weapon renderer is switched off, because its shot is represented by the
            // line collider and the laser effect. The chick's renderer is switched on. Mole and
            // bird leave the renderer as it was.
            if (_type == Definition_DataType.PET_KIND.RABBIT)
            {
                pet_waponsprite.transform.renderer.enabled = false;
            }
            else if (_type == Definition_DataType.PET_KIND.CHICK)
            {
                pet_waponsprite.transform.renderer.enabled = true;
            }
        }
    }

    /// <summary>
    ///  펫을 isActive를 설정하여 보여주거나 안보여준다.
    /// </summary>
    /// <param name="_isActive">If set to <c>true</c> is active.</param>
    public void Set_Active(bool _isActive)
    {
        // This method uses pet_animSprite, pet_afterimage and pet4_effect, so Set_PetCreate must
        // have cached them before it is called.
        isActive = _isActive;
        isuisprite = false;
        // Clears isinvoke and restarts the attack wait from zero.
        Init_InvokeValue(false);
        transform.localScale = BoardControl.generalScale;

        if (!_isActive)
        {
            // Parks the pet at the board's end position and stops its clip, so no frame events or
            // completion callbacks come from it.
            this.transform.position = BoardControl.endPosition;
            pet_animSprite.Stop();
        }
        else
        {
            // The position is random on every call, so each activation picks a new spot.
            myPosition = Get_PetPosition(Definition_DataType.PET_STATE.IDLE);

            this.transform.position = myPosition;

        }
        
        pet_afterimage.renderer.enabled = false;
        pet4_effect.renderer.enabled = false;
        

    }


    /// <summary>
    /// 펫의 포지션을 종류에 해당되는 위치로 정해준다.
    /// </summary>
    /// <returns>The pet position.</returns>
    Vector3 Get_PetPosition(Definition_DataType.PET_STATE _state)
    {
        // Kinds without a case get the zero vector.
        Vector3 _pos = new Vector3();

        switch (pet_type)
        {
            case Definition_DataType.PET_KIND.RABBIT:
                // Rabbit and chick share the same spot: a random x within ±200, 150 below the
                // player, and z 2 less than the player's.
                _pos.x = Random.Range(-200.0f, 200.0f);
                _pos.y = bar_script.obj_player.position.y - 150.0f;
                _pos.z = bar_script.obj_player.position.z - 2.0f;
                break;

            case Definition_DataType.PET_KIND.CHICK:
                _pos.x = Random.Range(-200.0f, 200.0f);
                _pos.y = bar_script.obj_player.position.y - 150.0f;
                _pos.z = bar_script.obj_player.position.z - 2.0f;
                break;

            case Definition_DataType.PET_KIND.MOLE:

                // The mole sits higher than the other ground pets, 110 below the player, and its z
                // is 2 more than the player's.
                _pos.x = Random.Range(-200.0f, 200.0f);
                _pos.y = bar_script.obj_player.position.y - 110.0f;
                _pos.z = bar_script.obj_player.position.z + 2.0f;
                break;

            case Definition_DataType.PET_KIND.BIRD:
                // The bird's ACTION2 target is the left edge (-450) and its ACTION3 target is the
                // right edge (450), both at the height of the lowest tile row. In other states it
                // hovers 20 to 90 above the player. The bird's z is always -58.
                if (_state == Definition_DataType.PET_STATE.ACTION2)
                {
                    _pos.x = -450f;
                    _pos.y = Util_Game.Check_LowPos_TilePos().y;
                    _pos.z = -58.0f;
                }
                else if (_state == Definition_DataType.PET_STATE.ACTION3)
                {
                    _pos.x = 450f;
                    _pos.y = Util_Game.Check_LowPos_TilePos().y;
                    _pos.z = -58.0f;
                }
                else {
                    _pos.x = Random.Range(-200.0f, 200.0f);
                    _pos.y = bar_script.obj_player.position.y + Random.Range(20.0f, 90.0f);
                    _pos.z = -58.0f;
                }
                break;

            default:
                break;

        }

        return _pos;
    }

    /// <summary>
    ///  펫의 현재 상태를 설정해준다.
    /// </summary>
    /// <param name="_state">State.</param>
    public void Set_StateAction(Definition_DataType.PET_STATE _state)
    {
        float _range = 0.0f;
        // _time is the tween duration. At 0.01 or less no movement tween is added.
        float _time = 0.0f;
        // _targetPos is where the pet is placed at once; _targetPos_Middle is where the tween
        // ends.
        Vector3 _targetPos = Vector3.one;
        Vector3 _targetPos_Middle = Vector3.one;



        // The state and idle timer change first, so the recursive calls below see the new state
        // and may overwrite it before this call reaches its tween.
        pet_state = _state;
        Init_IdelValue();


        // Only the four named kinds react. NULL and any other kind only record the state.
        switch (pet_type)
        {
            case Definition_DataType.PET_KIND.RABBIT:
            case Definition_DataType.PET_KIND.MOLE:
            case Definition_DataType.PET_KIND.CHICK:
            case Definition_DataType.PET_KIND.BIRD:

                switch (_state)
                {
                    case Definition_DataType.PET_STATE.READY1:
                        // The two calls draw two different random x values. _targetPos_Middle
                        // becomes the destination, while _targetPos keeps its y and z for the
                        // start point.
                        _targetPos = Get_PetPosition(_state);
                        _targetPos_Middle = Get_PetPosition(_state);


                        if (pet_type == Definition_DataType.PET_KIND.BIRD)
                        {
                            // The bird starts at (-400, 0, 0), turned 180° about Y, and reaches
                            // its hover spot in 0.5 s.
                            _targetPos = new Vector3(-400f, 0.0f, 0.0f);
                            transform.position = _targetPos;
                            transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                            _time = 0.5f;

                        }
                        else if (pet_type == Definition_DataType.PET_KIND.RABBIT)
                        {
                            // The rabbit starts at a fixed lower-left point and takes 0.5 s to
                            // reach its spot.
                            _targetPos.x = -235.0f;
                            _targetPos.y = -480.0f;
                            _targetPos.z = -100.0f;
                            transform.position = _targetPos;
                            _time = 0.5f;
                        }
                        else
                        {
                            if (pet_type == Definition_DataType.PET_KIND.MOLE)
                            {
                                // The mole's afterimage marks the destination until READY2 hides
                                // it.
                                pet_afterimage.renderer.enabled = true;
                                pet_afterimage.transform.position = _targetPos_Middle;
                            }


                            // Mole and chick start at x -400 on their own row and move at a
                            // constant rate of 0.003 s per unit, so a 500-unit trip takes 1.5 s.
                            _targetPos.x = -400.0f;
                            transform.position = _targetPos;
                            _range = Vector3.Distance(this.transform.position, _targetPos_Middle);
                            _time = _range * 0.003f;
                        }
                        pet_animSprite.Play(Get_AniName(pet_type, _state));
                        break;

                    case Definition_DataType.PET_STATE.READY2:
                        if (pet_type == Definition_DataType.PET_KIND.MOLE)
                        {
                            //초기화될때를 틈타 잔상이 없어진다.
                            pet_afterimage.renderer.enabled = false;
                        }

                        pet_animSprite.Play(Get_AniName(pet_type, _state));
                        break;

                    case Definition_DataType.PET_STATE.IDLE:
                        pet_animSprite.Play(Get_AniName(pet_type, _state));
                        // The bird becomes visible again here after ACTION3 hid its mesh, and its
                        // sweep effect is hidden.
                        if (pet_type == Definition_DataType.PET_KIND.BIRD)
                        {
                            pet_animSprite.renderer.enabled = true;
                            pet4_effect.renderer.enabled = false;
                        }
                        break;

                    case Definition_DataType.PET_STATE.MOVE:
                        bool _isLearp = false;
                        _targetPos_Middle = Get_PetPosition(_state);

                        // The 5 s duration is kept only for the mole, which also does not turn to
                        // face its target. The other kinds replace it below.
                        _time = 5.0f;

                        if (pet_type == Definition_DataType.PET_KIND.RABBIT)
                        {
                            // An armed rabbit heads to a board line x chosen by the board control
                            // instead of a random spot.
                            if (mbAttack)
                            {
                                _targetPos_Middle = new Vector3(0.0f, bar_script.obj_player.position.y - 150.0f, bar_script.obj_player.position.z - 2.0f);
                                _targetPos_Middle.x = BaseGame.boardcontrol.GetRandomLineX();
                            }
                        }

                        _range = Vector3.Distance(this.transform.position, _targetPos_Middle);

                        // Under one unit away counts as arrived; the recursion into IDLE also
                        // avoids starting a zero-length tween, and the outer call adds none.
                        if (_range < 1.0f)
                        {
                            Set_StateAction(Definition_DataType.PET_STATE.IDLE);
                            _time = 0.0f;
                        }
                        else
                        {
                            if (pet_type == Definition_DataType.PET_KIND.BIRD)
                            {
                                _time = 0.1f;
                                _isLearp = true;
                            }
                            else if (pet_type == Definition_DataType.PET_KIND.RABBIT || pet_type == Definition_DataType.PET_KIND.CHICK)
                            {
                                // Rabbit and chick move at 100 units per second, so 300 units take
                                // 3 s. The bird darts there in 0.1 s whatever the distance.
                                _time = _range * 0.01f;
                                _isLearp = true;
                            }

                            if (_isLearp)
                            {
                                // Moving right turns the sprite 180° about Y. Moving left, or
                                // purely vertically, restores 0.
                                if (transform.position.x < _targetPos_Middle.x)
                                {
                                    transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
                                }
                                else
                                {
                                    transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                                }
                            }

                            pet_animSprite.Play(Get_AniName(pet_type, _state));
                        }
                        break;

                    case Definition_DataType.PET_STATE.ACTION1:

                        // The first ACTION1 for a rabbit arms mbAttack and walks to a line. When
                        // the walk's tween ends, Set_EndState sees mbAttack and calls ACTION1
                        // again, which now takes the else branch and plays the attack clip.
                        if (pet_type == Definition_DataType.PET_KIND.RABBIT && !mbAttack)
                        {
                            mbAttack = true;
                            Set_StateAction(Definition_DataType.PET_STATE.MOVE);
                        }
                        else
                        {
                            // Disarming here lets the next rabbit ACTION1 start another walk.
                            mbAttack = false;
                            if (pet_type == Definition_DataType.PET_KIND.BIRD)
                            {
                                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                            }

                            pet_animSprite.Play(Get_AniName(pet_type, _state));
                        }
                        break;

                    case Definition_DataType.PET_STATE.ACTION2:
                        // Only the bird moves in ACTION2: 0.4 s to the left edge at z 0. The other
                        // kinds just play their clip and advance when it ends.
                        if (pet_type == Definition_DataType.PET_KIND.BIRD)
                        {
                            _time = 0.4f;
                            _targetPos_Middle = Get_PetPosition(_state);
                            _targetPos_Middle = new Vector3(Get_PetPosition(_state).x, Get_PetPosition(_state).y, 0);
                        }

                        pet_animSprite.Play(Get_AniName(pet_type, _state));
                        break;

                    case Definition_DataType.PET_STATE.ACTION3:
                        // ACTION3 plays no clip. The bird's mesh is hidden and both effects are
                        // shown while it crosses to the right edge in 1.5 s.
                        if (pet_type == Definition_DataType.PET_KIND.BIRD)
                        {
                            _time = 1.5f;
                            _targetPos_Middle = new Vector3(Get_PetPosition(_state).x, Get_PetPosition(_state).y, 0.0f);
                            BaseGame.sound.Play_MultySound(CM_SOUND.SFX_PET4_EFFECT);
                            pet4_effect.renderer.enabled = true;
                            this.GetComponent<MeshRenderer>().enabled = false;
                            birdEffect_2.SetActive(true);
                        }
                        break;

                    case Definition_DataType.PET_STATE.ACTION4:
                        // ACTION4 brings the bird back to a hover point at z -58 over 1.5 s and
                        // makes its mesh visible again. The target's x and y come from separate
                        // random calls.
                        if (pet_type == Definition_DataType.PET_KIND.BIRD)
                        {
                            _time = 1.5f;
                            Debug.Log("Get_PetPosition(_state) : " + Get_PetPosition(_state));
                            _targetPos_Middle = new Vector3(Get_PetPosition(_state).x, Get_PetPosition(_state).y, -58.0f);
							
                            pet4_effect.renderer.enabled = false;
                            birdEffect_2.SetActive(false);
                            this.GetComponent<MeshRenderer>().enabled = true;
                            Debug.Log("pet_animSprite.Play : " + Get_AniName(pet_type, _state));
                            pet_animSprite.Play(Get_AniName(pet_type, _state));
                        }
                        break;

                    default:
                        break;
                }
                break;

            default:
                break;
        }



        // Durations of 0.01 s or less skip the tween, so states without movement advance through
        // clip callbacks or the idle timer instead.
        if (_time > 0.01f)
        {
            TweenPosition tr = gameObject.AddComponent<TweenPosition>();
            tr.from = gameObject.transform.localPosition;
            tr.to = _targetPos_Middle;
            tr.duration = _time;
            tr.method = UITweener.Method.Linear;
            // Each tween removes itself when it finishes. Complete_PetMove then picks the next
            // state from pet_state as it is at that moment.
            tr.onFinished = delegate (UITweener tween)
            {
                Complete_PetMove();
                Destroy(tween);
            };

        }

        // This tests pet_state after any recursion above, so a rabbit ACTION1 that turned into
        // MOVE or IDLE does not slide the portrait.
        if (pet_state == Definition_DataType.PET_STATE.ACTION1
            || pet_state == Definition_DataType.PET_STATE.ACTION2)
        {

            if (isuisprite)
            {
                // Both slides start from the portrait's current local position. The first moves
                // 320 left in 0.5 s. The second waits 1.5 s, then targets 560 left of that same
                // start in another 0.5 s.
                TweenPosition tp = pet_uisprite.gameObject.AddComponent<TweenPosition>();
                tp.from = pet_uisprite.gameObject.transform.localPosition;
                tp.to = new Vector3(tp.from.x - 320.0f, tp.from.y, tp.from.z);
                tp.duration = 0.5f;
                tp.method = UITweener.Method.EaseIn;
                tp.onFinished = delegate (UITweener tween)
                {
                    Destroy(tween);
                };

                tp = pet_uisprite.gameObject.AddComponent<TweenPosition>();
                tp.from = pet_uisprite.gameObject.transform.localPosition;
                tp.to = new Vector3(tp.from.x - 560.0f, tp.from.y, tp.from.z);
                tp.duration = 0.5f;
                tp.delay = 1.5f;
                tp.method = UITweener.Method.EaseInOut;
                tp.onFinished = delegate (UITweener tween)
                {
                    // When the second slide finishes, the current state is run again with
                    // isuisprite set.
                    Complete_UIspriteMove();
                    Destroy(tween);
                };

                // Plays the sound entry offset from SFX_PET1_SOUND by the kind's integer value, so
                // kind 2 plays the entry two after it.
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_PET1_SOUND + (int)pet_type);
            }
        }
    }


    /// <summary>
    ///   펫 공격 대기값 초기화 함수
    /// </summary>
    /// <param name="_isset">If set to <c>true</c> _isset.</param>
    void Init_InvokeValue(bool _isset)
    {
        // Called on activation, on each forced or chosen ACTION1, and at the end of ACTION2, so
        // the wait in Update_invoke restarts from zero each time.
        isinvoke = _isset;
        pet_invoke_Count = 0.0f;
    }

    /// <summary>
    ///  상태가 끝났을때 처리할 상태를 설정
    /// </summary>
    void Set_EndState()
    {
        // An armed rabbit always goes to ACTION1, whose else branch disarms it and plays the
        // attack.
        if (pet_type == Definition_DataType.PET_KIND.RABBIT && mbAttack)
        {
            Set_StateAction(Definition_DataType.PET_STATE.ACTION1);
            Init_InvokeValue(false);
        }
        else
        {
            if (isinvoke)
            {
                // An invoke request sends any of the four kinds to ACTION1 and clears itself. For
                // a NULL kind it does nothing, and isinvoke stays set.
                switch (pet_type)
                {
                    case Definition_DataType.PET_KIND.RABBIT:
                    case Definition_DataType.PET_KIND.MOLE:
                    case Definition_DataType.PET_KIND.CHICK:
                        Set_StateAction(Definition_DataType.PET_STATE.ACTION1);
                        Init_InvokeValue(false);

                        break;

                    case Definition_DataType.PET_KIND.BIRD:

                        Set_StateAction(Definition_DataType.PET_STATE.ACTION1);
                        Init_InvokeValue(false);
                        break;

                    default:
                        break;
                }
            }
            else
            {
                Definition_DataType.PET_STATE _state;

                // Otherwise the next state follows from the current one: the bird's ACTION2 ends
                // in IDLE, IDLE becomes MOVE, and any other state becomes a random IDLE or MOVE.
                if (pet_type == Definition_DataType.PET_KIND.BIRD && pet_state == Definition_DataType.PET_STATE.ACTION2)
                {
                    _state = Definition_DataType.PET_STATE.IDLE;
                }
                else if (pet_state == Definition_DataType.PET_STATE.IDLE)
                {
                    _state = Definition_DataType.PET_STATE.MOVE;
                }
                else
                {
                    // Random.Range with integer arguments excludes its maximum, so this casts 2 or
                    // 3, the positions Get_AniName spells idle and move.
                    _state = (Definition_DataType.PET_STATE)(2 + Random.Range(0, 2));
                }

                Set_StateAction(_state);

            }
        }
    }


    void Updata_attatTime()
    {
        // The timed attack only runs in play.
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
        {
            return;
        }


        // The timed attack only runs while the board's tiles are stopped.
        if (BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP)
        {
            return;
        }

        // A NULL pet skips the timer unless the selection is 11, whose HP bonus below works
        // without a visible pet.
        if (pet_type == Definition_DataType.PET_KIND.NULL && m_pet != 11)
        {
            return;
        }

        // Bonus events restart the wait from zero and hold it there.
        if (BaseGame.boardcontrol.bisBonusEvent || BaseGame.boardcontrol.isBonusEffect)
        {
            attatTime = 0.0f;
            return;
        }

        attatTime += Time.deltaTime;

        if (attatTime > pet_invoke_Maxcount)
        {
            // During the shield time a mole returns without resetting attatTime, so it attacks on
            // the first eligible frame afterwards.
            if (BaseGame.inShildTime && pet_type == Definition_DataType.PET_KIND.MOLE)
            {
                return;
            }

            attatTime = 0.0f;
            mbAttack = false;
            pet_animSprite.Stop();

            // The running movement tween is disabled at once, because Destroy only takes effect at
            // the end of the frame. This keeps its onFinished from pulling the pet out of the
            // forced ACTION1.
            if (gameObject.GetComponent<TweenPosition>())
            {
                gameObject.GetComponent<TweenPosition>().enabled = false;
                Destroy(gameObject.GetComponent<TweenPosition>());
            }

            // ACTION1 is forced whatever state the pet is in. For a rabbit this starts the walk to
            // a line.
            Set_StateAction(Definition_DataType.PET_STATE.ACTION1);
            Init_InvokeValue(false);
            Init_IdelValue();
            // After the first attack at 5 s, every later timed attack waits 20 s.
            pet_invoke_Maxcount = 20.0f;

            // Selection 11 with a saved level above 0 adds HP to the mover bar. The amount is the
            // pet stat for that level, shown at an offset of (+90, +33, −100) from the bar's local
            // position.
            if (m_pet == 11)
            {
                if (SaveLoad.instance.pet_level[11] > 0)
                {
                    float _hp = DataManager.instance.Get_PetStat(11, SaveLoad.instance.pet_level[11]);

                    GameObject _bar = GameObject.Find("mover_bar");

                    
                    Vector3 _hpPos = new Vector3(_bar.transform.localPosition.x + 90, _bar.transform.localPosition.y + 33, _bar.transform.localPosition.z - 100);
                    _bar.GetComponent<bar_script>().AddHPAni((int)_hp, _hpPos);

                    // Plays a one-off clip on the mover pet's child animator and hides the
                    // parent's renderer until Ani_CompleteDelegate shows it again.
                    tk2dSpriteAnimator ani = GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dSpriteAnimator>();
                    ani.AnimationCompleted = Ani_CompleteDelegate;
                    ani.Play("pet_12_ani");
                    ani.renderer.enabled = true;
                    ani.transform.localPosition = new Vector3(18, 28, ani.transform.localPosition.z);

                    GameObject obj = GameObject.Find("mover_pet");
                    obj.renderer.enabled = false;


                    Debug.Log("Updata_attatTime");
                }
            }
        }
    }

    void Ani_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        // Undoes the swap made in Updata_attatTime: the clip sprite is hidden and mover_pet is
        // shown again.
        ani.Sprite.renderer.enabled = false;
        GameObject obj = GameObject.Find("mover_pet");
        obj.renderer.enabled = true;
    }

    /// <summary>
    ///  펫의 공격 대기 시간 체크
    /// </summary>
    void Update_invoke()
    {
        // Counting starts only during play, once the game reports at least two block breaks.
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME
            || BaseGame.GetPlayBlockBreak() < 2)
        {
            return;
        }

        // Only IDLE and MOVE count. The count is not reset here, so once it passes the interval,
        // mbAttack is set on every counted frame until an Init_InvokeValue call clears the count.
        if (pet_state == Definition_DataType.PET_STATE.IDLE
            || pet_state == Definition_DataType.PET_STATE.MOVE)
        {
            pet_invoke_Count += Time.deltaTime;

            if (pet_invoke_Count > pet_invoke_Maxcount)
            {
                mbAttack = true;
            }
        }
    }

    #region Event Functions

    /// <summary>
    /// Inits the idel value.
    /// </summary>
    void Init_IdelValue()
    {
        pet_idle_Time = 0.0f;
    }

    /// <summary>
    /// 펫이 IDLE상태인 시간을 체크하여 상태 변경한다.
    /// </summary>
    void Update_Idletime()
    {
        if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
        {
            return;
        }

        // With the tiles stopped at 60 fps, 2.5 s of IDLE is about 150 frames before Set_EndState
        // chooses the next state. While tiles move, the timer pauses without resetting.
        if (pet_state == Definition_DataType.PET_STATE.IDLE
            && BaseGame.boardcontrol.tile_movestate == Definition_DataType.TILE_SPEED_STATE.STOP)
        {
            pet_idle_Time += Time.deltaTime;

            if (pet_idle_Time > pet_idle_MaxTime)
            {
                Init_IdelValue();
                Set_EndState();

            }
        }
    }

    /// <summary>
    ///   펫의 이동이 끝났을때 처리할 일
    /// </summary>
    void Complete_PetMove()
    {
        // Called from each movement tween's onFinished and, for rabbit and chick, from
        // CompleteDelegate_Animation. It acts on the state the pet is in when called, not the
        // state that started the tween.
        switch (pet_state)
        {
            case Definition_DataType.PET_STATE.READY1:
                Set_StateAction(Definition_DataType.PET_STATE.READY2);
                break;

            case Definition_DataType.PET_STATE.IDLE:
            case Definition_DataType.PET_STATE.MOVE:
                Set_EndState();
                break;

            case Definition_DataType.PET_STATE.ACTION2:
                // For the bird, Set_EndState first turns ACTION2 into IDLE, and then ACTION3
                // replaces it and hides the mesh; ACTION3 plays no clip, so the IDLE clip keeps
                // running. Rabbit and chick get a random IDLE or MOVE.
                Init_InvokeValue(false);
                Set_EndState();

                if (pet_type == Definition_DataType.PET_KIND.BIRD)
                {
                    Set_StateAction(Definition_DataType.PET_STATE.ACTION3);
                }


                break;

            case Definition_DataType.PET_STATE.ACTION3:
                // The bird's sweep runs as a chain of tweens: ACTION2 to the left, ACTION3 to the
                // right, then ACTION4 back, and finally Set_EndState.
                Set_StateAction(Definition_DataType.PET_STATE.ACTION4);
                break;

            case Definition_DataType.PET_STATE.ACTION4:
                Set_EndState();
                break;

            case Definition_DataType.PET_STATE.ACTION1:
                // ACTION1 sets no move time, so for rabbit and chick this is reached when their
                // ACTION1 clip ends, and it moves them on to ACTION2.
                if (pet_type == Definition_DataType.PET_KIND.RABBIT || pet_type == Definition_DataType.PET_KIND.CHICK)
                {
                    if (pet_state != Definition_DataType.PET_STATE.ACTION2)
                    {
                        Set_StateAction(Definition_DataType.PET_STATE.ACTION2);
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// UI 스프라이트 이동이 끝나면 현재 상태를 다시 설정한다.
    /// </summary>
    void Complete_UIspriteMove()
    {

        // Marks the slide as done, so running the state again lets the ACTION1/ACTION2 block in
        // Set_StateAction proceed.
        isuisprite = true;

 
        Set_StateAction(pet_state);


    }
    #endregion

    /// <summary>
    /// 펫 이미지가 랜더링되어 애니메이션 도중 생기는 이벤트를 구분하여 호출시켜준다.
    /// </summary>
    /// <param name="ani">Ani.</param>
    /// <param name="clip">Clip.</param>
    /// <param name="frameNum">Frame number.</param>
    void Delegate_petAniEvent(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
    {
        // Frame events come from the clip data. The eventInfo string selects the action, and other
        // strings are ignored.
        tk2dSpriteAnimationFrame _frame = clip.GetFrame(frameNum);

        if (_frame.eventInfo == "drop_ball")
        {
            // Adds a ball of the PET type to the board.
            BaseGame.boardcontrol.Add_MyBall(Definition_DataType.ADDBALL_TYPE.PET, true);
        }
        else if (_frame.eventInfo == "fire")
        {
            // Launches the pet's weapon. The rabbit also gets a laser effect at its own position
            // and its effect sound.
            Set_WaponState(true, true);

            if (pet_type == Definition_DataType.PET_KIND.RABBIT)
            {
                BaseGame.effectsprite.Set_LaserEffect(transform.position);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_PET1_EFFECT);
            }
        }
    }

    /// <summary>
    /// 애니메이션 종료시
    /// </summary>
    /// <param name="ani">Ani.</param>
    /// <param name="clip">Clip.</param>
    void CompleteDelegate_Animation(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        // The end of READY2's clip finishes the entry sequence and starts the idle timer's cycle.
        if (pet_state == Definition_DataType.PET_STATE.READY2)
        {
            Set_StateAction(Definition_DataType.PET_STATE.IDLE);
        }
        else
        {
            // Rabbit and chick advance through Complete_PetMove (ACTION1 to ACTION2, ACTION2 to an
            // end state). The bird's ACTION1 clip leads into its ACTION2 sweep. Mole clip endings
            // change nothing here.
            if (pet_type == Definition_DataType.PET_KIND.RABBIT || pet_type == Definition_DataType.PET_KIND.CHICK)

            {
                if (pet_state == Definition_DataType.PET_STATE.ACTION1 || pet_state == Definition_DataType.PET_STATE.ACTION2)
                {
                    Complete_PetMove();
                }
            }
            else if (pet_type == Definition_DataType.PET_KIND.BIRD && pet_state == Definition_DataType.PET_STATE.ACTION1)
            {
                Set_StateAction(Definition_DataType.PET_STATE.ACTION2);
            }
        }
    }

    /// <summary>
    /// 무기가 출발할지 끝날지의 유무를 가리킨다.
    /// </summary>
    /// <param name="_isActive">If set to <c>true</c> is active.</param>
    public void Set_WaponState(bool _isActive, bool isPet = false)
    {
        // isPet true means the pet's fire event launched the weapon; false means a bonus-event
        // launch. Mole and bird with isPet true get the sprite shown and the colliders switched
        // off, but no flight.
        if (_isActive)
        {
            // Local flag captured by the tween callbacks, so Complete_WapoinMove runs at most once
            // per launch.
            bool isBlockBreak = false;
            pet_waponsprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            if (BaseGame.boardcontrol.bisBonusEvent && !isPet)
            {
                pet_waponsprite1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                pet_waponsprite2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }

            float _wallTopYpos;

            if (pet_type == Definition_DataType.PET_KIND.RABBIT && isPet)
            {
                // The rabbit's shot is invisible. It starts 10 left of and 60 above the pet and
                // rises in 1 s to 60 above the top wall's y.
                _wallTopYpos = GameObject.Find("wall_top").transform.position.y;

                pet_waponsprite.transform.renderer.enabled = false;
                pet_waponsprite.transform.position = new Vector3(gameObject.transform.position.x - 10, this.transform.position.y + 60.0f, gameObject.transform.position.z - 0.1f);

                TweenPosition tp = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                tp.from = pet_waponsprite.gameObject.transform.localPosition;
                tp.to = new Vector3(tp.from.x, _wallTopYpos + 60.0f, tp.from.z);
                tp.duration = 1.0f;
                tp.method = UITweener.Method.Linear;
                tp.onFinished = delegate (UITweener tween)
                {
                    if (!isBlockBreak)
                    {
                        isBlockBreak = true;
                        Complete_WapoinMove(true);
                       
                    }
                    Destroy(tween);
                };
            }
            else if (pet_type == Definition_DataType.PET_KIND.CHICK && isPet)
            {
                Debug.Log("pet_type == PET_KIND.CHICK");

                // The chick's bomb arcs from just left of and above the pet to the lowest tile
                // position, taking its z from that tile.
                Vector3 _startpos = Util_Game.Check_LowPos_TilePos();

                pet_waponsprite.transform.position = new Vector3(gameObject.transform.position.x - 54, this.transform.position.y + 45.0f, _startpos.z - 0.1f);

                Vector3[] _path = new Vector3[3];
                _path[0] = pet_waponsprite.transform.position;
                _path[2] = _startpos;
                // The control point is halfway across horizontally and raised by the full vertical
                // gap. For example, start (100, −300) and target (−100, 200) give a half-width of
                // 100 and a gap of 500, so path[1] is (0, 200).
                float _calcuspaceX = Vector2.Distance(new Vector2(_path[0].x, 0.0f), new Vector2(_path[2].x, 0.0f)) / 2;
                float _calcuspaceY = Vector2.Distance(new Vector2(_path[0].y, 0.0f), new Vector2(_path[2].y, 0.0f));

                if (_path[0].x > _path[2].x)
                {
                    _path[1] = new Vector3(_path[0].x - _calcuspaceX, _path[0].y + _calcuspaceY, _path[0].z);
                }
                else
                {
                    _path[1] = new Vector3(_path[0].x + _calcuspaceX, _path[0].y + _calcuspaceY, _path[0].z);
                }

                // An existing spin component is reused if present; the spin loops one full turn
                // every 0.4 s.
                TweenRotation_Add tr = pet_waponsprite.gameObject.GetComponent<TweenRotation_Add>();
                if (tr == null) tr = pet_waponsprite.gameObject.AddComponent<TweenRotation_Add>();
                tr.from = new Vector3(0.0f, 0.0f, 0.0f);
                tr.to = new Vector3(0.0f, 0.0f, 359.0f);
                tr.duration = 0.4f;
                tr.style = UITweener.Style.Loop;
                tr.method = UITweener.Method.Linear;

                TweenPosition tp = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                tp.from = pet_waponsprite.gameObject.transform.localPosition;
                tp.to = _path[0];
                // Each of the three legs lasts 0.7 / 3 ≈ 0.233 s. The first leg targets
                // _path[0], the start point, so it is a pause of that length.
                tp.duration = 0.7f / _path.Length;
                tp.delay = 0.0f;

                tp.method = UITweener.Method.Linear;
                tp.onFinished = delegate (UITweener tween)
                {
                    TweenPosition tp1 = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                    tp1.from = pet_waponsprite.gameObject.transform.localPosition;
                    tp1.to = _path[1];
                    tp1.duration = 0.7f / _path.Length;
                    tp1.delay = 0.0f;
                    tp1.method = UITweener.Method.Linear;
                    tp1.onFinished = delegate (UITweener tween1)
                    {
                        TweenPosition tp3 = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                        tp3.from = pet_waponsprite.gameObject.transform.localPosition;
                        tp3.to = _path[2];
                        tp3.duration = 0.7f / _path.Length;
                        tp3.delay = 0.0f;
                        tp3.method = UITweener.Method.Linear;
                        tp3.onFinished = delegate (UITweener tween3)
                        {
                            // Set_DestroyWapen, called inside Complete_WapoinMove, turns the
                            // chick's bomb collider off, and the next line turns it back on. It
                            // then stays active until the delayed Set_WaponState(false).
                            if (!isBlockBreak)
                            {
                                isBlockBreak = true;
                                Complete_WapoinMove(true);

                                pet_bombCollider.enabled = true;
                            }
                            Destroy(tween3);
                        };
                        Destroy(tween1);
                    };
                    Destroy(tween);
                };
            }

            if (BaseGame.boardcontrol.bisBonusEvent && !isPet)
            {
                // Bonus launch: all three bombs start at the mover bar and arc to fixed points on
                // the left, in the centre and on the right near the top.
                pet_waponsprite.transform.position = GameObject.Find("mover_bar").transform.position;
                pet_waponsprite1.transform.position = GameObject.Find("mover_bar").transform.position;
                pet_waponsprite2.transform.position = GameObject.Find("mover_bar").transform.position;

                Vector3[] _path = new Vector3[3];
                _path[0] = pet_waponsprite.transform.position;
                _path[2] = new Vector3(-190.0f, 210.0f, -49.0f);
                Vector3[] _path1 = new Vector3[3];
                _path1[0] = pet_waponsprite1.transform.position;
                _path1[2] = new Vector3(0.0f, 292.0f, -49.0f);
                Vector3[] _path2 = new Vector3[3];
                _path2[0] = pet_waponsprite2.transform.position;
                _path2[2] = new Vector3(200.0f, 220.0f, -49.0f);

                // Each control point follows the chick's rule: half the horizontal distance toward
                // the target, raised by the full vertical gap.
                float _calcuspaceX = Vector2.Distance(new Vector2(_path[0].x, 0.0f), new Vector2(_path[2].x, 0.0f)) / 2;
                float _calcuspaceY = Vector2.Distance(new Vector2(_path[0].y, 0.0f), new Vector2(_path[2].y, 0.0f));
                float _calcuspaceX1 = Vector2.Distance(new Vector2(_path1[0].x, 0.0f), new Vector2(_path1[2].x, 0.0f)) / 2;
                float _calcuspaceY1 = Vector2.Distance(new Vector2(_path1[0].y, 0.0f), new Vector2(_path1[2].y, 0.0f));
                float _calcuspaceX2 = Vector2.Distance(new Vector2(_path2[0].x, 0.0f), new Vector2(_path2[2].x, 0.0f)) / 2;
                float _calcuspaceY2 = Vector2.Distance(new Vector2(_path2[0].y, 0.0f), new Vector2(_path2[2].y, 0.0f));

                if (_path[0].x > _path[2].x)
                {
                    _path[1] = new Vector3(_path[0].x - _calcuspaceX, _path[0].y + _calcuspaceY, _path[0].z);
                }
                else
                {
                    _path[1] = new Vector3(_path[0].x + _calcuspaceX, _path[0].y + _calcuspaceY, _path[0].z);
                }

                if (_path1[0].x > _path1[2].x)
                {
                    _path1[1] = new Vector3(_path1[0].x - _calcuspaceX1, _path1[0].y + _calcuspaceY1, _path1[0].z);
                }
                else
                {
                    _path1[1] = new Vector3(_path1[0].x + _calcuspaceX1, _path1[0].y + _calcuspaceY1, _path1[0].z);
                }

                if (_path2[0].x > _path2[2].x)
                {
                    _path2[1] = new Vector3(_path2[0].x - _calcuspaceX2, _path2[0].y + _calcuspaceY2, _path2[0].z);
                }
                else
                {
                    _path2[1] = new Vector3(_path2[0].x + _calcuspaceX2, _path2[0].y + _calcuspaceY2, _path2[0].z);
                }
                pet_waponsprite.transform.renderer.enabled = true;


                // All three bombs spin with the same looping 0.4 s turn, reusing any spin
                // component already present.
                TweenRotation_Add tr = pet_waponsprite.gameObject.GetComponent<TweenRotation_Add>();
                if (tr == null) tr = pet_waponsprite.gameObject.AddComponent<TweenRotation_Add>();
                tr.from = new Vector3(0.0f, 0.0f, 0.0f);
                tr.to = new Vector3(0.0f, 0.0f, 359.0f);
                tr.duration = 0.4f;
                tr.style = UITweener.Style.Loop;
                tr.method = UITweener.Method.Linear;

                TweenRotation_Add tr1 = pet_waponsprite1.gameObject.GetComponent<TweenRotation_Add>();
                if (tr1 == null) tr1 = pet_waponsprite1.gameObject.AddComponent<TweenRotation_Add>();
                tr1.from = new Vector3(0.0f, 0.0f, 0.0f);
                tr1.to = new Vector3(0.0f, 0.0f, 359.0f);
                tr1.duration = 0.4f;
                tr1.style = UITweener.Style.Loop;
                tr1.method = UITweener.Method.Linear;

                TweenRotation_Add tr2 = pet_waponsprite2.gameObject.GetComponent<TweenRotation_Add>();
                if (tr2 == null) tr2 = pet_waponsprite2.gameObject.AddComponent<TweenRotation_Add>();
                tr2.from = new Vector3(0.0f, 0.0f, 0.0f);
                tr2.to = new Vector3(0.0f, 0.0f, 359.0f);
                tr2.duration = 0.4f;
                tr2.style = UITweener.Style.Loop;
                tr2.method = UITweener.Method.Linear;

                // Each bomb flies the same three-leg chain, with legs of 0.7 / 3 s, so all three
                // land together.
                TweenPosition tp = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                tp.from = pet_waponsprite.gameObject.transform.localPosition;
                tp.to = _path[0];
                tp.duration = 0.7f / _path.Length;
                tp.delay = 0.0f;

                tp.method = UITweener.Method.Linear;
                tp.onFinished = delegate (UITweener tween)
                {
                    TweenPosition tp1 = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                    tp1.from = pet_waponsprite.gameObject.transform.localPosition;
                    tp1.to = _path[1];
                    tp1.duration = 0.7f / _path.Length;
                    tp1.delay = 0.0f;
                    tp1.method = UITweener.Method.Linear;
                    tp1.onFinished = delegate (UITweener tween1)
                    {
                        TweenPosition tp3 = pet_waponsprite.gameObject.AddComponent<TweenPosition>();
                        tp3.from = pet_waponsprite.gameObject.transform.localPosition;
                        tp3.to = _path[2];
                        tp3.duration = 0.7f / _path.Length;
                        tp3.delay = 0.0f;
                        tp3.method = UITweener.Method.Linear;
                        tp3.onFinished = delegate (UITweener tween3)
                        {
                            Destroy(tween3);
                        };
                        Destroy(tween1);
                    };
                    Destroy(tween);
                };
                TweenPosition tp2 = pet_waponsprite1.gameObject.AddComponent<TweenPosition>();
                tp2.from = pet_waponsprite1.gameObject.transform.localPosition;
                tp2.to = _path1[0];
                tp2.duration = 0.7f / _path1.Length;
                tp2.delay = 0.0f;

                tp2.method = UITweener.Method.Linear;
                tp2.onFinished = delegate (UITweener tween)
                {
                    TweenPosition tp1 = pet_waponsprite1.gameObject.AddComponent<TweenPosition>();
                    tp1.from = pet_waponsprite1.gameObject.transform.localPosition;
                    tp1.to = _path1[1];
                    tp1.duration = 0.7f / _path1.Length;
                    tp1.delay = 0.0f;
                    tp1.method = UITweener.Method.Linear;
                    tp1.onFinished = delegate (UITweener tween1)
                    {
                        TweenPosition tp3 = pet_waponsprite1.gameObject.AddComponent<TweenPosition>();
                        tp3.from = pet_waponsprite1.gameObject.transform.localPosition;
                        tp3.to = _path1[2];
                        tp3.duration = 0.7f / _path1.Length;
                        tp3.delay = 0.0f;
                        tp3.method = UITweener.Method.Linear;
                        tp3.onFinished = delegate (UITweener tween3)
                        {
                            Destroy(tween3);
                        };
                        Destroy(tween1);
                    };
                    Destroy(tween);
                };
                TweenPosition tp4 = pet_waponsprite2.gameObject.AddComponent<TweenPosition>();
                tp4.from = pet_waponsprite2.gameObject.transform.localPosition;
                tp4.to = _path2[0];
                tp4.duration = 0.7f / _path2.Length;
                tp4.delay = 0.0f;

                tp4.method = UITweener.Method.Linear;
                tp4.onFinished = delegate (UITweener tween)
                {
                    TweenPosition tp1 = pet_waponsprite2.gameObject.AddComponent<TweenPosition>();
                    tp1.from = pet_waponsprite2.gameObject.transform.localPosition;
                    tp1.to = _path2[1];
                    tp1.duration = 0.7f / _path2.Length;
                    tp1.delay = 0.0f;
                    tp1.method = UITweener.Method.Linear;
                    tp1.onFinished = delegate (UITweener tween1)
                    {
                        TweenPosition tp3 = pet_waponsprite2.gameObject.AddComponent<TweenPosition>();
                        tp3.from = pet_waponsprite2.gameObject.transform.localPosition;
                        tp3.to = _path2[2];
                        tp3.duration = 0.7f / _path2.Length;
                        tp3.delay = 0.0f;
                        tp3.method = UITweener.Method.Linear;
                        tp3.onFinished = delegate (UITweener tween3)
                        {
                            // Only the third bomb's chain triggers the explosion. Because the
                            // chains have equal lengths, this one call turns on all three
                            // colliders and effects.
                            if (!isBlockBreak)
                            {
                                isBlockBreak = true;
                                Complete_WapoinMove(false);
                            }
                            Destroy(tween3);
                        };
                        Destroy(tween1);
                    };
                    Destroy(tween);
                };
            }

            // At launch only the rabbit's line collider is live. Bomb colliders wait for
            // Complete_WapoinMove.
            if (pet_type == Definition_DataType.PET_KIND.RABBIT)
            {
                pet_lineCollider.enabled = true;
                pet_bombCollider.enabled = false;
                pet_bombCollider1.enabled = false;
                pet_bombCollider2.enabled = false;
            }
            else
            {
                pet_lineCollider.enabled = false;
                pet_bombCollider.enabled = false;
                pet_bombCollider1.enabled = false;
                pet_bombCollider2.enabled = false;
            }
        }
        else
        {
            // Reached through Update_DestroyWapen's countdown. Every collider is switched off and
            // the main sprite hidden; the extra sprites are hidden only while a bonus event is on.
            pet_bombCollider.enabled = false;
            pet_bombCollider1.enabled = false;
            pet_bombCollider2.enabled = false;
            pet_lineCollider.enabled = false;
            pet_waponsprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            if (BaseGame.boardcontrol.bisBonusEvent)
            {
                pet_waponsprite1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                pet_waponsprite2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }
    }

	/// <summary>
	/// 무기를 옮기고 나서, 해야할 일
	/// </summary>
    void Complete_WapoinMove(bool isPet = false)
    {
        Debug.Log("Complete_WapoinMove  " + isPet);
        // A bonus explosion turns on all three colliders at radius 50 with an effect at each.
        // Outside a bonus only the chick gets a collider and an effect here.
        if (BaseGame.boardcontrol.bisBonusEvent)
        {
            pet_bombCollider.enabled = true;
            pet_bombCollider1.enabled = true;
            pet_bombCollider2.enabled = true;
            pet_bombCollider.radius = 50.0f;
            pet_bombCollider1.radius = 50.0f;
            pet_bombCollider2.radius = 50.0f;
            BaseGame.effectsprite.Set_BombEffect(pet_bombCollider.transform.position);
            BaseGame.effectsprite.Set_BombEffect1(pet_bombCollider1.transform.position);
            BaseGame.effectsprite.Set_BombEffect2(pet_bombCollider2.transform.position);
        }
        else if (pet_type == Definition_DataType.PET_KIND.CHICK)
        {
            Debug.Log("pet_type == PET_KIND.CHICK");
            pet_bombCollider.enabled = true;
            BaseGame.effectsprite.Set_BombEffect(pet_bombCollider.transform.position);
        }


        // Passes isPet through so Set_DestroyWapen can treat the chick's own bomb and the bonus
        // launch differently.
        Set_DestroyWapen(isPet);
    }

	/// <summary>
	/// 펫 무기 사용을 끝났음을 설정해준다.
	/// </summary>
	/// <param name="isPet">If set to <c>true</c> the weapon was fired by the pet.</param>
    void Set_DestroyWapen(bool isPet = false)
    {
        Debug.Log("Set_DestroyWapen  " + isPet);

        // Starts the two-frame countdown in Update_DestroyWapen that ends in
        // Set_WaponState(false).
        m_delayTime = 0;
        if(BaseGame.boardcontrol.bisBonusEvent)
        {

            // In a bonus event this raises BaseGame.bBlockBreak, and a launch not fired by the pet
            // also tells the board Set_Bonus_Break(true).
            BaseGame.bBlockBreak = true;
            Debug.Log("bBlockBreak : " + BaseGame.bBlockBreak);
            if (!isPet)
            {
                BaseGame.boardcontrol.Set_Bonus_Break(true);
            }
        }
        pet_waponsprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        pet_lineCollider.enabled = false;

        // The pet-thrown chick bomb has its collider turned off again here; every other path
        // leaves the main bomb collider on at radius 50, overriding the smaller radius set at
        // creation, until Update_DestroyWapen switches it off.
        if (isPet && pet_type == Definition_DataType.PET_KIND.CHICK)
        {
            pet_bombCollider.enabled = false;
        }
        else
        {
            pet_bombCollider.enabled = true;
        }
      
        pet_bombCollider1.enabled = false;
        pet_bombCollider2.enabled = false;

        // All bomb radii end at 50 here, whatever radius creation set.
        pet_bombCollider.radius = 50.0f;
        pet_bombCollider1.radius = 50.0f;
        pet_bombCollider2.radius = 50.0f;

        // A pet launch plays one effect, and only for the chick. A non-pet launch plays all three
        // effects at the colliders' positions.
        if (isPet)
        {
            if (pet_type == Definition_DataType.PET_KIND.CHICK)
            {
                BaseGame.effectsprite.Set_BombEffect(pet_bombCollider.transform.position);
            }
        }
        else
        {
            BaseGame.effectsprite.Set_BombEffect(pet_bombCollider.transform.position);
            BaseGame.effectsprite.Set_BombEffect1(pet_bombCollider1.transform.position);
            BaseGame.effectsprite.Set_BombEffect2(pet_bombCollider2.transform.position);
        }
    }

    public void resetBomb()
    {
        // This can run before Set_PetCreate, so it fetches the weapon references by name when they
        // are missing.
        if (pet_waponsprite == null)
        {
            pet_waponsprite = GameObject.Find("pet_waponsprite").GetComponent<tk2dSprite>();
            pet_waponsprite1 = GameObject.Find("pet_waponsprite1").GetComponent<tk2dSprite>();
            pet_waponsprite2 = GameObject.Find("pet_waponsprite2").GetComponent<tk2dSprite>();
            pet_bombCollider = GameObject.Find("pet_bombcollider").GetComponent<SphereCollider>();
            pet_bombCollider1 = GameObject.Find("pet_bombcollider1").GetComponent<SphereCollider>();
            pet_bombCollider2 = GameObject.Find("pet_bombcollider2").GetComponent<SphereCollider>();
            pet_lineCollider = GameObject.Find("pet_linecollider").GetComponent<SphereCollider>();
        }
        // Leaves every weapon hidden and every collider off at radius 50. It does not touch
        // m_delayTime, so a countdown already running still ends in Set_WaponState(false).
        pet_waponsprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        pet_waponsprite2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        pet_lineCollider.enabled = false;

        pet_bombCollider.enabled = false;
        pet_bombCollider1.enabled = false;
        pet_bombCollider2.enabled = false;

        pet_bombCollider.radius = 50.0f;
        pet_bombCollider1.radius = 50.0f;
        pet_bombCollider2.radius = 50.0f;
    }

    void Update_DestroyWapen()
    {
        // An m_delayTime of 2 means no countdown is running. After Set_DestroyWapen sets it to 0,
        // the first call makes it 1 and the second makes it 2 and hides the weapon, so the
        // colliders stay on through those two frames.
        if (m_delayTime < 2)
        {
            m_delayTime++;
            if (m_delayTime == 2)
            {
                Set_WaponState(false);
            }
        }
    }
}
