/*
 * Panel for choosing which resource building goes on a ground slot. Each OnClick handler sets
 * BuildingCode on mKingdomGround, calls UpdateBuilding, and moves the highlight frame to the
 * matching entry of panelBuildings. Awake initialises the root with InitRoot(true), registers the
 * static Instance and shows panel1, and OnDestroy calls DestroyRoot.
 */
using UnityEngine;
using JsonFx.Json;

public class UIMgrGround : UIMgrBuildingRoot
{
    public static UIMgrGround Instance;
    public GameObject panel1;
    public UILabel lblBuilding;
    public GameObject[] panelBuildings;
    public UILocalize locTitle;
    public UILocalize locBuilding;
    /// <summary>
    /// Null until the first selection; after that, it is the panel whose frame shows the B sprite.
    /// </summary>
    public GameObject currentBuilding;
    void Awake()
    {
        InitRoot(true);
        Instance = this;
        currentBuilding = null;
        ChangePanel(panel1, true);
    }

    void OnDestroy()
    {
        DestroyRoot();
    }

    public override void OnChangePanel()
    {
        base.OnChangePanel();
    }

    public void OnClickFarm()
    {
        // Only the farm handler reports to the tutorial, passing this object's name and
        // "panelFarm".
        UIMgrTutorial.sInstance.Check(gameObject.name, "panelFarm");
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.FARM;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            // The previous panel's frame is switched back to the S sprite before the new one gets
            // the B sprite. Pressing the same button twice therefore still leaves it with the B
            // sprite.
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        // panelBuildings is indexed farm 0, water 1, wood 2, stone 3, iron 4, silver 5 and gold
        // mine 6, so the array needs seven entries in that order.
        currentBuilding = panelBuildings[0];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickWood()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.LUMBERCAMP;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[2];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickStone()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.QUARRY;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[3];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickIron()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.IRONMINE;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[4];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickWater()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.WELL;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[1];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickSilver()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.SILVERMINE;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[5];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
    public void OnClickGoldMine()
    {
        mKingdomGround.BuildingCode = (int)Common.BUILDING_CODE.GOLDMINE;
        UpdateBuilding();
        if (currentBuilding != null)
        {
            UISprite frame = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            frame.spriteName = "100_panelIconS200";
        }

        currentBuilding = panelBuildings[6];

        UISprite frame1 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        frame1.spriteName = "100_panelIconB200";
    }
}
