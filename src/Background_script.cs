/*
 * Shifts five background layer transforms against the player's x position while the game is in the
 * GAME state, which gives a parallax effect. Init_BackGround must fill m_layer before that state
 * is reached, and Destroy_BackGround clears the references.
 */
using UnityEngine;

public class background_script : MonoBehaviour {

	Transform[] m_layer;
	int m_layercount = 5;

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(BaseGame.game_state == Definition_DataType.GAME_STATE.GAME)
		{
			for( int i = 0 ; i < m_layercount ; ++i)
			{		
				// Lower indices move farther: layer 0 uses factor -0.005 and layer 4 uses -0.001,
				// so a player at x 200 puts them at -1 and -0.2.
				m_layer[i].position = new Vector3(
					bar_script.obj_player.position.x * -((m_layercount-i) * 0.001f),
					m_layer[i].position.y, 
					m_layer[i].position.z);

			}     
		}
	}
	
	public void Init_BackGround()
	{if(m_layer == null)
		{
			m_layer = new Transform[m_layercount];
			
			for( int i = 0 ; i < m_layercount ; ++i)
			{
				m_layer[i] = GameObject.Find("05_background_layer" + (i+1)).GetComponent<Transform>();
			}
		}
		
	}
	public void Destroy_BackGround()
	{
		if(m_layer != null)
		{
			for( int i = 0 ; i < m_layercount ; ++i)
			{
				m_layer[i] = null;
			}
			m_layer = null;
		}
	}
}
