// Stand-in for the game server's client SDK (not its code): the result codes that the in-memory
// server (RalrevikServer.cs) answers. Every reply carries one; 0 is success.
namespace JalreTia
{
	public enum Ralrevik_Error
	{
		E_SUCCESS_NON_ERROR = 0,

		// too little currency or too few items for a buy, a use or a draw
		E_NOT_ENOUGH_ITEM = 10002,
		// no such shop id, item, box, message, event or store SKU
		E_UNKNOWN_ID = 10003,
		// no account for the login id or authseq (not logged in, or dropped out)
		E_NO_ACCOUNT = 10004,
		// no object of that name in the account
		E_NO_OBJECT = 10005,
		// the event was already received in its period, or was not earned
		E_EVENT_NOT_AVAILABLE = 10006,
	}
}
