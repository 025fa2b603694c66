/*
 * Loads localized UI strings and error messages from a JSON text asset under Resources, and serves
 * them through one shared instance created on first access. InitTextManager must run first; until
 * then the list and both dictionaries are empty, so every getter returns its fallback string.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Textmanager
{
	#region member variable
	private static Textmanager _instance;

	/// <summary>
	/// Each value is a position in the JSON "text" array, so this order must match that array; for
	/// example _DROPOUT_CHECK is 1 and reads the second entry.
	/// </summary>
	public enum TEXTINDEX
	{
		_NONE=-1,
		_TERM_CHECK=0,
		_DROPOUT_CHECK,
		_DROPOUT_ERROR,
		_BUYITEM_ERROR,
		_SENDGAMERESULT_ERROR,
		_BUYHERO,
		_BUYHERO_ERROR,
		_HEROCHANGE_ERROR,
		_HEROUPGRADE_ERROR,
		_REGISTER_LIMITDAY,
		_REGISTER_BLACKUSER,
		_AFTER_RETRY,
		_PADDLE_ONOFFCHANGE_QUESTION,
		_KAKAO_INVITEMESSAGE_QUESTION,
		_KAKAO_INVITEMESSAGE_SEND,
		_KAKAO_PADDLE_QUESTION,
		_KAKAO_PADDLE_RECEIVE,
		_BUY_QUESTION,
		_BUY_COIN_COMPLETE,
		_BUY_PAD_COMPLETE,
		_BUY_RUBY_COMPLETE,
		_CANCEL,
		_FAILED,
		_COMPLETE,
		_INDEMNITY_COMPLETE
	}

	public List<string> Textlist = new List<string>();
	public Dictionary<int, string> RalrevikErrorTextDic = new Dictionary<int, string>();
	public Dictionary<int, string> KakaoErrorTextDic = new Dictionary<int, string>();
	#endregion

	public static Textmanager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Textmanager();
			}
			return _instance;
		}
	}

	public void InitTextManager(string langcode)
	{
		TextAsset asset = Resources.Load(string.Format("Data/TextData_{0}",langcode), typeof(TextAsset)) as TextAsset;
		if(asset == null)
		{
			// Falls back to the English asset when none exists for the given language code.
			asset = Resources.Load(string.Format("Data/TextData_en", langcode), typeof(TextAsset)) as TextAsset;
		}
		JSONNode node = SimpleJSON.JSONNode.Parse(asset.ToString());
		
		JSONNode entries = node["text"];
		// Clearing before each fill lets a later call switch language without keeping old entries.
		Textlist.Clear();
		for(int i=0; i<entries.Count; ++i)
		{
			JSONNode item = entries[i];
			Textlist.Add(item["value"].Value.ToString());
		}

		entries = node["RalrevikError"];
		RalrevikErrorTextDic.Clear();
		for(int i=0; i<entries.Count; ++i)
		{
			JSONNode item = entries[i];
			// Add throws if two entries share a code.
			RalrevikErrorTextDic.Add(item["code"].AsInt, item["value"].Value.ToString());
		}

		entries = node["KakaoError"];
		KakaoErrorTextDic.Clear();
		for(int i=0; i<entries.Count; ++i)
		{
			JSONNode item = entries[i];
			KakaoErrorTextDic.Add(item["code"].AsInt, item["value"].Value.ToString());
		}
	}

	public string getText(TEXTINDEX index)
	{
		// _NONE (-1) and any value past the loaded count get the fixed message instead of an
		// exception.
		if((int)index >= 0 && (int)index < Textlist.Count)
		{
			return Textlist[(int)index];
		}
		else
		{
			return "index is over count of text.";
		}
	}

	public string getRalrevikErrorText(int code)
	{
		// Unknown codes yield "none." rather than throwing.
		if(RalrevikErrorTextDic.ContainsKey(code) == false)
		{
			return "none.";
		}
		return RalrevikErrorTextDic[code];
	}

	public string getKakaoErrorText(int code)
	{
		if(KakaoErrorTextDic.ContainsKey(code) == false)
		{
			return "none.";
		}
		return KakaoErrorTextDic[code];
	}
}
