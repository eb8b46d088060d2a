/*
 * Settings row for one nation: it shows the nation's flag, a Player or AI label and an income
 * dropdown, and IncomeRate turns the dropdown's index into a multiplier. SetData must follow
 * OnAwake, which finds the BackgroundSelected, Flag, Text and DropdownIncome children.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationIncomeSlot : XMonoObject
{
    Image selectedBackground;

    Image flag;

    Text playerText;

    Dropdown dropDownIncome;

    public int colorIdentifier { get; private set; }
    public NationAttibute nationAttribute { get; private set; }

	public NationIncomeSlot()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        selectedBackground = gameObject.transform.FindChild("BackgroundSelected").GetComponent<Image>();
        selectedBackground.enabled = false;

        flag = gameObject.transform.FindChild("Flag").GetComponent<Image>();
        playerText = gameObject.transform.FindChild("Text").GetComponent<Text>();
        dropDownIncome = gameObject.transform.FindChild("DropdownIncome").GetComponent<Dropdown>();
    }

    public void SetData(int colorIdentifier, NationAttibute nationAttribute, NationController.Player playerType)
    {
        this.colorIdentifier = colorIdentifier;
        this.nationAttribute = nationAttribute;

        flag.sprite = nationAttribute.flag;

        if (playerType == NationController.Player.Human)
            playerText.text = "Player";
        else
            playerText.text = "AI";

        // Index 2 maps to a rate of 1.0 in IncomeRate, so each slot starts at normal income.
        dropDownIncome.value = 2;
        dropDownIncome.RefreshShownValue();
    }

    public void OnClicked()
    {

    }

    public void Selected()
    {

    }

    public void Unselected()
    {

    }

    public void OnDropdownIncomeChanged(int value)
    {
    }

    /// <summary>
    /// Indices 0 to 6 map to 0.5, 0.75, 1.0, 1.25, 1.5, 2.0 and 3.0; any other index yields 1.0.
    /// For example, choosing index 4 gives 1.5.
    /// </summary>
    public float IncomeRate()
    {
        switch(dropDownIncome.value)
        {
            case 0: return 0.5f;
            case 1: return 0.75f;
            case 2: return 1.0f;
            case 3: return 1.25f;
            case 4: return 1.5f;
            case 5: return 2.0f;
            case 6: return 3.0f;
            default: return 1.0f;
        }
    }
}
