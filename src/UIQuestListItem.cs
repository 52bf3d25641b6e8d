/*
 * Wraps one row of the quest list. The constructor finds the row's widgets by child name and wires
 * its button to UIMgrQuest with the row index. SetData fills the title, description, difficulty
 * and duration from the script table, and SetState switches the button sprite, text and timer for
 * each state. UpdateButtonEnabled counts a performing quest down and switches it to Finished, or
 * enables a waiting quest only while no row in the same normal or VIP list is performing.
 */
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;

public class UIQuestListItem
{
	private const string okButtonSprite = "btn_Y";
	private const string performingButtonSprite = "btn_O";
	
	private int normalId;
	private int index;   // index in normal quest
	private UIMgrQuest.NormalQuestData.Quest questData;

	private bool isVip;

	private readonly Color redColor = new Color32(195, 029, 000, 255);
	private readonly Color yellowColor = new Color32(255, 255, 128, 255);
	
	private GameObject parent;
	private UISprite icon;
	private UISprite buttonSprite;
	private UISprite[] gauges;
	private UILabel titleLabel;
	private UILabel descriptionLabel;
	private UILabel buttonLabel;
	private UILabel timeLabel;
	private UIButton button;

	private long maxTime;

	private State state = State.Disabled;
	public enum State
	{
		Enabled,
		Performing,
		Finished,
		Disabled,
	}
	
	public UIQuestListItem(UIWidget contentWidget, int index)
	{
		var content = contentWidget.transform;
		
		var iconPanel = content.FindChild("IconPanel");
		this.parent = content.parent.gameObject;

		contentWidget.SetAnchor(this.parent.gameObject);
		// Rows after the first get a zero top offset from the parent anchor.
		if (index != 0)
		{
			contentWidget.topAnchor.absolute = 0;
		}

		this.icon	= iconPanel.FindChild("Icon").GetComponent<UISprite>();
		
		this.gauges	= new UISprite[5];
		var gaugePanel = iconPanel.FindChild("Gauges");
		
		for (int i = 0; i < this.gauges.Length; i++)
			this.gauges[i] = gaugePanel.GetChild(i).GetComponent<UISprite>();
		
		this.titleLabel	= content.FindChild("LabelTitle").GetComponent<UILabel>();
		this.descriptionLabel = content.FindChild("FrameDescription").FindChild("LabelDescription").GetComponent<UILabel>();
		var buttonPanel = content.FindChild("ButtonClaim");
		
		this.button	= buttonPanel.GetComponent<UIButton>();
		this.buttonSprite = buttonPanel.GetComponent<UISprite>();
		this.buttonLabel	= buttonPanel.FindChild("Label").GetComponent<UILabel>();
		this.timeLabel = buttonPanel.FindChild("TimeLabel").GetComponent<UILabel>();
		
		// The row index travels as the delegate's first parameter, so the handler can tell rows
		// apart.
		var onClickListItem = new EventDelegate(UIMgrQuest.sInstance, "OnClickQuestListItem");
		
		onClickListItem.parameters[0].value = index;
		this.button.onClick.Add(onClickListItem);
	}
	
	public bool isPerformingAny
	{
		get 
		{
			// List 0 holds normal rows and list 1 holds VIP rows; a missing list counts as nothing
			// performing.
			var items = (isVip == false) ? UIMgrQuest.sInstance.normalAndVipQuestListItems[0] : UIMgrQuest.sInstance.normalAndVipQuestListItems[1];

			if (items == null)
				return false;
			
			return items.FirstOrDefault(item => item.state == State.Performing) != null;
		}
	}
																			
	public int NormalId
	{
		get { return this.normalId; }
	}

	public long time
	{
		set
		{
			this.timeLabel.text = Common.ConvertSecToTimeString(value, Common.CONVERT_SEC_TYPE.TYPE1);
		}
	}
	
