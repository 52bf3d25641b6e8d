/*
 * Popup that lists troops in named groups. SetData is called from Start with mParam3 and takes
 * data[0] as a list of groups, each holding a name and a list of unit ID and count pairs. For each
 * group it adds a name header, a second header and one row per unit to _tbl, then lays the table
 * out once. Header rows are inset 20 pixels from the popup's sides, while unit rows span its full
 * width. Each row receives its name, or its unit ID and count, through the Init method of
 * UIMgrWTHead or UIMgrWTItem.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpWTTroopsDetail : UIPopUpRoot {
	
	[SerializeField]
	private GameObject _goHead1;
	[SerializeField]
	private GameObject _goHead2;
	[SerializeField]
	private GameObject _goItem1;
	
	[SerializeField]
	private UITable _tbl;
	
	void Start () {
		if(mParam3 != null) {
			SetData(mParam3);	
		}	
	}
	
	void Update () {
	}
	
	public void SetData(JSONArray data) {
		Debug.Log(data);
		
		JSONArray list = data[0].Array;

		for(int i = 0; i < list.Length; i++)
		{
			JSONArray troop = list[i].Array;
			
			AddHead1(troop[0].Str);
			AddHead2();
			
			JSONArray troops = troop[1].Array;
			
			for(int j = 0; j < troops.Length; j++)
			{
				AddItem(troops[j].Array);
			}
		}
		
		// Reposition runs once, after every row is parented, so the table lays the rows out in the
		// order they were created.
		_tbl.Reposition();
	}
	
	private void AddHead1(string name) {
		GameObject obj = Instantiate(_goHead1);
		obj.transform.SetParent(_tbl.transform, false);

		UIWidget widget = obj.GetComponent<UIWidget>();
		widget.leftAnchor.target = gameObject.transform;
		widget.rightAnchor.target = gameObject.transform;
		widget.leftAnchor.absolute = 20;
		widget.rightAnchor.absolute = -20;
		
		UIMgrWTHead mgr = obj.GetComponent<UIMgrWTHead>();
		mgr.Init(name);
	}
	
	private void AddHead2() {
		GameObject obj = Instantiate(_goHead2);
		obj.transform.SetParent(_tbl.transform, false);
		
		UIWidget widget = obj.GetComponent<UIWidget>();
		widget.leftAnchor.target = gameObject.transform;
		widget.rightAnchor.target = gameObject.transform;
		widget.leftAnchor.absolute = 20;
		widget.rightAnchor.absolute = -20;
	}
	
	private void AddItem(JSONArray troop) {
		GameObject obj = Instantiate(_goItem1);
		obj.transform.SetParent(_tbl.transform, false);
		
		UIWidget widget = obj.GetComponent<UIWidget>();
		widget.leftAnchor.target = gameObject.transform;
		widget.rightAnchor.target = gameObject.transform;
		widget.leftAnchor.absolute = 0;
		widget.rightAnchor.absolute = 0;
		
		UIMgrWTItem mgr = obj.GetComponent<UIMgrWTItem>();
		
		int id = troop[0].Int;
		int count = troop[1].Int;
		
		mgr.Init(id, count);
	}
}
