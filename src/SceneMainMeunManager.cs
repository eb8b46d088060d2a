/*
 * Controls the main menu scene. On awake it wakes two singleton managers and keeps the screen from
 * sleeping; on start it sets up the ad units once per process and plays the opening transition.
 * Menu buttons start a closing transition tagged with a string, and when the transition reports
 * that it has finished, the tag picks the scene to load. Donate opens the donation panel, and the
 * back button quits.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneMainMeunManager : XMonoObject, ILoadingAnimationController {

    public static SceneMainMeunManager Current;
    public GameObject fileNamePrefab;

    /// <summary>
    /// Static so that coming back to the menu does not set up the ads again.
    /// </summary>
    public static bool initializedAdmob = false;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.WakeUp();
        XSingletonMonoObject<TileControllerGenerator>.Instance.WakeUp();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (initializedAdmob == false)
        {
            XSingleton<XAdmobBanner>.Instance.CallAwake("ADMOB_BANNER_AD_UNIT_ID");
            XSingleton<XAdmobInterstitial>.Instance.CallAwake("ADMOB_INTERSTITIAL_AD_UNIT_ID");
            initializedAdmob = true;
        }

        // The "dummy" tag matches neither branch of ILoadingAnimationControllerFinished, so the
        // end of the opening animation loads nothing.
        LoadingAnimationController.Current.ShowOpenAnimation(this, "dummy");
    }

    private void CallAdmob()
    {
        
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    public void OnButtonNewGameClicked()
    {
        LoadingAnimationController.Current.ShowCloseAnimation(this, "NewGame");
    }

    public void OnButtonContinueClicked()
    {
        // Continue does nothing when there is no auto-save file.
        if (XSingletonMonoObject<GameSaveDataManager>.Instance.AutoSaveFileExists())
        {
            LoadingAnimationController.Current.ShowCloseAnimation(this, "Continue");
        }
    }

    public void OnButtonRateThisAppClicked()
    {
        XOpenMarket.OpenAppPage("com.weltara.WarGeneration2");
    }

    public void OnButtonDonateClicked()
    {
        DonateController.Current.Open();
    }

    protected override void OnBackButtonClicked()
    {
        base.OnBackButtonClicked();
        Application.Quit();
    }

    public void ILoadingAnimationControllerFinished(object userData)
    {
        // userData is the tag string passed to ShowCloseAnimation; any other type would throw at
        // this cast.
        string tag = (string)userData;
        if (tag.Equals("NewGame"))
        {
            SceneManager.LoadScene("SceneSelectMap");
        }
        else if (tag.Equals("Continue"))
        {
            // Tells the play scene to load the saved game rather than start from map selection.
            XSingletonMonoObject<MapSettingManager>.Instance.playSource = MapSettingManager.PlaySource.LoadGame;
            SceneManager.LoadScene("ScenePlay");
        }
    }
}
