/*
 * Paged detail view of the gold shop packages. Init creates one detail item per package in the
 * shop manager's list under a grid, remembers the item to start on and hooks a centering callback.
 * On the first LateUpdate, the view centers on that item and shifts the panel clip offset to its
 * page. Each later centering updates the page label and the arrow buttons from the centered item's
 * index. Init must run before the first LateUpdate, which reads centerObj.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlPanelGoldShopDetail : MonoBehaviour {

    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UILabel lblPage;
    [SerializeField]
    private UICenterOnChild centerOnChild;
    [SerializeField]
    private GameObject leftArrow;
    [SerializeField]
    private GameObject rightArrow;

    private int index;

    private int pageMax;
    private GameObject centerObj;
    private GameObject befCenterObj;
    /// <summary>
    /// Stays false until the first LateUpdate has placed the view, so the initial centering runs
    /// only once.
    /// </summary>
    private bool once;

    public void Init(int index)
    {
        pageMax = UIMgrGoldShop.sInstance.PackageObjList.Count;
        for (int i = 0; i < UIMgrGoldShop.sInstance.PackageObjList.Count; i++) 
        {
            GameObject go = UIMgrGoldShop.sInstance.PackageObjList[i];
            GoldPackageData data = go.GetComponent<ControlItemGoldPackage>().mData;

            GameObject obj = GameObject.Instantiate(UIMgrGoldShop.sInstance.goItemGoldShopDetail);
            obj.transform.SetParent(grid.gameObject.transform, false);
            obj.GetComponent<ControlItemGoldShopDetail>().Init(data,i);

            if (i == index)
            {
                centerObj = obj;
            }
        }
        scrollView.ResetPosition();
        this.index = index;
        centerOnChild.onCenter = OnGridCenter;
    }
    private void OnGridCenter(GameObject obj)
    {
        // Reads the index from the centered item, not from the argument; the label is one-based,
        // so index 2 of 5 packages shows "3 / 5".
        index = centerOnChild.centeredObject.GetComponent<ControlItemGoldShopDetail>().index;
        lblPage.text = (index + 1) + " / " + pageMax;
        UpdateArrow(index + 1);
    }

    private void LateUpdate()
    {
        if(!once)
        {
            centerOnChild.CenterOn(centerObj.transform, true);
            UIPanel panel = scrollView.gameObject.GetComponent<UIPanel>();
            // The clip offset is the index times the view width; for example, index 3 in a
            // 600-wide view gives x 1800.
            panel.clipOffset = new Vector2(index * panel.GetViewSize().x, panel.clipOffset.y);
            once = true;
        }
       
    }

    /// <summary>
    /// Page 1 hides the left arrow and the last page hides the right one; with only one page, the
    /// page-1 branch wins, so the right arrow stays visible.
    /// </summary>
    private void UpdateArrow(int page)
    {
        if (page == 1)
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if (page == pageMax)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }

    public void OnClickLeftArrow()
    {
        centerOnChild.Arrow(-1);
    }
    public void OnClickRightArrow()
    {
        centerOnChild.Arrow(1);
    }
    public void OnClickClose()
    {
        // Clears the shop manager's background flag before destroying this panel.
        UIMgrGoldShop.sInstance.IsBackGround = false;
        Destroy(this.gameObject);
    }
}
