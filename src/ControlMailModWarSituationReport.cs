/*
 * Keeps the mail data passed to SetData; nothing here fills the label or the icon.
 */
using Boomlagoon.JSON;

public class ControlMailModWarSituationReport : ControlMailMod {

	JSONArray mData;
	public UILabel label;
	public UISprite iconShogun;
	// Use this for initialization
	void Start () {
	
	}

	public override void SetData (JSONArray data, JSONArray mailData) {
		mData = data;
	}
}
