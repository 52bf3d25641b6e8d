using System;
using UnityEngine;

public class UIMgrTutorialChange : MonoBehaviour
{
    bool isRegistered = false;

    public UISprite overlay;
    public UISprite icon;
    public UILabel lblTime;
    public UILabel lblFree;
    public UIMgrTutorial.STEP step = UIMgrTutorial.STEP.NONE;
    public bool mNoChange = true;

    public void HideUI()
    {
        // All four references must be assigned or this throws.
        this.overlay.enabled = false;
        this.icon.enabled = false;
        this.lblTime.enabled = false;
        this.lblFree.enabled = false;

        UIMgrTutorial.sInstance.HideArrow();

    }

    // Use this for initialization
    void Start()
    {
        if (this.step != UIMgrTutorial.STEP.NONE && UIMgrTutorial.sInstance)
        {
            // A step set in the inspector is replaced by the tutorial's current step (when there
            // is a tutorial), and only NONE is kept, so the slider preset below needs a non-NONE
            // value here.
            this.step = UIMgrTutorial.sInstance.mStep;
        }

        if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON == false)
        {
            // Update stops from here on, and nothing here turns it back on if the tutorial starts
            // later.
            this.enabled = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (null == UIMgrTutorial.sInstance)
        {
            return;
        }

        if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON == false)
        {
            return;
        }

        // During these steps nothing registers, so the element can still register once a later
        // step begins.
        if (UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TRAIN_TROOPS_1 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TRAIN_TROOPS_2 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TRAIN_TROOPS_3 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TRAIN_TROOPS_6 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TREASURE_5 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TREASURE_10 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.BUILD_BARRACK_6_BEFORE ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.ACADEMY_1 ||
            UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.ACADEMY_2
            )
            return;

        if (UIMgrTutorial.sInstance.mStep == UIMgrTutorial.STEP.TRAIN_TROOPS_5)
        {
            // 미션팝업의 경우만 허용
            if (!this.name.Contains("itemTask(Clone)"))
                return;
        }


        // 튜토리얼용 레이어 옵져빙
        if (UIMgrTutorialStep.inst != null && false == this.isRegistered)
        {
            // Set before acting so the reparent or slider preset happens only once; while the step
            // layer is missing, this retries every frame.
            this.isRegistered = true;

            UISlider comSlider = this.GetComponent<UISlider>();
            if (this.mNoChange)
            {
                // 자신의 부모로 옮긴다
                UIMgrTutorialStep.inst.SetParent(this.gameObject);
            }
            else
            {
                if (comSlider && this.step == UIMgrTutorial.STEP.TRAIN_TROOPS_2)
                {
                    comSlider.value = 0.2f;
                }
            }
        }
    }
}
