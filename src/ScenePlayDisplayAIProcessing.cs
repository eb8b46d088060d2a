/*
 * Blinking indicator shown while the AI plays: Open starts it visible, and OnUpdate then
 * alternates between about one second shown and half a second hidden until Close hides it. Showing
 * and hiding move the text on screen or a hundred screen widths to the left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenePlayDisplayAIProcessing : XMonoObject
{
    public static ScenePlayDisplayAIProcessing Current;

    Text text;

    List<Outline> outlineList;

    bool opened;
    float runTime;
    bool show;

    public ScenePlayDisplayAIProcessing()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        text = GetComponent<Text>();

        outlineList = GetComponents<Outline>().ToList<Outline>();

        Close();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (!opened)
            return;

        runTime += Time.deltaTime;

        if (show && runTime >= 1.0f)
        {
            Hide();

            // Subtracting the threshold instead of zeroing keeps the overshoot: hiding at 1.03
            // leaves 0.03, so frame timing error does not build up.
            runTime--;
        }
        else if (!show && runTime >= 0.5f)
        {
            Show();

            runTime -= 0.5f;
        }
    }

    void Show()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f);
        show = true;
    }

    void Hide()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100.0f, 0.0f);
        show = false;
    }

    public void Open()
    {
        runTime = 0.0f;
        opened = true;
        Show();
    }

    public void Close()
    {
        opened = false;
        Hide();
    }
}
