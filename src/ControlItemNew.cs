/*
 * Shows a count badge on its own GameObject, hiding it for zero or negative counts and capping the
 * text at "99+".
 */
using UnityEngine;

public class ControlItemNew : MonoBehaviour 
{
	private GameObject goBadge = null;
	private UILabel    lblNum = null;

	#region Custom Function

	public void SetNum(int num)
	{
		// The badge object and label are found on the first call and cached for later ones.
		if (goBadge == null)
		{
			goBadge = this.gameObject;
		}

		if (lblNum == null)
		{
			lblNum = Common.FindChildObject(this.gameObject, "lblNum").GetComponent<UILabel>();
		}

		if (num > 0)
		{
			goBadge.SetActive(true);
			
			// Example: 150 shows "99+", while 99 shows "99".
			if (99 < num)
			{
				lblNum.text = "99+";
			}
			else
			{
				lblNum.text = num.ToString();
			}
		}
		else
		{
			goBadge.SetActive(false);
		}
	}
	#endregion
}
