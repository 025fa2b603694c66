/*
 * Shows a combo banner animation with a matching sound and flies six effect sprites from random
 * spots above the screen to random end points. Init_Combopanel must run first to find the panel
 * and the seven sprites and hook the animation event. A "combo_end" frame event hides the panel
 * again.
 */
using UnityEngine;

public class combopanel_script : MonoBehaviour
{
	private tk2dSpriteAnimator m_panel_ani;
	
	private int m_combopanel_index;
	
	/// <summary>
	/// Sprite count. Index 0 has fixed positions and is never tweened; indexes 1..6 are tweened.
	/// </summary>
	private int m_animal_Max = 7;
	private GameObject[] m_sprite;



	// Use this for initialization
	void Start ()
	{
		BaseGame.combopanelscript = GetComponent<combopanel_script> ();
	}

	void Update ()
	{
	
	}

	public void Init_Combopanel ()
	{
		// Lookups happen once. After Destroy_Combopanel clears them, the next call finds the
		// objects again by name, "01_combo_effect0" to "01_combo_effect6".
		if (m_panel_ani == null) {
			m_panel_ani = GameObject.Find ("00_combo_panel").GetComponent<tk2dSpriteAnimator> ();
			m_panel_ani.AnimationEventTriggered = Delegate_ComboPanelAniEvent;
			
			m_sprite = new GameObject[m_animal_Max];
			for (int i = 0; i < m_animal_Max; i++) {
				m_sprite [i] = GameObject.Find ("01_combo_effect" + i);
			}
		}
		for (int i = 0; i < m_animal_Max; i++) {
			Set_EffectStartPos (i, false);
		}
	}

	public void Set_EffectStartPos (int _index, bool _isenabled)
	{
		// Indexes 7 and up are ignored.
		if (_index >= m_animal_Max) {
			return;
		}
		if (_index == 0) {

			m_sprite [_index].transform.localPosition = new Vector3 (0, 200, -10);
		} else {
			// Integer Random.Range excludes the upper bound, so x falls in -350..349.
			m_sprite [_index].transform.localPosition = new Vector3 (UnityEngine.Random.Range (-350, 350), 620, -10);
		}


		m_sprite [_index].renderer.enabled = _isenabled;
	}

	public Vector3 Get_EffectEndPos (int _index)
	{
		if (_index == 0) {
			return new Vector3 (0, 0, -10);
		}
		return new Vector3 (UnityEngine.Random.Range (-300, 300), UnityEngine.Random.Range (-400, -100), -10);
	}

	public void Destroy_Combopanel ()
	{
		if (m_panel_ani != null) {
			m_panel_ani.AnimationEventTriggered = null;
			m_panel_ani = null;

			for (int i = 0; i < m_animal_Max; i++) {
				m_sprite [i] = null;
			}
		}

	}

	public void Set_ComboPanelAction (int _index, bool _isStart)
	{
		m_combopanel_index = _index;
		// A bonus event hides the panel instead of starting it.
		if (BaseGame.boardcontrol.bisBonusEvent) {
			_isStart = false; 
		}

		if (_isStart) {
			// Clamps the index to 0..3. For example, 5 plays "game_combo_panel4" and sound
			// CM_COMBO01 + 3.
			m_combopanel_index = Mathf.Min (m_combopanel_index, 3);		
			m_combopanel_index = Mathf.Max (m_combopanel_index, 0);
		
			m_panel_ani.renderer.enabled = true;
			m_panel_ani.Play ("game_combo_panel" + (m_combopanel_index + 1));
			BaseGame.sound.Play_OneShot (CM_SOUND.CM_COMBO01 + m_combopanel_index);
			Set_SpriteAction ();
		} else {
			m_panel_ani.Stop ();
			m_panel_ani.renderer.enabled = false;
		}
	}

	private void Set_SpriteAction ()
	{
		for (int i = 1; i < m_animal_Max; i++) {
			Set_EffectStartPos (i, true);
			TweenPosition tweenpos = m_sprite [i].AddComponent<TweenPosition> ();
			tweenpos.from = m_sprite [i].transform.localPosition;
			tweenpos.to = Get_EffectEndPos (i);
			tweenpos.duration = 1.5f;
			tweenpos.delay = 0.0f;
			tweenpos.method = UITweener.Method.Linear;
			// Copies the loop variable so each callback hides its own sprite rather than the last
			// value of i.
			int index = i;
			tweenpos.onFinished = (UITweener tween) => {
				Complete_AnimalMove (index);
				// Each tween component removes itself when finished, so every combo adds a fresh
				// one per sprite.
				Destroy (tween);
			};

		}

	}

	public void Hide_Animal (bool _ismove)
	{
		for (int i = 0; i < m_animal_Max; i++) {
			Set_EffectStartPos (i, false);
		}
	}

	private void Complete_AnimalMove (int _index)
	{
		Set_EffectStartPos (_index, false);
	}




	private void Delegate_ComboPanelAniEvent (tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
	{
		switch (clip.GetFrame (frameNum).eventInfo) {
		case "combo_end":
			Set_ComboPanelAction (0, false);
			break;
		case "combo_move": 
	    
			break;
		}
	}
}
