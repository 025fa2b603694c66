/*
 * A lazily created single instance derived from Base, whose setFreinds only logs a message and
 * keeps nothing from the packet it is given.
 */
using UnityEngine;

public class GameFriends : Base 
{

	static GameFriends _instance = null;

	public static GameFriends Instance {
		get {
			if (_instance == null) {
				_instance = new GameFriends ();
				if (_instance == null) {
					Utils.Log.t ("GameFriends is null.");
				}
			}
			return _instance;
		}
	}

	public void setFreinds(Aunp.Base.BasePacket packet)
	{
		Utils.Log.t ("GameFriends setFreinds.");
	}
}
