/*
 * Tracks one pending request: Connect shows a loading panel and stores a result callback, and the
 * matching CallBackFunc overload later invokes that callback, clears it and hides the panel. Int
 * and packet callbacks live in separate fields, so the CallBackFunc overload must match the
 * Connect overload used. Count is a retry counter for subclasses.
 */
using UnityEngine;

public class Base
{

	GameObject	loading;
	public delegate void onCallBackBaseResult(int resultcode);
	public delegate void onCallBackBasePacketResult(Aunp.Base.BasePacket resultpacket );
	
	onCallBackBaseResult   callBack;
	onCallBackBasePacketResult   callBackPacket;

	int reTryCount;

	public Base(){
		reTryCount = 0;
	}
	public int Count{
		get{return reTryCount;}
		set{reTryCount = value;}
	}


	public void Connect(onCallBackBaseResult func, GameObject loadicon){
		loading = loadicon;

		Util_Game.Move_Panel(loading, true);


		CallBackSet(func);


	}


	
	public void Connect(onCallBackBasePacketResult func, GameObject loadicon){
		loading = loadicon;
		
		Util_Game.Move_Panel(loading, true);
		
		
		CallBackSet(func);
		
		
	}
	
	public void CallBackSet(onCallBackBaseResult func){
		// A null func leaves any earlier callback in place rather than clearing it.
		if (func != null) {
			callBack = func;
		}
	}
	
	public void CallBackSet(onCallBackBasePacketResult func){
		if (func != null) {
			callBackPacket = func;
		}
	}
	
	public void CallBackFunc(int code){


		if(callBack != null)
			callBack( code );
        
        callBack = null;


		Util_Game.Move_Panel(loading, false);
		loading = null;



    }
	
	public void CallBackFunc(Aunp.Base.BasePacket resultpacket){


		if(callBackPacket != null)
			callBackPacket( resultpacket );

        
        callBackPacket = null;


		Util_Game.Move_Panel(loading, false);
		loading = null;

    }

}
