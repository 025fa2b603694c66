/*
 * Shows two paddle guns that fire bullets from a pool of ten while they are active.
 * Set_ActivePadGune switches them on or off, and its first call finds the two gun animators and
 * builds the pool. The tk2d animator callbacks then chain the clips: start leads to loop, each
 * "gune_shot" frame event fires the next bullet and counts it in gun_count, and a finished loop
 * either replays or ends once the shot limit is reached. Switching off during a bonus stage also
 * resets the bonus state, restores elapsedTime from Old_Hp and hides four background lights.
 */
using System;
using Aunp;
using UnityEngine;
using System.Collections.Generic;

public class padgune_script : MonoBehaviour
{
    
    [Header("Gun parameter")]
    private List<bullet_script> bulletList = new List<bullet_script>();
    /// <summary>
    /// Shots per gun, set when the start clip finishes: 8 plus the level of pet 7 when that pet is
    /// selected, and 5 more for character 5 with pet 11, so pet 7 at level 3 gives 11.
    /// </summary>
    int GUNSHOT_MAX = 8;
    
    [Header("Gun & Bullet Object")]
    public GameObject bullet_prefabs;
    public GameObject bullet_parent;
    private bool m_isActive;
    /// <summary>
    /// Null until Init_Bullet runs; index 0 and 1 match the objects "0_mover_gune" and
    /// "1_mover_gune".
    /// </summary>
    private tk2dSpriteAnimator[] m_gune;
    /// <summary>
    /// Ring cursor into bulletList for the next bullet to fire, kept between 0 and bullet_maxcount
    /// - 1.
    /// </summary>
    private int bullet_index;
    private int bullet_maxcount;

    private int gun_count;
    
    void Start()
    {
        BaseGame.padgunescript = GetComponent<padgune_script>();
    }
    
	void Update ()
    {
        if(m_isActive == true)
        {
            // The guns stay up only while the board stands still and are shut down as soon as it
            // moves, as the bear gun and the laser are.
            if(BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP)
            {
                Set_ActivePadGune(false);
            }
        }
	}

    void Init_Bullet()
    {
        // The null check makes this run once; later calls return without rebuilding the pool.
        if (m_gune == null)
        {
            m_gune = new tk2dSpriteAnimator[2];
            for (int i = 0; i < 2; ++i)
            {
                m_gune[i] = GameObject.Find(i + "_mover_gune").GetComponent<tk2dSpriteAnimator>();
            }

            bullet_index = 0;
            bullet_maxcount = 10;
            bulletList.Clear();
            for (int i = 0; i < bullet_maxcount; ++i)
            {
                GameObject go = Instantiate(bullet_prefabs) as GameObject;
                go.name = "bullet";
                go.transform.parent = bullet_parent.transform;
                bullet_script bulletcs = go.GetComponent<bullet_script>();
                bulletList.Add(bulletcs);
                bulletList[i].Set_Create();
            }
        }
    }

