/*
 * Opens a troop's ability popup from its icon: Init stores the troop code and callback, a click
 * fetches all the player's troops from the server, and a successful reply builds the popup and
 * initializes it with this troop's code.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrPanelTroopToMarch : MonoBehaviour
{
	int		_troopCode;
	PopUpManager.Callback _func;
	UIPopUpTroopAbilityInfo _troopAbilityInfo;

	public void Init(int troopCode, PopUpManager.Callback func)
	{
		_troopCode = troopCode;
		_func = func;
	}

	public void OnClickIcon()
	{
		// Code 0 means no troop, so the click is ignored.
		if( _troopCode == 0 )
			return;

		JSONObject jsonParams = new JSONObject();
		Network.sNetwork.Send( "getMyAllTroopsInfo", jsonParams, CallbackMyAllTroopsInfo );
	}

	public void CallbackMyAllTroopsInfo( JSONArray json )
	{
		int result = json[0].Int;
		if (result == 0) {
			GameObject popTroop = UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_TROOP_ABILITY_INFO, string.Empty, string.Empty, json, _func);
			_troopAbilityInfo = popTroop.GetComponent<UIPopUpTroopAbilityInfo>();

			_troopAbilityInfo.Init( _troopCode , json[1].Obj );
		}
	}
}
