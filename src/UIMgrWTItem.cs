/*
 * Fills one troop row. The four basic troop types get a fixed localized name and a count formatted
 * by Common.GetAboutTroop. Any other code is looked up in ScriptManager unit data and its count is
 * shown through ConvertCommaNumber.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrWTItem : MonoBehaviour 
{
	public UILabel _lblTroopName;
	public UILabel _lblTroopNum;

	public void Init( int troopCode, int troopNum )
	{
		string name;
		string num;

		if ( troopCode == (int)Common.TROOP_TYPE.INFANTRY )
		{
			name = Localization.Get ( "298" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == (int)Common.TROOP_TYPE.ARCHERY )
		{
			name = Localization.Get ( "299" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == (int)Common.TROOP_TYPE.CAVALRY )
		{
			name = Localization.Get ( "300" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == (int)Common.TROOP_TYPE.ASSASSIN )
		{
			name = Localization.Get ( "301" );
			num = Common.GetAboutTroop( troopNum );
		}
		else
		{
			// A code outside the four basic types must exist in unit data, because data is
			// dereferenced without a check.
			UnitData data = ScriptManager.sInstance.GetUnitData ( troopCode );

			name = Localization.Get ( data.Name_Code );
			num = Common.ConvertCommaNumber ( troopNum );
		}


		_lblTroopName.text = name;
		_lblTroopNum.text = num;
	}
}
