/*
 * Manages a pop-up command card of buttons in the play scene. On awake it collects child buttons
 * named Button0, Button1 and so on until a name is missing, then hides the card off to the right
 * of the screen. Open places the card, remembers the selected tile and fills the first buttons
 * with the given identifiers, while the public Add fills the next inactive button. Each time a
 * button is filled, the card's height is resized to fit the active buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScenePlayBuildingCommandCardController : XMonoObject
{
    public static ScenePlayBuildingCommandCardController Current;
  
    public TileController selectedTile { get; private set; }
    public RectTransform rectTransform { get; private set; }

    bool opened;
    List<ScenePlayButtonController> buttonList;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        rectTransform = GetComponent<RectTransform>();

        this.buttonList = new List<ScenePlayButtonController>();

        // Stops at the first missing index, so children must be numbered from 0 without gaps; for
        // example, Button0, Button1 and Button3 yield only two buttons.
        while (true)
        {
            string path = "Button".Append(this.buttonList.Count.ToString());
            GameObject buttonObject = this.FindChild(path);
            if (buttonObject == null)
                break;

            this.buttonList.Add(buttonObject.transform.GetComponent<ScenePlayButtonController>());
        }

        Close();
    }

    public void Close()
    {
        // Moves the card two screen widths to the right, which places it off screen.
        this.rectTransform.anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * 2f, 0f);
        opened = false;
    }

    public int ValidButtonCount()
    {
        int count = 0;
        foreach (ScenePlayButtonController item in buttonList)
        {
            if(item.Active())
            {
                ++count;
            }
        }
        return count;
    }

    private void UpdateRectTransformSize()
    {
        // Width comes from the first button, and height is that button's height times the active
        // count; for example, buttons 40 high with 3 active give a card 120 high. This assumes
        // every button has the first one's size and that at least one button exists.
        rectTransform.sizeDelta = XVector2Helper.Create(this.buttonList[0].rectTransform.sizeDelta.x, ValidButtonCount() * this.buttonList[0].rectTransform.sizeDelta.y);
    }

    public void Open(Vector2 positionRightTop, TileController tileController,params ScenePlayButtonController.Identifier[] identifiers)
    {
        this.rectTransform.anchoredPosition = positionRightTop;
        this.selectedTile = tileController;

        this.opened = true;

        // Deactivates every button first so none from an earlier Open stay visible.
        foreach (ScenePlayButtonController buttonController in this.buttonList)
        {
            buttonController.Active(false);
        }

        for (int i = 0; i < buttonList.Count; ++i)
        {
            ScenePlayButtonController buttonController = this.buttonList[i];
            // Identifiers beyond the number of buttons are dropped, and buttons beyond the
            // identifiers stay inactive.
            if (i < identifiers.Length)
            {
                this.Add(buttonController, identifiers[i]);
            }
        }
    }

    public bool Opened()
    {
        return opened;
    }

    private void Add(ScenePlayButtonController button, ScenePlayButtonController.Identifier identifier)
    {
        button.Active(true);
        button.identifier = identifier;

        switch (identifier)
        {
            case ScenePlayButtonController.Identifier.Back:
                button.text.text = "Back";
                break;
            case ScenePlayButtonController.Identifier.Move:
                button.text.text = "Move";
                break;
            case ScenePlayButtonController.Identifier.Attack:
                button.text.text = "Attack";
                break;
            case ScenePlayButtonController.Identifier.Produce:
                button.text.text = "Produce";
                break;
            case ScenePlayButtonController.Identifier.BattleUnitInfo:
                button.text.text = "Info";
                break;
            case ScenePlayButtonController.Identifier.Stay:
                button.text.text = "Stay";
                break;
            case ScenePlayButtonController.Identifier.Capture:
                button.text.text = "Capture";
                break;
        }

        UpdateRectTransformSize();
    }

    /// <summary>
    /// Fills the first inactive button, or does nothing if every button is active.
    /// </summary>
    public void Add(ScenePlayButtonController.Identifier identifier)
    {
        foreach (ScenePlayButtonController buttonController in this.buttonList)
        {
            if (buttonController.Active() == false)
            {
                this.Add(buttonController, identifier);
                break;
            }
        }
    }
}
