/*
 * Action menu shown over a march on the map. SetData chooses which buttons are visible from the
 * march's owner, type and state. LateUpdate keeps the camera on the march object and scales the
 * menu with the camera zoom. The click handlers open popups or send a request using the stored
 * march info, so SetData must be called before any of them.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlMarchAction : MonoBehaviour {
	private CommonData.MarchInfo mMarchInfo;
	private GameObject mGoMarch;

	public GameObject btnSpeedUp;
    public GameObject btnTroops;
    public GameObject btnReturn;
    public GameObject btnAttack;

	public CommonData.MarchInfo MarchInfo {
		get { return mMarchInfo; }
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void LateUpdate()
    {
        // Each frame, after Update, while a march object is set and a current camera exists, the
        // camera moves to the march's world position and the menu is scaled to 0.7 times the zoom
        // factor; for example, zoom 2 gives scale 1.4.
        if (mGoMarch != null && DragCam.sCurrent != null)
        {
            Vector3 vWorldPosition = mGoMarch.transform.position;
            DragCam.sCurrent.SetCameraPos(vWorldPosition);

            transform.localScale = new Vector3(DragCam.sCurrent.GetZoomFactor() * 0.7f, DragCam.sCurrent.GetZoomFactor() * 0.7f, 1f);
        }
    }

	void OnEnable() {
	}

	public void SetData(CommonData.MarchInfo marchInfo, GameObject go) {
		mMarchInfo = marchInfo;
		mGoMarch = go;
		// A null march info leaves every button as it was; only the stored references change.
		if(mMarchInfo != null) {
			//행군의 주인이 내가 맞다면
			if(mMarchInfo.mKingdomID == GameData.sGameData.GetMyKingdomID ()) {
				//작업중인경우
				//귀항인 경우
				bool canSpeedUp = true;
				// Speed-up is off while the march is working or finished, and a rally march can be
				// sped up only on its way home.
				if (mMarchInfo.mMarchState == Common.MARCH_STATE.WORK || mMarchInfo.mMarchState == Common.MARCH_STATE.FINISH) {
					canSpeedUp = false;
				}
				//종결된 건의 속도 증가 시키지 못하도록
					if (mMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY && mMarchInfo.mMarchState != Common.MARCH_STATE.MARCH_TO_HOME) {
						canSpeedUp = false;
					}

				bool canReturn = true;
				if (mMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_HOME) {
					canReturn = false;
				}

				bool canTroops = true;
				//내가 우주에 명령으로 보낸 군대는 나의 군대 정보를 볼 수 없도록.
				if (mMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT || mMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_SCOUT) {
					canTroops = false;
				}

				btnTroops.SetActive (canTroops);
				btnSpeedUp.SetActive (canSpeedUp);
				// Rally marches never show the return button; other marches show it unless they
				// are already heading home.
				if (mMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY) {
					btnReturn.SetActive (false);
				} else {
					btnReturn.SetActive (canReturn);
				}
				btnAttack.SetActive (false);
			} else { //내가 아닌 다른 사람의 것이라면
				// For a march owned by another kingdom, the troops, speed-up and return buttons
				// are hidden.
				btnTroops.SetActive (false);
				btnSpeedUp.SetActive (false);
				btnReturn.SetActive (false);
				if (Common.isCBT()) {
					//공격 못하도록 가림
					btnAttack.SetActive(false);
				} else {
				if (mMarchInfo.mAllianceID == GameData.sGameData.GetMyAllianceID ()) {
					btnAttack.SetActive (false);
				} else {
					btnAttack.SetActive(false);
				}
				}
			}
		}
	}

	//무조건 복귀 작업만 및 팝업만
	public void OnClickReturn() {
		//나갈 타일의 좌표를 입력
		UIMgrMenu.Instance.AddConfirmPopUp (Localization.Get("285"), Common.ConvertLocal ("592",new string[]{Common.ConvertLocation(mMarchInfo.mMyMarchLocE, mMarchInfo.mMyMarchLocX, mMarchInfo.mMyMarchLocY)}), CallbackConfirmReturn);
	}

	/// <summary>
	/// Runs after the confirm popup is accepted and sends returnMarch with the march ID; the reply
	/// goes to CallbackReturnMarch.
	/// </summary>
	public void CallbackConfirmReturn(JSONArray data) {
		//귀항 작업
		JSONObject sendData = new JSONObject ();
		sendData.Add ("marchID", mMarchInfo.mMarchID);

		//작업 보내기
		Network.sNetwork.Send ("returnMarch", sendData, CallbackReturnMarch);
	}

	public void CallbackReturnMarch(JSONArray json) {
		// No branch acts on the reply, whether the response code is zero or not.
		int responseCode = json [0].Int;
		if (responseCode == 0) {
			//작업중인 부대의 부대 정보
			//제거는 noticeSlots 작업에서..
		}
	}

	public void OnClickTroops() {
		// Passes the march ID as the string argument of the troops-info popup.
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_TROOPS_INFO, mMarchInfo.mMarchID.ToString (), string.Empty, null, null);
	}

	public void OnClickMove() {
        UIMgrEmpire.Instance.CenterTile(mMarchInfo.mMyMarchLocX, mMarchInfo.mMyMarchLocY);
        UIMgrMenu.Instance.ClosePanel();
	}

	public void OnClickAccel() {	
        // Passes the march target type and the march's worker code as strings to the item-use
        // popup.
        UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, ((int)Common.ITEM_TARGET.ITEM_TARGET_MARCH).ToString(), mMarchInfo.mWorkerCode.ToString(), null, null);
        
	}

	public void OnClickAttack() {
        // Stores the target march ID in shared game data, then opens the ready-to-march popup with
        // the occupy squad type as a string.
        GameData.sGameData.mTargetMarchID = mMarchInfo.mMarchID;
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.READY_TO_MARCH, ((int)Common.SQUAD_TYPE.OCCUPY).ToString () + string.Empty, string.Empty, null, null);
	}
}
