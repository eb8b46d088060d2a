using UnityEngine;

namespace Host
{
    /// <summary>
    /// SceneMainMenu as the engine would load it: the menu buttons wired to the manager, the donate
    /// panel with its six donate buttons and Back, and the loading animation over all.
    /// </summary>
    public static class SceneMainMenu
    {
        public static void Build()
        {
            Transform canvas = Ui.Stretch("Canvas", null).transform;

            new GameObject("SceneMainMeunManager").AddComponent<SceneMainMeunManager>();

            Ui.Button("ButtonNewGame", canvas, "New Game", () => SceneMainMeunManager.Current.OnButtonNewGameClicked(), 0f, 120f, 320f, 70f);
            Ui.Button("ButtonContinue", canvas, "Continue", () => SceneMainMeunManager.Current.OnButtonContinueClicked(), 0f, 30f, 320f, 70f);
            Ui.Button("ButtonRateThisApp", canvas, "Rate this app", () => SceneMainMeunManager.Current.OnButtonRateThisAppClicked(), 0f, -60f, 320f, 70f);
            Ui.Button("ButtonDonate", canvas, "Donate", () => SceneMainMeunManager.Current.OnButtonDonateClicked(), 0f, -150f, 320f, 70f);

            DonatePanel(canvas);

            Scenes.LoadingAnimation(canvas);
        }

        /// <summary>Parked off screen by DonateController itself; the labels get the store's prices.</summary>
        static void DonatePanel(Transform canvas)
        {
            GameObject panel = Ui.Image("DonatePanel", canvas, 0f, 0f, 900f, 560f).gameObject;
            DonateController donate = panel.AddComponent<DonateController>();
            Ui.Button("Button1", panel.transform, "", donate.OnButtonDonate1Clicked, -220f, 100f, 360f, 70f);
            Ui.Button("Button2", panel.transform, "", donate.OnButtonDonate2Clicked, 220f, 100f, 360f, 70f);
            Ui.Button("Button3", panel.transform, "", donate.OnButtonDonate3Clicked, -220f, 0f, 360f, 70f);
            Ui.Button("Button4", panel.transform, "", donate.OnButtonDonate4Clicked, 220f, 0f, 360f, 70f);
            Ui.Button("Button5", panel.transform, "", donate.OnButtonDonate5Clicked, -220f, -100f, 360f, 70f);
            Ui.Button("Button10", panel.transform, "", donate.OnButtonDonate10Clicked, 220f, -100f, 360f, 70f);
            Ui.Button("ButtonBack", panel.transform, "Back", donate.OnButtonBackClicked, 0f, -210f, 240f, 70f);
        }
    }
}
