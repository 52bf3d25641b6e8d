/*
 * Drives one trap tile. SetCode looks up the unit definition for a trap code, sets the icon from
 * the trap atlas and the name label, and shows the owned count from GameData's trap list, while
 * HideItem turns the tile into an empty base slot. Start applies SetCode only when mCode was
 * preset to a nonzero value. Child objects are found by name on every call, so icon, panelAmount
 * and the panelName labels must exist wherever a method uses them without a null check.
 */
using UnityEngine;
using Boomlagoon.JSON;
public class ControlItemTrap : MonoBehaviour {

	public int mCode;
	public int mGrade;

	public GameObject iconEquipped;
	public JSONArray mData;
	public GameObject iconLocked;
	public GameObject iconSelected;
	public bool isSelected;

	void Awake () {
	}
	
	void OnDestroy() {
	}
	
	// Use this for initialization
	void Start () {
		if( mCode != 0 )
		{
			SetCode( mCode );
		}
	}

	public void HideItem()
	{
		// Assumes an icon child with a UISprite; there is no null check here.
		UISprite icon = Common.FindChildObject(gameObject,"icon").GetComponent<UISprite>();
		icon.gameObject.SetActive(false);


		UISprite sprBase = Common.FindChildObject(gameObject, "base").GetComponent<UISprite>();
		sprBase.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
		sprBase.spriteName = "base_23";


		iconEquipped = Common.FindChildObject(gameObject,"equipped");
		if( iconEquipped != null )
		{
			iconEquipped.SetActive(false);
		}
		
		GameObject panelAmount = Common.FindChildObject(gameObject,"panelAmount");
		if( panelAmount != null )
		{
			panelAmount.SetActive(false);
		}

		GameObject goName = Common.FindChildObject (gameObject, new string[]{"panelName", "Label"});
		if (goName != null) {
			UILabel lblName = goName.GetComponent<UILabel> ();
			if( lblName != null )
			{
				lblName.text = string.Empty;
			}
		}

	}

	public void SetCode( int code, int grade = 1 )
	{
		mCode = code;
		mGrade = grade;

		JSONObject unit = ScriptManager.sInstance.GetUnit(mCode );

		GameObject goName = Common.FindChildObject (gameObject, new string[]{"panelName", "Label"});
		GameObject goNum = Common.FindChildObject (gameObject, new string[]{"panelName", "lblNum"});
		UISprite icon = Common.FindChildObject(gameObject,"icon").GetComponent<UISprite>();

		icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_TRAP);

		icon.spriteName = unit["Asset"].Str;
		icon.gameObject.SetActive(true);

		if (goName != null) {
			goName.GetComponent<UILabel> ().text = Localization.Get (unit ["Name_code"].Str);

		}
		if(goNum != null)
		{
			JSONArray traps = GameData.sGameData.GetTraps();
			
			// The count defaults to 0, so a code absent from the trap list still shows a number.
			goNum.GetComponent<UILabel>().text = Localization.Get("2625") + " 0";
			
			// The loop does not stop at a match, so if a code appears twice the last entry's count
			// is shown.
			for (int i = 0; i < traps.Length; i++) {
				JSONArray trap = traps[i].Array;
				int trapCode = trap[0].Int;
				if(trapCode == code)
				{
				
					int maxCount = 9999999;

					// Counts above 9999999 are capped for display; a count of 12000000 shows as
					// 9999999.
					if(trap[1].Int > maxCount)
					{
						goNum.GetComponent<UILabel> ().text = Localization.Get("2625")+" "+Common.ConvertCommaNumber(maxCount);
					}else
					{
						goNum.GetComponent<UILabel> ().text = Localization.Get("2625")+" "+Common.ConvertCommaNumber(trap[1].Int);
					}
				}
			}
		}
	}
  

	public void SetData( JSONArray data )
	{

	}

	/// <summary>
	/// Shows the owned count for mCode plus addValue, clamped to 9999999; e.g. addValue 5 with 20
	/// owned shows 25. Duplicate entries for the code are summed, unlike in SetCode.
	/// </summary>
	public void RefreshNoUsedTrapValue(int addValue = 0)
	{
			GameObject goNum = Common.FindChildObject (gameObject, new string[]{"panelName", "lblNum"});
			JSONArray traps = GameData.sGameData.GetTraps();

			goNum.GetComponent<UILabel> ().text = Localization.Get("2625") + " 0";
			
		int maxCount = 9999999;
			int value = addValue;
			for (int i = 0; i < traps.Length; i++) {
				JSONArray trap = traps[i].Array;
				int code = trap[0].Int;
				if(code == mCode)
				{ 
					 
					value += trap[1].Int;
					// The clamp runs only on a matching entry, so an addValue above the cap with
					// no match is shown unclamped.
					if(value > maxCount)
					{
						value = maxCount;
					}
				}
			} 
		goNum.GetComponent<UILabel> ().text = Localization.Get("2625")+" "+Common.ConvertCommaNumber(value);
	}


	//언락 비활성화 상태
	public void Lock(){
			iconLocked = Common.FindChildObject (gameObject, "locked");
			if( iconLocked != null )
			{
				iconLocked.SetActive(true);
			}

	}

	//언락 활성화 상태
	public void unLock(){
			iconLocked = Common.FindChildObject (gameObject, "locked");
			if( iconLocked != null )
			{
				iconLocked.SetActive(false);
			}
	}

	public void SetAmount( int amount )
	{
		// No null check: panelAmount/Label must exist or this throws.
		UILabel lblAmount = Common.FindChildObject(gameObject,  new string[]{"panelAmount","Label"}).GetComponent<UILabel>();
		lblAmount.text = Common.ConvertCommaNumber(amount);
	}

	public void ShowAmount( bool isShow )
	{
		GameObject panelAmount = Common.FindChildObject(gameObject, "panelAmount");
		panelAmount.SetActive(isShow);
	}
	
	public void Select( bool isSelect )
	{
		// The flag is stored even when no selected child exists to show it.
		isSelected = isSelect;
		
		iconSelected = Common.FindChildObject(gameObject,"selected");
		if( iconSelected != null )
		{
			iconSelected.SetActive(isSelect);
		}
	}
}
