/*
 * Builds unit and trap data from one trap code and hands both to the status, positioning and
 * removal widgets; the removal widget also receives the inherited mFunc.
 */
using UnityEngine;

public class UIPopupTrapAbilityInfo : UIPopUpRoot {
    [SerializeField] private WidgetTrapStatus    _widgetTrapStatus;
    [SerializeField] private WidgetTrapPositioning   _widgetTrapPositioning;
    [SerializeField] private WidgetTrapRemove     _widgetTrapRemove;

    private UnitData _unitData;
    private TrapData _trapData;

    public void Init(int trapCode)
    {
        _unitData  = new UnitData(trapCode);
        _trapData  = new TrapData(trapCode);

        _widgetTrapStatus.Init(_unitData, _trapData);
        _widgetTrapPositioning.Init(_unitData, _trapData);
        _widgetTrapRemove.Init(_unitData, _trapData, this.mFunc);
    }
}
