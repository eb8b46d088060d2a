/*
 * Checks the main menu by starting a scene through Play and feeding it typed commands, then
 * reading what they print. Play.Run returns only the text printed by its own commands, while
 * Play.Output keeps everything since Start, so log lines written while the scene starts are looked
 * for in Output. Play.Start gives each test an empty save folder. One test plays a turn in
 * ScenePlay, goes back to the menu and continues, so it depends on the autosave that Turn Over
 * writes.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The main menu's buttons and back key, each from the start's typed commands.</summary>
    public class MainMenuTests
    {
        [Fact]
        public void StartsWithOpeningAnimationAndAds()
        {
            Play.Start("SceneMainMenu");
            Assert.True(LoadingAnimationController.Current.Active());
            // The banner and interstitial log their start during Play.Start, before any command
            // runs, so a Run result would not contain these lines.
            Assert.Contains("XAdmobBanner : started", Play.Output.ToString());
            Assert.Contains("XAdmobInterstitial : started", Play.Output.ToString());

            // After 30 frames the opening animation is over, and show dumps the scene name and the
            // visible texts.
            string output = Play.Run("wait 30", "show");
            Assert.False(LoadingAnimationController.Current.Active());
            Assert.Contains("scene: SceneMainMenu", output);
            Assert.Contains("ButtonNewGame/Text: New Game", output);
            Assert.Contains("ButtonContinue/Text: Continue", output);
        }

        [Fact]
        public void ContinueRestoresTheAutosave()
        {
            Play.Start("ScenePlay");
            // Producing an infantry on the factory at (2,1) and dragging the camera gives the
            // saved snapshot both a unit and a moved view to compare.
            Play.Run("wait 30", "tile 2 1", "click Produce", "drag 700 400 560 330");
            string saved = Play.Run("show");
            // Turn Over writes the autosave, and the 300 frames let the computer's turn end before
            // Option and Yes return to the menu.
            Play.Run("click Turn Over", "wait 300", "click Option", "click Yes", "wait 30");

            string loaded = Play.Run("click Continue", "wait 40", "show");
            Assert.Contains("unit: nation 0, Infantry at 2 1", saved);
            // Only the part from the first "scene:" line, where show's dump starts, must match the
            // snapshot. Lines printed earlier by the click and the loading are cut off.
            Assert.Equal(saved, loaded.Substring(loaded.IndexOf("scene:")));
        }

        [Fact]
        public void ContinueWithoutAutosaveDoesNothing()
        {
            Play.Start("SceneMainMenu");
            // The save folder is empty, so there is no autosave and Continue leaves the menu where
            // it is.
            string output = Play.Run("wait 30", "click Continue", "wait 40", "show");
            Assert.Contains("scene: SceneMainMenu", output);
        }

        [Fact]
        public void RateThisAppOpensTheStorePage()
        {
            Play.Start("SceneMainMenu");
            string output = Play.Run("wait 30", "click Rate this app");
            Assert.Contains("Application.OpenURL: market://details?id=com.", output);
        }

        [Fact]
        public void DonateShowsPricesStaysUnpaidAndBackCloses()
        {
            Play.Start("SceneMainMenu");
            Assert.DoesNotContain("DonatePanel", Play.Run("wait 30", "show"));

            string opened = Play.Run("click Donate", "show");
            Assert.Contains("DonatePanel/Button1/Text: Donate  $1.00", opened);
            Assert.Contains("DonatePanel/Button5/Text: Donate  $5.00", opened);
            Assert.Contains("DonatePanel/Button10/Text: Donate  $10.00", opened);

            // Clicking the one-dollar button starts a purchase for its product id, but no success
            // is logged, nothing counts as bought and both ad singletons stay active.
            string bought = Play.Run("click Button1");
            Assert.Contains("productID : " + DonateStore.DONATE01_ITEM_ID, bought);
            Assert.DoesNotContain("OnMarketPurchase success", bought);
            Assert.False(DonateStoreHelper.Purchased());
            Assert.True(XSingleton<XAdmobBanner>.Instance.active);
            Assert.True(XSingleton<XAdmobInterstitial>.Instance.active);

            Assert.DoesNotContain("DonatePanel", Play.Run("click Back", "show"));
        }

        [Fact]
        public void BackKeyQuits()
        {
            Play.Start("SceneMainMenu");
            // On the main menu the back key quits, which the test sees both as the printed call
            // and as Application.isQuitting.
            string output = Play.Run("wait 30", "back");
            Assert.Contains("Application.Quit", output);
            Assert.True(Application.isQuitting);
        }

        [Fact]
        public void QuitPopupYesReturnsToMainMenuAfterTheAnimation()
        {
            Play.Start("ScenePlay");
            string popup = Play.Run("wait 30", "click Option", "show");
            Assert.Contains("PopupBackToMainMenu/ButtonYes/Text: Yes", popup);

            // Yes does not switch scenes at once. The scene stays ScenePlay while the closing
            // animation runs, and the main menu is there 30 frames later.
            Assert.Contains("scene: ScenePlay", Play.Run("click Yes", "show"));
            Assert.True(LoadingAnimationController.Current.Active());
            Assert.Contains("scene: SceneMainMenu", Play.Run("wait 30", "show"));
        }
    }
}
