/*
 * Receives each frame's touches from XInputManagerNew as its own copy of the list.
 */
using System.Collections.Generic;

public interface IXInputManagerNew
{
    void IXInputManagerNew_HandleTouch(List<XInputUnitNew> inputUnitList);
}
