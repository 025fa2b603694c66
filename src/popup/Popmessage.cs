/*
 * Each method loads and spawns the popup_confirm prefab from Resources and sends it the text
 * through SetText. Popup stores the callback in onYesClick, while PopupLoginError stores it in
 * onOKClick.
 */
using UnityEngine;

namespace popup
{
	class Popmessage
	{
		public static void Popup(popup_confirm.onConfirmCallback func, string text)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/popup_confirm"));
			obj.SendMessage("SetText", text);
			obj.GetComponent<popup_confirm>().onYesClick = func;
		}
		
		public static void PopupLoginError(popup_confirm.onConfirmCallback func, string text)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/popup_confirm"));
			obj.SendMessage("SetText", text);
			obj.GetComponent<popup_confirm>().onOKClick = func;
		}

	}

}
