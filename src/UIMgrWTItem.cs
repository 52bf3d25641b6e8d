using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrWTItem : MonoBehaviour 
{
	public UILabel _lblTroopName;
	public UILabel _lblTroopNum;

	/// <summary>
	/// The four listed troop codes show a rough count from GetAboutTroop. Any other code is looked
	/// up in unit data and shown as an exact comma-separated count.
	/// </summary>
	public void Init( int troopCode, int troopNum )
	{
		string name;
		string num;

		if ( troopCode == 50100100 )
		{
			name = Localization.Get ( "298" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == 50100200 )
		{
			name = Localization.Get ( "299" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == 50100300 )
		{
			name = Localization.Get ( "300" );
			num = Common.GetAboutTroop( troopNum );
		}
		else if ( troopCode == 50100400 )
		{
			name = Localization.Get ( "301" );
			num = Common.GetAboutTroop( troopNum );
		}
		else
		{
			UnitData data = ScriptManager.sInstance.GetUnitData ( troopCode );

			name = Localization.Get ( data.Name_Code );
			num = Common.ConvertCommaNumber ( troopNum );
		}


		_lblTroopName.text = name;
		_lblTroopNum.text = num;
	}
}