    public void Set_ActivePadGune(bool _isActive)
    {
        // Builds the pool first, so even a first call with false has the animators it stops.
        Init_Bullet();

        m_isActive = _isActive;
        if (_isActive)
        {
            // The shots are counted afresh, also where a bonus stage starts the loop at once.
            gun_count = 0;
            for (int i = 0; i < 2; ++i)
            {
                m_gune[i].renderer.enabled = true;
                if(BaseGame.boardcontrol.bisBonusStage == false)    //setting
                    m_gune[i].Play("paddle_gune_shot_start");
                else
                {
                    // The start clip is skipped here, so GUNSHOT_MAX keeps its last value, which
                    // is 8 before any start clip has finished.
                    m_gune[i].Play("paddle_gune_shot_loop");    //if bonus stage
                }
                m_gune[i].AnimationEventTriggered = Delegate_GuneEvent;
                m_gune[i].AnimationCompleted = CopmpleteDelegate_Gune;
            }
        }
        else
        {
            for (int i = 0; i < 2; ++i)
            {
                // Completion of the end clip clears both callbacks and hides the gun.
                m_gune[i].Stop();
                m_gune[i].Play("paddle_gune_shot_end");
                m_gune[i].AnimationCompleted = CopmpleteDelegate_Gune;
            }

            if (BaseGame.boardcontrol.bisBonusStage)
            {
                //보너스 스테이지 예외처리
                BaseGame.boardcontrol.Clear_BonusItem();
                BaseGame.boardcontrol.bisBonusEvent = false;
                BaseGame.boardcontrol.bisBonusStage = false;
                // Only done while the bonus flag is still set, so a second call with false skips
                // this reset.
                BaseGame.gamecontrol.elapsedTime = BaseGame.boardcontrol.Old_Hp;

                //이펙트 리셋
                MeshRenderer Light1 = GameObject.Find("05_background_light1").GetComponent<MeshRenderer>();
                MeshRenderer Light2 = GameObject.Find("06_background_light2").GetComponent<MeshRenderer>();
                MeshRenderer Light3 = GameObject.Find("07_background_light3").GetComponent<MeshRenderer>();
                MeshRenderer Light4 = GameObject.Find("08_background_light4").GetComponent<MeshRenderer>();
        
                Light1.enabled = false;
                Light2.enabled = false;
                Light3.enabled = false;
                Light4.enabled = false;

            }
        }
    }

    void Set_shooting(string _name)
    {
        // Gun 0 fires with true as the second argument, the other gun with false.
        if (_name == "0_mover_gune")
        {
            bulletList[bullet_index].Set_Active(true, true);
        }
        else
        {
            bulletList[bullet_index].Set_Active(true, false);
        }
        
        bullet_index++;
        // Wraps after the tenth bullet: index 9 goes back to 0, so the first bullet in the pool is
        // used again.
        if (bullet_index > bullet_maxcount - 1)
        {
            bullet_index = 0;
        }
    }

    void CopmpleteDelegate_Gune(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        if (clip == ani.GetClipByName("paddle_gune_shot_start"))
        {
            int selectpet = SaveLoad.instance.selectpet;

            if (selectpet == 7 && SaveLoad.instance.pet_level[7] > 0)
            {
                GUNSHOT_MAX = 8 + SaveLoad.instance.pet_level[selectpet];
            }
            else
            {
                GUNSHOT_MAX = 8;
            }
            
            if(SaveLoad.instance.selectchr == 5 && selectpet == 11)
            {
                GUNSHOT_MAX = GUNSHOT_MAX + 5;
            }

            // The loop phase begins counting from zero.
            gun_count = 0;
            ani.Play("paddle_gune_shot_loop");
            ani.AnimationEventTriggered = Delegate_GuneEvent;
            ani.AnimationCompleted = CopmpleteDelegate_Gune;
        }
        else if (clip == ani.GetClipByName("paddle_gune_shot_end"))
        {
            ani.AnimationEventTriggered = null;
            ani.AnimationCompleted = null;
            ani.renderer.enabled = false;
        }
        else if (clip == ani.GetClipByName("paddle_gune_shot_loop"))
        {
            // Both guns add to gun_count, so with GUNSHOT_MAX 8 the guns shut down at the first
            // loop end once 16 shots are counted; whichever gun finishes first stops both.
            if (gun_count/2 >= GUNSHOT_MAX)
            {
                Set_ActivePadGune(false);
                gun_count = 0;
            }
            else
            {
                ani.Play("paddle_gune_shot_loop");
                ani.AnimationEventTriggered = Delegate_GuneEvent;
                ani.AnimationCompleted = CopmpleteDelegate_Gune;
            }
        }
    }

    void Delegate_GuneEvent(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
    {
        // Only frames tagged "gune_shot" act; other event frames fall through.
        switch (clip.GetFrame(frameNum).eventInfo)
        {
            case "gune_shot":
                Set_shooting(ani.Sprite.name);
                BaseGame.sound.Play_MultySound(CM_SOUND.SFX_ITEM_GUNE);
                gun_count++;
                break;
        }
    }
}
