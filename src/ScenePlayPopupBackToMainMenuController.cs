/*
 * Confirmation popup for leaving to the main menu: Open moves it on screen and sets
 * XMonoObjectManager's UpdateValid to false, Close moves it far left and sets it back to true, and
 * Yes starts the closing loading animation with ScenePlayManager as callback.
 */
using UnityEngine;

public class ScenePlayPopupBackToMainMenuController : XMonoObject
{
    public static ScenePlayPopupBackToMainMenuController Current;

	public ScenePlayPopupBackToMainMenuController()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        Close();
    }

    void Close()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(XDeviceInfo.ScreenSizeScreenCoordinate().x * -100.0f, 0.0f);

        XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
    }

    public void Open()
    {
        GetComponent<RectTransform>().anchoredPosition = XVector2Helper.Create(0.0f);

        XSingleton<XMonoObjectManager>.Instance.UpdateValid(false);
    }

    public void OnButtonNoClicked()
    {
        Close();

        XSingleton<XMonoObjectManager>.Instance.UpdateValid(true);
    }

    public void OnButtonYesClicked()
    {
        // Since the popup left UpdateValid false, the loading animation is given its own
        // UpdateValid(true) before it plays.
        LoadingAnimationController.Current.UpdateValid(true);
        LoadingAnimationController.Current.ShowCloseAnimation(ScenePlayManager.Current, "MainMenu");
    }
}
