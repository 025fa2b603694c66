/*
 * Plays tk2d sprite effects at board positions. Block effects come from a pool of 100 animators
 * built on the first Set_Effect call and reused round-robin. The laser effect and the three bomb
 * effects each keep one animator, made the first time it is needed. Every played effect registers
 * EffectAni_CompleteDelegate, which parks the animator at BoardControl.endPosition when its clip
 * ends, so the objects are reused across calls and not destroyed.
 */
using UnityEngine;


public class effect_sprite : MonoBehaviour
{
	public GameObject		Effect_Prefabs;
	
    //내가 추가한 CM_Object 정보 및 데이터
	private	int blockeffect_index;
	private	int blockeffect_Maxindex;
	
    private System.Collections.Generic.List<tk2dSpriteAnimator> blockeffectEmptyList= null;
	

    tk2dSpriteAnimator bombeffect;
	tk2dSpriteAnimator bombeffect1;
    tk2dSpriteAnimator bombeffect2;
    tk2dSpriteAnimator lasereffect;

    void Start()
    {
        // Publishes this component through BaseGame.effectsprite so other scripts can request
        // effects through it.
        BaseGame.effectsprite = this.GetComponent<effect_sprite>();
    }

    public void Set_LaserEffect(Vector3 _pos)
    {
        if(lasereffect == null)
        {
            GameObject obj = Instantiate(Effect_Prefabs) as GameObject;
            obj.transform.parent = this.gameObject.transform;
            lasereffect = obj.GetComponent<tk2dSpriteAnimator>();
        }
        // The laser effect sits 60 units above the given point and 0.1 lower in z than it.
        lasereffect.transform.position = new Vector3(_pos.x,_pos.y + 60.0f,_pos.z-0.1f);
        lasereffect.Play("effect_pet1");
        lasereffect.AnimationCompleted = EffectAni_CompleteDelegate;
    }
    public void Set_BombEffect(Vector3 _pos)
    {
        if (bombeffect == null)
        {
            GameObject obj = Instantiate(Effect_Prefabs) as GameObject;
            obj.transform.parent = this.gameObject.transform;
            bombeffect = obj.GetComponent<tk2dSpriteAnimator>();
        }
        bombeffect.transform.position = new Vector3(_pos.x, _pos.y , _pos.z);
        bombeffect.Play("effect_pet3");
        bombeffect.AnimationCompleted = EffectAni_CompleteDelegate;
    }
	public void Set_BombEffect1(Vector3 _pos)
    {
        if (bombeffect1 == null)
        {
            GameObject obj = Instantiate(Effect_Prefabs) as GameObject;
            obj.transform.parent = this.gameObject.transform;
            bombeffect1 = obj.GetComponent<tk2dSpriteAnimator>();
        }
        bombeffect1.transform.position = new Vector3(_pos.x, _pos.y , _pos.z);
        bombeffect1.Play("effect_pet3");
        bombeffect1.AnimationCompleted = EffectAni_CompleteDelegate;
    }
    public void Set_BombEffect2(Vector3 _pos)
    {
        if (bombeffect2 == null)
        {
            GameObject obj = Instantiate(Effect_Prefabs) as GameObject;
            obj.transform.parent = this.gameObject.transform;
            bombeffect2 = obj.GetComponent<tk2dSpriteAnimator>();
        }
        bombeffect2.transform.position = new Vector3(_pos.x, _pos.y , _pos.z);
        bombeffect2.Play("effect_pet3");
        bombeffect2.AnimationCompleted = EffectAni_CompleteDelegate;
    }
	
	/// <summary>
	/// Appends a new animator and then reads it back by _index, so calls must come in order with
	/// _index equal to the list's count before the add, as the setup loop does starting from 0.
	/// </summary>
	private void Instantiate_Effect(int _index)
	{
		GameObject obj = Instantiate(Effect_Prefabs) as GameObject;
       
        blockeffectEmptyList.Add(obj.GetComponent<tk2dSpriteAnimator>());
        blockeffectEmptyList[_index].transform.parent = this.gameObject.transform;
	}
	
    public void Set_Effect(bool _isview, Vector3 _pos, EFFECT_BLOCK _effecttype)
    {
		// The pool is built on first use, whether that call shows effects or hides them.
		if(blockeffectEmptyList == null) {
			blockeffectEmptyList 		= new System.Collections.Generic.List<tk2dSpriteAnimator>();
			blockeffect_index 			= 0;
			blockeffect_Maxindex 		= 100;
			
			blockeffectEmptyList.Clear();
			
			for (int index= 0; index < blockeffect_Maxindex ; index++)
			{
				Instantiate_Effect(index);
			}
		}
		
		// GUNE and BONUS both play effect_block_gune raised 30 units; a type matching none of the
		// four branches plays nothing but still advances the index.
		if(_isview == true) { 
			if(_effecttype == EFFECT_BLOCK.GUNE) {
				_pos = new Vector3(_pos.x, _pos.y + 30, _pos.z);
				View_Effect(blockeffect_index, _pos, "effect_block_gune");
			}
			else if(_effecttype == EFFECT_BLOCK.LAGER) {
				View_Effect(blockeffect_index, _pos, "effect_block_laser");
			}
			else if(_effecttype == EFFECT_BLOCK.NONE) {
				View_Effect(blockeffect_index, _pos, "effect_block");
			}
			else if(_effecttype == EFFECT_BLOCK.BONUS) {
				_pos = new Vector3(_pos.x, _pos.y + 30, _pos.z);
				View_Effect(blockeffect_index, _pos, "effect_block_gune");
			}
			// Round-robin slot: after slot 99 the index wraps to 0, so the 101st effect reuses the
			// animator of the 1st even if its clip is still playing.
			blockeffect_index++;
			if(blockeffect_index > blockeffect_Maxindex - 1)
				blockeffect_index = 0;
			
		}
		else {
			// Hiding parks every pooled animator at the end position without stopping its clip.
			for (int index = 0; index < blockeffectEmptyList.Count ; index++)
			{
				blockeffectEmptyList[index].transform.position = BoardControl.endPosition;
			}
		}	
    }
	
	// index를 참조해서 플레이
	private void View_Effect(int _index, Vector3 _pos, string _playname)
	{
		blockeffectEmptyList[_index].transform.position = new Vector3(_pos.x,_pos.y,_pos.z);
		blockeffectEmptyList[_index].Play( _playname  );
        blockeffectEmptyList[_index].AnimationCompleted = EffectAni_CompleteDelegate;
	}
	
    private void EffectAni_CompleteDelegate( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        // 애니메이션 종료시 처리해야할 작업들..
        ani.AnimationCompleted = null;
        // Moving to BoardControl.endPosition is how a finished effect is hidden; the animator
        // stays alive for the next call that picks it.
        ani.transform.position = BoardControl.endPosition;
    }	
	
}