	//0~9
	public int difficulty
	{
		set
		{
			// A value of 3 colours gauges 0 to 2 red and gauges 3 and 4 white, and picks sprite
			// quest_lv_03; any value of 5 or more colours all five gauges red.
			for (int i = 0; i < this.gauges.Length; i++)
				this.gauges[i].color = i < value ? this.redColor : Color.white;

			this.icon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_3);
			this.icon.spriteName = string.Format("quest_lv_{0:00}", value);
		}
	}
	
	public void SetData(UIMgrQuest.NormalQuestData allQuestsData, UIMgrQuest.NormalQuestData.Quest questData)
	{
		this.normalId = allQuestsData.normalId;
		this.isVip		= allQuestsData.isVip;
		this.questData = questData;
		
		var normalQuestData	= ScriptManager.sInstance.GetNormalQuest(questData.id);
		
		this.titleLabel.text = Localization.Get(normalQuestData["NAME_CODE"].Str);
		this.descriptionLabel.text = Localization.Get(normalQuestData["TEXT_CODE"].Str);
		// The table's difficulty is shifted by one, so a stored 0 lights one gauge.
		difficulty = normalQuestData["DIFFICULTY"].Int + 1;
		
		maxTime = normalQuestData["TIME"].Long;

		SetState(questData.state);
	}
	
	public void SetState(State state)
	{
		this.state = state;
		this.parent.SetActive(state != State.Disabled);
		
		var label = this.buttonLabel.transform;
		
		switch (state)
		{
			case State.Enabled:
				// Enabled starts with the button disabled; the UpdateButtonEnabled call at the end
				// re-enables it when no other row is performing.
				this.button.isEnabled = false;
				this.buttonSprite.spriteName = UIQuestListItem.okButtonSprite;
				label.localPosition = new Vector3(0f, 16f, 0f);
				this.buttonLabel.text = Localization.Get("4462");
				this.timeLabel.enabled = true;
				this.timeLabel.color = Color.white;
				this.time = this.maxTime;
				break;
			case State.Performing:
				this.button.isEnabled = false;
				this.buttonSprite.spriteName = performingButtonSprite;
				label.localPosition = new Vector3(0f, 16f, 0f);
				this.buttonLabel.text = Localization.Get("1926");
				this.timeLabel.enabled = true;
				this.timeLabel.color = this.yellowColor;
				break;
			case State.Finished:
				this.button.isEnabled =true;
				this.timeLabel.enabled = false;
				this.buttonSprite.spriteName = UIQuestListItem.okButtonSprite;
				label.localPosition = Vector3.zero;
				this.buttonLabel.text = Localization.Get("1706");
				break;
			case State.Disabled:
			default:
				this.timeLabel.enabled = false;
				this.button.isEnabled =false;
				break;
		}
		
		UpdateButtonEnabled(0);
	}
	
	public void UpdateButtonEnabled(long passedTime)
	{
		if (this.state == State.Performing)
		{
			// Remaining time is the stored timeLeft minus the elapsed time. With 30 left and 31
			// passed the result is -1, which clamps to 0, refreshes the quests and switches the
			// row to Finished; exactly 0 stays Performing.
			var time = this.questData.timeLeft	- passedTime;
			
			if (time < 0)
			{
				time = 0;
				
				UIMgrQuest.sInstance.RefreshQuest();
				SetState(State.Finished);
			}
			
			this.time = time;
		}
		else if (this.state == State.Enabled)
			this.button.isEnabled = !isPerformingAny;
	}
	
	public void OnClick()
	{
		// Enabled rows start the quest by its index and Finished rows claim by quest id; any other
		// state does nothing.
		if (this.state == State.Enabled)
		{
			UIMgrQuest.sInstance.OnClickNormalQuest(this.normalId, this.questData.index, this.isVip);
		}
		else if (this.state == State.Finished)
		{
			UIMgrQuest.sInstance.OnClickClaimByNormalQuest(this.questData.id, this.isVip);
		}
	}
}
