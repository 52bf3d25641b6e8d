/*
 * Shows one persistent busy overlay. IndicatorStart can hide a caller's object and the menu's top
 * panels, activates the overlay and, unless fadeOff is set or a fade is already running, fades the
 * shield and animation sprite in. IndicatorEnd undoes this from the state IndicatorStart saved, so
 * calls are meant to come in Start/End pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using JacobGames.SuperInvoke;

public class UIMgrIndicator : MonoBehaviour
{
	public class cRequest
	{
		public string cmd;
		public Network.ActionCallback callback;
	}
	private static UIMgrIndicator _instance;

	public static UIMgrIndicator Instance
	{
		get
		{
			return _instance;
		}
	}

	GameObject hiddenObject = null;

	public List<cRequest> list = new List<cRequest>();

	public GameObject Content;

	void Start()
	{
		this.gameObject.SetActive(false);
		if (Content)
			Content.SetActive(true);
	}

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads, and later copies destroy
	/// themselves. Start then deactivates the root so the overlay stays hidden until
	/// IndicatorStart.
	/// </summary>
	void Awake()
	{
		if (Content)
			Content.SetActive(true);

		if (null != _instance)
		{
			Debug.LogWarning("duplicated UIMgrIndicator");
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			_instance = this;
			GameObject.DontDestroyOnLoad(this.gameObject);
			Debug.LogWarning("created UIMgrIndicator");
		}
	}

	void OnDestroy()
	{
		Debug.LogWarning("destroyed UIMgrIndicator");
	}

	bool bTopBar = false;
	bool bTopMenu = false;
	bool bnotChangeTop = false;
	/// <summary>
	/// Non-null while a fade runs, which also keeps a second IndicatorStart from starting another
	/// fade.
	/// </summary>
	IJob seqJob = null;

	public void IndicatorStart(GameObject obj = null, bool topBar = true, bool topMenu = false, bool notChangeTop = true, bool fadeOff = false)
	{
		hiddenObject = obj;

		if (hiddenObject)
		{
			hiddenObject.SetActive(false);

			bTopBar = topBar;
			bTopMenu = topMenu;
			bnotChangeTop = notChangeTop;

			// The panels get the inverse of the flags and IndicatorEnd sets them to the flags
			// themselves, so with topBar true the bar is hidden during the wait and shown after.
			// With obj null nothing changes.
			if (UIMgrMenu.Instance && bnotChangeTop)
			{
				UIMgrMenu.Instance.panelTopBar.SetActive(!topBar);
				UIMgrMenu.Instance.panelTopMenu.SetActive(!topMenu);
			}
		}

		this.gameObject.SetActive(true);

        if (Content)
        {
            GameObject shieldObj = Common.FindChildObject(Content, "transBG");

            if (!fadeOff && seqJob == null)
            {
                UISprite shield = shieldObj.GetComponent<UISprite>();
                shield.color = new Color(0, 0, 0, 0.01f);

                GameObject contentObj = Common.FindChildObject(Content, "IndicatorAni");
                UI2DSprite sprite = contentObj.GetComponent<UI2DSprite>();
                sprite.color = new Color(1, 1, 1, 0);

                ISuperInvokeSequence seq = SuperInvoke.CreateSequence();

                float alpha = 0.1f;

                // Each run applies the current alpha and then adds 0.1. The first run gives the
                // sprite 0.1 and the shield about 0.038, and the tenth gives about 1.0 and 0.38.
                seq.AddMethod(() =>
                {
                    shield.color = new Color(0, 0, 0, (96f/255f) * alpha);
                    sprite.color = new Color(1, 1, 1, alpha);
                    alpha += 0.1f;
                }, 0);

                seqJob = seq.RunRepeat(1.0f, 0.2f, 10);
            }

            UISprite sh = shieldObj.GetComponent<UISprite>();

            // Pushes each shield edge 2500 units past its anchor so the shield covers far more
            // than the visible area.
            sh.leftAnchor.absolute = -2500;
            sh.rightAnchor.absolute = 2500;
            sh.topAnchor.absolute = 2500;
            sh.bottomAnchor.absolute = -2500;

            Content.SetActive(true);
        }
        
    }

	public void IndicatorEnd()
	{
		if (hiddenObject)
		{
			hiddenObject.SetActive(true);

			hiddenObject = null;
			
			if (UIMgrMenu.Instance && bnotChangeTop)
			{
				UIMgrMenu.Instance.panelTopMenu.SetActive(bTopMenu);				
				UIMgrMenu.Instance.panelTopBar.SetActive(bTopBar);
			}
		}

        if (seqJob != null)
        {
            seqJob.Kill();
            seqJob = null;
        }

        GameObject shieldObj = Common.FindChildObject(Content, "transBG");
        UISprite shield = shieldObj.GetComponent<UISprite>();
        // These fixed colours are what a later fadeOff call shows, since that path does not set
        // colours itself.
        shield.color = new Color(0, 0, 0, (180f / 255f));

        GameObject contentObj = Common.FindChildObject(Content, "IndicatorAni");
        UI2DSprite sprite = contentObj.GetComponent<UI2DSprite>();
        sprite.color = new Color(1, 1, 1, 1);

        if (Content)
		{
			Content.SetActive(false);
		}
	}

	public bool GetActive()
	{
		return this.gameObject.activeSelf;
	}
}
