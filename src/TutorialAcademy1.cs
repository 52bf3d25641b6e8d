/*
 * Tutorial step for ACADEMY_1. It polls each frame until the academy UI exists, is active and
 * exposes its tutorial object, then attaches the step to that object.
 */
using UnityEngine;
using System.Collections;

public class TutorialAcademy1 : UIMgrTutorialStep
{
    protected override void Start()
    {
        step = UIMgrTutorial.STEP.ACADEMY_1;
		StartCoroutine(SetParentFindObject());
    }

    private IEnumerator SetParentFindObject()
    {
        for( ;; )
        {
            if (UIMgrAcademy.sInstance && UIMgrAcademy.sInstance.gameObject.activeSelf && UIMgrAcademy.sInstance.tutorialObj)
            {
                SetParent(UIMgrAcademy.sInstance.tutorialObj);
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Moves the target down by its widget height before handing it to SetParentBase, so each call
    /// shifts it again.
    /// </summary>
    public override void SetParent(GameObject go)
    {
        UIWidget originWidget = go.GetComponent<UIWidget>();
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y - originWidget.height, go.transform.localPosition.z);

        SetParentBase(go);
    }
}
