/*
 * Sends a user drop-out request, resending on an error or a missing reply until it succeeds or the
 * attempt count passes five, then reports through Base's int callback.
 */
using UnityEngine;
using JalreTia;
using Utils;
using Aunp.Base;


public class DropOut : Base
{
	public DropOut()
	{
	}

	public void Start(onCallBackBaseResult func, GameObject loadicon){

		Count = 0;

		Connect(func, loadicon);

		sendDropOut();

	}


	private void sendDropOut(){

		Log.t("DropOut class sendDropOut");

		Count++;

		RalrevikPacket.Instance.sendUserDropOutPacket(DropOutResult);

	}

	private void DropOutResult(BasePacket packet){

		Log.t("DropOut class DropOutResult");

		int iResult = 0;        

		if (packet != null)
        {

			iResult = packet.getError();

			

            // Count is incremented before each send, so a failure is reported after the sixth
            // attempt, and a null packet is reported as -1.
            if (iResult != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				//오류 재시도
				if(Count > 5){

					CallBackFunc(iResult);

				}
				else {

					sendDropOut();

				}

				return;
			}

		}
        else
		{
			//응답없음

			if(Count > 5){

				CallBackFunc(-1);

			}
			else {


				sendDropOut();

			}



			return;
			
		}



 
		CallBackFunc(iResult);

		
	}

}
