using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpTroopAbilityInfo : UIPopUpRoot {

	
	[SerializeField]private WidgetTroopStatus       _widgetTroopStatus;     // 유닛 데이터
	[SerializeField]private WidgetTroopPositioning  _widgetTroopPositioning;
	[SerializeField]private WidgetTroopRemove       _widgetTroopRemove;
	
	
	private UnitData                        _unitData;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Init must run before any of the widgets are used. The remove widget gets mFunc so that its
	/// result reaches whoever opened the popup.
	/// </summary>
	public void Init(int troopCode,JSONObject param)
	{
		_unitData = new UnitData(troopCode);
		
		// status
		_widgetTroopStatus.Init(_unitData);
		
		_widgetTroopPositioning.Init(_unitData,param);
		
		// remove
		_widgetTroopRemove.Init(_unitData,mFunc);
	}
}
