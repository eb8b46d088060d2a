using System.Collections.Generic;
using UnityEngine;

public static class XInputRectTransform
{
    /// <summary>
    /// The inputs that began inside the rectangle on the screen.
    /// </summary>
    public static List<XInputUnitNew> ValidInputUnitList(RectTransform rectTransform, List<XInputUnitNew> inputUnitList)
    {
        return inputUnitList.FindAll(item => rectTransform.Contains(item.beginPosition));
    }
}
