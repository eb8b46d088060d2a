/*
 * Shows a nation card with the nation's flag, its name and a horizontal scrollable row of buttons,
 * one per battle unit attribute, with one button selected. Each Open overload ends in the list
 * version, which stores the list, resets the selection to the first entry and rebuilds the
 * buttons. The selected attribute is shown on a BattleUnitInfoCardController card placed directly
 * below this one, and closing this card closes that one too. Buttons report their index back
 * through NationInfocardButtonController.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class NationInfocardController : XMonoObject
{
    /// <summary>
    /// Set in OnAwake; the buttons call back through it.
    /// </summary>
    public static NationInfocardController Current;

    public NationAttibute nationAttribute { get; private set; }

    public GameObject buttonPrefab;

    public RectTransform rectTransform;
    private int nationColorIdentifier;

    private Image nationFlag;
    private Text nationName;

    /// <summary>
    /// Pool of instantiated buttons. It only grows, and buttons beyond the current attribute count
    /// are hidden.
    /// </summary>
    private List<RectTransform> battleUnitButtonRectTransformList;
    private int buttonSelectedIndex;

    private ScrollRect scrollRect;

    private List<BattleUnitAttribute> nationBattleUnitList;

    private bool opened;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        rectTransform = GetComponent<RectTransform>();

        nationFlag = transform.FindChild("Flag").GetComponent<Image>();
        nationName = transform.FindChild("Name").GetComponent<Text>();

        battleUnitButtonRectTransformList = new List<RectTransform>();

        scrollRect = GetComponentInChildren<ScrollRect>();

        nationBattleUnitList = new List<BattleUnitAttribute>();

        // Starts hidden. Close also closes BattleUnitInfoCardController.Current, so that
        // controller must have set its Current before this one awakes.
        Close();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier)
    {
        Open(position, nationAttribute, nationColorIdentifier, nationAttribute.battleUnitAttrubutes.ToList());
    }

    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier, TileController building)
    {
        Open(position, nationAttribute, nationColorIdentifier, nationAttribute.GetBattleUnitAttributeProducePossible(building));
    }

    public void Open(Vector2 position, NationAttibute nationAttribute, int nationColorIdentifier, List<BattleUnitAttribute> battleUnitAttributeList)
    {
        rectTransform.anchoredPosition = position;
        this.nationAttribute = nationAttribute;
        this.nationColorIdentifier = nationColorIdentifier;
        buttonSelectedIndex = 0;
        scrollRect.horizontalNormalizedPosition = 0f;
        nationBattleUnitList = battleUnitAttributeList;
        UpdateData();
        opened = true;
    }

    public bool Opened()
    {
        return opened;
    }

    public void Close()
    {
        // Hides the card by moving it 100 screen widths off to the left instead of deactivating
        // it.
        rectTransform.anchoredPosition = new Vector2(-XDeviceInfo.ScreenSizeScreenCoordinate().x * 100f, 0f);
        opened = false;

        BattleUnitInfoCardController.Current.Close();
    }

    /// <summary>
    /// Needs at least one attribute in the list, since the content is sized from the first button
    /// and the info card opens for the selected entry.
    /// </summary>
    private void UpdateData()
    {
        nationFlag.sprite = nationAttribute.flag;
        nationName.text = nationAttribute.nationName;

        RectTransform content = FindChild("Content").GetComponent<RectTransform>();
        // Creates buttons until there is one per attribute, reusing those already made.
        while (battleUnitButtonRectTransformList.Count < nationBattleUnitList.Count)
        {
            RectTransform buttonRectTransform = Instantiate(buttonPrefab).GetComponent<RectTransform>();
            buttonRectTransform.AttachTo(content);
            buttonRectTransform.localScale = XVector2Helper.Create(1f);

            battleUnitButtonRectTransformList.Add(buttonRectTransform);
        }

        // Makes the content wide enough for every attribute at 1.1 button widths each. For
        // example, buttons 100 wide and 5 attributes give 550.
        content.sizeDelta = new Vector2(battleUnitButtonRectTransformList[0].sizeDelta.x * nationBattleUnitList.Count * 1.1f, battleUnitButtonRectTransformList[0].sizeDelta.y);
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);

        for (int i = 0; i < battleUnitButtonRectTransformList.Count; i++)
        {
            RectTransform buttonRectTransform = battleUnitButtonRectTransformList[i];

            // BattleUnitBegin is the first enum value, so this identifier cast to int equals the
            // index i.
            buttonRectTransform.GetComponent<NationInfocardButtonController>().buttonIdentifier = NationInfocardButtonController.Identifier.BattleUnitBegin + i;

            // Buttons sit 1.1 widths apart, so width 100 gives positions 0, 110, 220 and so on,
            // matching the content width.
            Vector2 anchoredPosition = new Vector2(buttonRectTransform.sizeDelta.x * 1.1f * i, 0f);
            buttonRectTransform.anchoredPosition = anchoredPosition;

            if (i < nationBattleUnitList.Count)
            {
                buttonRectTransform.gameObject.SetActive(true);
                buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().sprite = BattleUnitResourceManager.Current.GetSprite(nationColorIdentifier, nationBattleUnitList[i].graphicIdentifier, 0);

                if (i == buttonSelectedIndex)
                {
                    buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    // Unselected units are dimmed to light grey at half opacity.
                    buttonRectTransform.FindChild("BattleUnit").GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
                }
            }
            else
            {
                buttonRectTransform.gameObject.SetActive(false);
            }
        }

        // Puts the unit info card directly below this card.
        BattleUnitInfoCardController.Current.Open(new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - rectTransform.sizeDelta.y), nationBattleUnitList[buttonSelectedIndex]);
    }

    public void OnButtonClicked(NationInfocardButtonController.Identifier identifier)
    {
        if (identifier >= NationInfocardButtonController.Identifier.BattleUnitBegin)
        {
            // The identifier is the button's index, as set in UpdateData.
            buttonSelectedIndex = (int)identifier;
            UpdateData();
        }
    }

    public BattleUnitAttribute SelectedBattleUnitAttribute()
    {
        return nationBattleUnitList[buttonSelectedIndex];
    }

    public NationController GetNationController()
    {
        // Finds the nation by the color this card was opened with; null if no nation has that
        // color.
        return NationManager.Current.GetNationControllerWithColor(nationColorIdentifier);
    }
}
