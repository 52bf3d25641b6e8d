/*
 * Displays one noble title slot: its ability bonuses, title icon, current holder and the Appoint
 * or Dismiss button. SetData keeps the title definition and the holder row, and the click handlers
 * pass both back unchanged through Func and FuncDismiss, which the owner assigns. A holder row
 * whose index 1 is 0 is treated as a vacant slot.
 */
using UnityEngine;

public class ControlItemNobleTitle : MonoBehaviour {
	public delegate void Callback (Boomlagoon.JSON.JSONObject data, Boomlagoon.JSON.JSONArray appointData);
	public UISprite sprShogunIcon;
	public UILabel  lblTitle;
	public UILabel  lblTitleInfo;
	public UILabel  lblName;
	public UIButton btnAppoint;
	public UIButton btnDismiss;
	public UISprite iconTitle;

	[SerializeField] private GameObject goSilhouette;

	Boomlagoon.JSON.JSONObject mData;
	Boomlagoon.JSON.JSONArray mAppointData;
	public Callback Func;
	public Callback FuncDismiss;
	[SerializeField] private UISprite allianceIcon;

	void Start () {
	}
	
	void Update () {
	}

	public void SetData(Boomlagoon.JSON.JSONObject data, Boomlagoon.JSON.JSONArray appointData, bool enableAppoint) {
		mData = data;
		mAppointData = appointData;

		string strInfo = string.Empty;
		// Only keys that parse as integers are ability codes. Each nonzero value adds a line "name
		// value% ", and negative values are wrapped in the [C31D00]…[-] colour tags. Example: keys
		// "12" = 5 and "30" = -3 give two lines, the second one coloured.
		foreach( System.Collections.Generic.KeyValuePair<string, Boomlagoon.JSON.JSONValue> kv in data ) {
			string key = kv.Key;

			int parsedKey = 0;
			if (int.TryParse(key, out parsedKey) == false) {
				continue;
			}

			Boomlagoon.JSON.JSONObject ability = ScriptManager.sInstance.GetAbility(parsedKey);
			string nameStr = Localization.Get(ability ["Name_code"].Str);

			int value = kv.Value.Int;
			if( value == 0) {
				continue;
			}

			if (0 > value) {
				strInfo += "[C31D00]";
			}

			strInfo += nameStr + " " + value + "% ";

			if (0 > value) {
				strInfo += "[-]";
			}


			strInfo += "\n";
		}
		// Removes the newline left after the last entry.
		strInfo = strInfo.TrimEnd(new char[]{ '\r', '\n' });
		iconTitle.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
		iconTitle.spriteName = "icon_title_" + mData ["Type"].Int;

		lblTitle.gameObject.GetComponent<UILocalize> ().SetKey (mData ["Name_Code"].Str);
		lblTitleInfo.text = strInfo;

		// An index 1 of zero means nobody holds the title, so the row is dropped and the slot is
		// drawn as empty.
		if (mAppointData != null && mAppointData [1].Long == 0) {
			mAppointData = null;
		}

		if (mAppointData == null) {
			lblName.text = Localization.Get ("609");

			if (allianceIcon != null)
				allianceIcon.enabled = false;
			sprShogunIcon.gameObject.SetActive (false);
		} else {
			// A non-empty index 4 is put in brackets before the holder name at index 2.
			if (mAppointData [4] == null || mAppointData [4].Str == string.Empty)
				lblName.text = mAppointData [2].Str;
			else
				lblName.text = "[" + mAppointData[4].Str + "]" + mAppointData[2].Str;


			// When index 5 is missing or empty, the sprite name is cleared but the icon's enabled
			// flag is left as it was.
			if (allianceIcon != null && (mAppointData [5] == null || mAppointData [5].Str == string.Empty))
				allianceIcon.spriteName = string.Empty;
			else if (allianceIcon != null) {
				allianceIcon.enabled = true;

				// Example: index 5 holding 7 gives sprite "m_0007".
				allianceIcon.spriteName = string.Format("m_{0:D4}",mAppointData[5].Int);
			}

			sprShogunIcon.spriteName = "shogun_face_" + mAppointData [3].Int;
			sprShogunIcon.gameObject.SetActive (true);
		}

		// A title of Type 1 never shows either button. Otherwise a vacant slot offers Appoint and
		// a held slot offers Dismiss, and btnDismiss may be absent.
		if (enableAppoint == true) {
			if (mData ["Type"].Int == 1) {
				btnAppoint.gameObject.SetActive (false);
				if (btnDismiss != null) {
					btnDismiss.gameObject.SetActive (false);
				}
			} else if (mAppointData == null) {
				btnAppoint.gameObject.SetActive (true);
				if (btnDismiss != null) {
					btnDismiss.gameObject.SetActive (false);
				}
			} else {
				btnAppoint.gameObject.SetActive (false);
				if (btnDismiss != null) {
					btnDismiss.gameObject.SetActive (true);
				}
			}
		} else {
			btnAppoint.gameObject.SetActive (false);
			if (btnDismiss != null) {
				btnDismiss.gameObject.SetActive (false);
			}
		}
	}
	public void OnClickAppoint() {
		if (Func != null) {
			Func(mData, mAppointData);
		}
	}

	public void OnClickDismiss() {
		if (FuncDismiss != null) {
			FuncDismiss(mData, mAppointData);
		}
	}

}
