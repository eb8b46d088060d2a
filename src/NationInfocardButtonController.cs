/*
 * Forwards a click, with this button's identifier, to the current nation info card.
 */
using UnityEngine;

public class NationInfocardButtonController : XMonoObject
{
    public enum Identifier
    {
        BattleUnitBegin,
    }

    public Identifier buttonIdentifier;

    public void OnClicked()
    {
        NationInfocardController.Current.OnButtonClicked(buttonIdentifier);
    }
}
