/*
 * On-screen keyboard that builds an input string one key at a time. The Input_ handlers append
 * digits, letters (upper case while shift is on) and, if enabled, a space through AddKey, which
 * caps the length and reports each change through onUpdateInput. Input_back deletes the last
 * character, Input_shift flips case and redraws every letter sprite, and Input_done hands the
 * string to onDoneInput once it reaches the minimum length.
 */
using UnityEngine;

public class engKeyboard : MonoBehaviour
{
	public delegate void delegateUpdateInput(string str);
	public delegate void delegateDone(string str);

	public engKeyboard.delegateUpdateInput onUpdateInput;
	public engKeyboard.delegateDone onDoneInput;

	/// <summary>
	/// m_iShift is 0 for lower case and 1 for upper case; it also forms the last character of each
	/// key sprite name.
	/// </summary>
	private int m_iShift = 0;
	private int m_iInputMin = 3;
	private int m_iInputMax = 8;
	private bool m_bInputSpace = false;
	private string m_strInput = string.Empty;

	// Use this for initialization
	void Start ()
	{
		// Start resets every field, so limits or space set through Set_InputMinMax or Enable_Space
		// before Start runs are replaced by min 3, max 12 and no space.
		m_iShift = 0;
		m_iInputMin = 3;
		m_iInputMax = 12;
		m_bInputSpace = false;
		m_strInput = string.Empty;

		SetKeyImage();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Needs GameObjects named key_a to key_z and key_shift in the scene. Each letter key gets
	/// sprite "btn_input_" plus its letter plus the shift state, e.g. key_q with shift on shows
	/// "btn_input_q1".
	/// </summary>
	void SetKeyImage()
	{
		int i;
		char ch = 'a';
		tk2dSprite spr;
		for (i = 0; i < 26; i++)
		{
			spr = GameObject.Find("key_" + ch).GetComponent<tk2dSprite>();
			spr.SetSprite("btn_input_" + ch + string.Empty + m_iShift);
			ch += (char)1;
		}
		spr = GameObject.Find("key_shift").GetComponent<tk2dSprite>();
		spr.SetSprite("btn_input_shift" + m_iShift);
	}

	public void Enable_Space(bool bSpace)
	{
		m_bInputSpace = bSpace;
	}

	public void Set_InputMinMax(int iMin, int iMax)
	{
		m_iInputMin = iMin;
		m_iInputMax = iMax;
	}

	void Input_shift()
	{
		if (m_iShift == 0)
		{
			m_iShift = 1;
		}
		else
		{
			m_iShift = 0;
		}

		SetKeyImage();
	}

	public string GetInputString()
	{
		return m_strInput;
	}

	/// <summary>
	/// Below the minimum length nothing happens and no callback fires.
	/// </summary>
	void Input_done()
	{
		if (m_iInputMin <= m_strInput.Length)
		{
			if (onDoneInput != null)
			{
				onDoneInput(m_strInput);
			}
		}
	}

	/// <summary>
	/// Does nothing on an empty string.
	/// </summary>
	void Input_back()
	{
		if ( m_strInput.Length <= 0)
		{
			return;
		}

		m_strInput = m_strInput.Remove(m_strInput.Length - 1);
		if (onUpdateInput != null)
		{
			onUpdateInput(m_strInput);
		}
	}

	void Input_space()
	{
		if (m_bInputSpace == false)
		{
			return;
		}

		AddKey(' ');
	}

	/// <summary>
	/// A maximum of zero or less means no limit. Otherwise a key is added only while the string is
	/// shorter than the maximum; with max 12 and 12 characters the key is dropped, yet
	/// onUpdateInput still fires with the unchanged text.
	/// </summary>
	void AddKey(char ch)
	{
		if (m_iInputMax <= 0 || m_iInputMax > m_strInput.Length)
		{
			m_strInput += ch;
		}
		if (onUpdateInput != null)
		{
			onUpdateInput(m_strInput);
		}
	}

	void Input_0()
	{
		AddKey('0');
	}
	void Input_1()
	{
		AddKey('1');
	}
	void Input_2()
	{
		AddKey('2');
	}
	void Input_3()
	{
		AddKey('3');
	}
	void Input_4()
	{
		AddKey('4');
	}
	void Input_5()
	{
		AddKey('5');
	}
	void Input_6()
	{
		AddKey('6');
	}
	void Input_7()
	{
		AddKey('7');
	}
	void Input_8()
	{
		AddKey('8');
	}
	void Input_9()
	{
		AddKey('9');
	}
	/// <summary>
	/// Shift stays on after a letter until Input_shift is called again; every letter handler
	/// follows this pattern.
	/// </summary>
	void Input_a()
	{
		if (m_iShift == 0)
		{
			AddKey('a');
		}	
		else
		{
			AddKey('A');
		}
	}
	void Input_b()
	{
		if (m_iShift == 0)
		{
			AddKey('b');
		}	
		else
		{
			AddKey('B');
		}
	}
	void Input_c()
	{
		if (m_iShift == 0)
		{
			AddKey('c');
		}	
		else
		{
			AddKey('C');
		}
	}
	void Input_d()
	{
		if (m_iShift == 0)
		{
			AddKey('d');
		}	
		else
		{
			AddKey('D');
		}
	}
	void Input_e()
	{
		if (m_iShift == 0)
		{
			AddKey('e');
		}	
		else
		{
			AddKey('E');
		}
	}
	void Input_f()
	{
		if (m_iShift == 0)
		{
			AddKey('f');
		}	
		else
		{
			AddKey('F');
		}
	}
	void Input_g()
	{
		if (m_iShift == 0)
		{
			AddKey('g');
		}	
		else
		{
			AddKey('G');
		}
	}
	void Input_h()
	{
		if (m_iShift == 0)
		{
			AddKey('h');
		}	
		else
		{
			AddKey('H');
		}
	}
	void Input_i()
	{
		if (m_iShift == 0)
		{
			AddKey('i');
		}	
		else
		{
			AddKey('I');
		}
	}
	void Input_j()
	{
		if (m_iShift == 0)
		{
			AddKey('j');
		}	
		else
		{
			AddKey('J');
		}
	}
	void Input_k()
	{
		if (m_iShift == 0)
		{
			AddKey('k');
		}	
		else
		{
			AddKey('K');
		}
	}
	void Input_l()
	{
		if (m_iShift == 0)
		{
			AddKey('l');
		}	
		else
		{
			AddKey('L');
		}
	}
	void Input_m()
	{
		if (m_iShift == 0)
		{
			AddKey('m');
		}	
		else
		{
			AddKey('M');
		}
	}
	void Input_n()
	{
		if (m_iShift == 0)
		{
			AddKey('n');
		}	
		else
		{
			AddKey('N');
		}
	}
	void Input_o()
	{
		if (m_iShift == 0)
		{
			AddKey('o');
		}	
		else
		{
			AddKey('O');
		}
	}
	void Input_p()
	{
		if (m_iShift == 0)
		{
			AddKey('p');
		}	
		else
		{
			AddKey('P');
		}
	}
	void Input_q()
	{
		if (m_iShift == 0)
		{
			AddKey('q');
		}	
		else
		{
			AddKey('Q');
		}
	}
	void Input_r()
	{
		if (m_iShift == 0)
		{
			AddKey('r');
		}	
		else
		{
			AddKey('R');
		}
	}
	void Input_s()
	{
		if (m_iShift == 0)
		{
			AddKey('s');
		}	
		else
		{
			AddKey('S');
		}
	}
	void Input_t()
	{
		if (m_iShift == 0)
		{
			AddKey('t');
		}	
		else
		{
			AddKey('T');
		}
	}
	void Input_u()
	{
		if (m_iShift == 0)
		{
			AddKey('u');
		}	
		else
		{
			AddKey('U');
		}
	}
	void Input_v()
	{
		if (m_iShift == 0)
		{
			AddKey('v');
		}	
		else
		{
			AddKey('V');
		}
	}
	void Input_w()
	{
		if (m_iShift == 0)
		{
			AddKey('w');
		}	
		else
		{
			AddKey('W');
		}
	}
	void Input_x()
	{
		if (m_iShift == 0)
		{
			AddKey('x');
		}	
		else
		{
			AddKey('X');
		}
	}
	void Input_y()
	{
		if (m_iShift == 0)
		{
			AddKey('y');
		}	
		else
		{
			AddKey('Y');
		}
	}
	void Input_z()
	{
		if (m_iShift == 0)
		{
			AddKey('z');
		}	
		else
		{
			AddKey('Z');
		}
	}
}
