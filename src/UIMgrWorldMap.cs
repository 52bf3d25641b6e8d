/*
 * Runs the world map screen: a grid of six area cells, an area map listing empires fetched from
 * the server, and entry into a chosen empire. Start labels the areas and requests getEmpireList.
 * The reply rebuilds the empire grid with one button per empire, and each button's name holds its
 * empire code. OnClickAreaMap switches the area map to the clicked area, OnClickWorldMap hides it
 * again, and OnClickEmpire stores the chosen empire and loads the empirefield scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Boomlagoon.JSON;

public class UIMgrWorldMap : UIMgrRoot
{
    /// <summary>
    /// goWorldMap holds the area grid and the Panel that is toggled together with goAreaMap.
    /// goItemEmpire is the template cloned once per empire.
    /// </summary>
    public GameObject goWorldMap;
    public GameObject goAreaMap;
    public GameObject goItemEmpire;

	// Use this for initialization
	void Start () 
	{
        // The cells are children named "1" to "6", and each gets the localized prefix plus a fixed
        // region code.
        for (int i=1; i<=6; i++)
        {
            GameObject go = Common.FindChildObject(goWorldMap, "Scroll View", "Grid", i.ToString());
            UILabel lblAreaName = Common.FindChildObject(go, "panel", "panelAreaCode", "Label").GetComponent<UILabel>();
            switch (i)
            {
                case 1:
                    lblAreaName.text = Localization.Get("2099") + " : NA";
                    break;
                case 2:
                    lblAreaName.text = Localization.Get("2099") + " : EU";
                    break;
                case 3:
                    lblAreaName.text = Localization.Get("2099") + " : AS";
                    break;
                case 4:
                    lblAreaName.text = Localization.Get("2099") + " : SA";
                    break;
                case 5:
                    lblAreaName.text = Localization.Get("2099") + " : AF";
                    break;
                case 6:
                    lblAreaName.text = Localization.Get("2099") + " : OA";
                    break;
                default:
                    break;
            }
        }        

        JSONObject json = new JSONObject();
        Network.sNetwork.Send("getEmpireList", json, CallbackGetEmpireList);

        UISprite sprArea = Common.FindChildObject(goAreaMap, "Scroll View", "1").GetComponent<UISprite>();
        UILabel lblAreaName1 = Common.FindChildObject(goAreaMap, "Panel", "panelAreaCode", "Label").GetComponent<UILabel>();
        // The area map opens labelled as AS, matching cell 3.
        lblAreaName1.text = Localization.Get("2099")+" : AS";

        GameObject goButton = Common.FindChildObject(goWorldMap, "Panel");
        goButton.SetActive( true );
        goAreaMap.SetActive( true );
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public override void OnChangePanel()
    {
        base.OnChangePanel();
        // Each time the area map panel becomes current, a fresh empire list is requested.
        if (currentPanel == goAreaMap)// 우주지도 버튼 클릭
        {
			JSONObject json = new JSONObject();
			Network.sNetwork.Send("getEmpireList", json, CallbackGetEmpireList);
        }
    }

    /// <summary>
    /// json[0] is the result code and json[1] holds the empire rows. On 0 the grid is emptied and
    /// rebuilt, so repeated replies do not pile up items.
    /// </summary>
    void CallbackGetEmpireList(JSONArray json)
    {
        int result = json[0].Int;
        if (result == 0)
        {
            JSONArray arrEmpire = json[1].Array;

            UIGrid grid = Common.FindChildObject(goAreaMap, "Scroll View", "1", "Grid").GetComponent<UIGrid>();
            NGUITools.DestroyChildren(grid.gameObject.transform);

            for (int i=0; i<arrEmpire.Length; i++)
            {
                JSONArray empireRow = arrEmpire[i].Array;

                GameObject go = Instantiate(goItemEmpire);
                UILabel lblEmpire = Common.FindChildObject(go, "panelName", "Label").GetComponent<UILabel>();
                UISprite flag = Common.FindChildObject(go, "flag").GetComponent<UISprite>();
                GameObject frame = Common.FindChildObject(go, "frame");
                UISprite emblem = Common.FindChildObject(go, "frame", "emblem").GetComponent<UISprite>();

                // Row layout as read here: [0] is the empire code, kept as the object name for
                // OnClickEmpire; [2] is the display name; [4] is the flag suffix; [6] is the
                // emblem number.
                go.name = empireRow[0].Str;
                lblEmpire.text = empireRow[2].Str;
                // An empty flag suffix hides the flag rather than naming a sprite.
                if (empireRow[4].Str == string.Empty)
                {
                    flag.gameObject.SetActive(false);
                }
                else
                {
                    flag.gameObject.SetActive(true);
                    flag.spriteName = "flag_" + empireRow[4].Str;
                }
                // An emblem number of 0 hides the frame. Otherwise the number is zero-padded to
                // four digits, so 7 gives m_0007.
                if (empireRow[6].Int == 0 )
                {
                    frame.SetActive(false);
                }
                else
                {
                    frame.SetActive(true);
                    emblem.spriteName = string.Format("m_{0:D4}", empireRow[6].Int);
                }

                go.transform.SetParent(grid.gameObject.transform, false);

				EventDelegate ed = new EventDelegate();
				ed.SetEx( this , "OnClickEmpire" , go );
				EventDelegate.Add( go.GetComponent< UIButton >().onClick , ed );
            }

            grid.enabled = true;
        }
    }

    public void OnClickWorldMap()
    {
        GameObject goButton = Common.FindChildObject(goWorldMap, "Panel");
        goButton.SetActive(false);
        goAreaMap.SetActive(false);
    }

    /// <summary>
    /// The clicked cell's name serves as both the area index and the sprite name shown on the area
    /// map.
    /// </summary>
    public void OnClickAreaMap(GameObject go)
    {
        int index = int.Parse(go.name);
        UISprite sprArea = Common.FindChildObject(goAreaMap, "Scroll View", "1").GetComponent<UISprite>();
        UILabel lblAreaName1 = Common.FindChildObject(goAreaMap, "Panel", "panelAreaCode", "Label").GetComponent<UILabel>();

        GameObject grid = Common.FindChildObject(sprArea.gameObject, "Grid");
        // The empire grid is hidden for every area except 3, which turns it back on below.
        grid.SetActive(false);

        sprArea.spriteName = go.name;

        switch (index)
        {
            case 1:
                lblAreaName1.text = Localization.Get("2099") + " : NA";
                break;
            case 2:
                lblAreaName1.text = Localization.Get("2099") + " : EU";
                break;
            case 3:
                lblAreaName1.text = Localization.Get("2099") + " : AS";
                grid.SetActive(true);
                break;
            case 4:
                lblAreaName1.text = Localization.Get("2099") + " : SA";
                break;
            case 5:
                lblAreaName1.text = Localization.Get("2099") + " : AF";
                break;
            case 6:
                lblAreaName1.text = Localization.Get("2099") + " : OA";
                break;
            default:
                break;
        }

        GameObject goButton = Common.FindChildObject(goWorldMap, "Panel");
        goButton.SetActive(true);
        goAreaMap.SetActive(true);
    }

    /// <summary>
    /// Sets the centre to a fixed 400, 200 and records the empire code taken from the item name,
    /// then loads the empirefield scene.
    /// </summary>
    public void OnClickEmpire(GameObject go)
    {
        GameData.sGameData.mTargetCenter[0] = 400;
        GameData.sGameData.mTargetCenter[1] = 200;

        int empire = int.Parse(go.name);
        GameData.sGameData.mMyEmpireCode = empire;

        SceneManager.LoadScene("empirefield");
        UIMgrMenu.Instance.ClosePanel();
    }
}
