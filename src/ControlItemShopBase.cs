/*
 * Base for shop item rows; each subclass decides how its buttons enable and disable.
 */
using UnityEngine;

public abstract class ControlItemShopBase : MonoBehaviour {
    public abstract void BtnDisabled();
    public abstract void BtnEnabled();
}
