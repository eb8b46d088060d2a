/*
 * Plays the human's first turn in ScenePlay with typed commands. StartPlay starts the scene, waits
 * 25 frames and returns the first dump. Each test then selects tiles, clicks buttons, drags or
 * pinches, and checks both the printed dump and singletons such as MapController.Current and
 * ScenePlayManager.Current. The funds, building owners and camera figures asserted here come from
 * the starting map, so they change when that map changes.
 */
using Xunit;

namespace Tests
{
    /// <summary>The human's first turn in ScenePlay, develop mode, Map0001.</summary>
    public class PlayTests
    {
        static string StartPlay()
        {
            Play.Start("ScenePlay");
            return Play.Run("wait 25", "show");
        }

        [Fact]
        public void StartShowsTheMapNationsAndTheHumansFunds()
        {
            string shown = StartPlay();
            // The human, nation 0, holds 180 and gains 180 a turn, shown as 180(+180).
            Assert.Equal(80, MapController.Current.tileControllerList.Count);
            Assert.Contains("nation 0:", shown);
            Assert.Contains("colour 0, Human, funds 180", shown);
            Assert.Contains("colour 1, AI, funds 0", shown);
            Assert.Contains("NationInfoUI/FundLayer/Fund: 180(+180)", shown);
            Assert.Contains("NationInfoUI/CityLayer/Count: 1", shown);
            Assert.Contains("NationInfoUI/AirportLayer/Count: 0", shown);
            Assert.Contains("building 8 6: HeadQuartersColor01, owner 1", shown);
            // The 546 by 325 map fits the 1280 by 720 screen at the most zoom allowed, centred.
            Assert.Contains("camera: position (230.5, 116.2) scale (1.5, 1.5)", shown);
            // a tile added with a road and an owner keeps both, as its road sprite shows
            TileController road = MapController.Current.AddTile(new XVector2Int(0, 0), TileResourceManager.TileType.TilePlain, true, 1);
            // The TilePlain passed in is not kept: with road set, the tile's type becomes
            // TileRoadCross.
            Assert.True(road.road && road.tileType == TileResourceManager.TileType.TileRoadCross && road.nationIdentifier == 1);
        }

        [Fact]
        public void ProductionPaysForTheChosenUnitOnlyWithEnoughFunds()
        {
            StartPlay();
            string card = Play.Run("tile 2 1", "show");
            Assert.Contains("BattleUnitInfoCard/TextName: Infantry", card);
            Assert.Contains("BuildingCommandCard/Button1/Text: Produce", card);

            // Clicking Tank0 only picks the tank in the production card. Its cost of 400 is more
            // than the 180 the human holds.
            string tank = Play.Run("click Tank0", "show");
            Assert.Contains("BattleUnitInfoCard/TextName: Tank", tank);
            Assert.Contains("TextCostValue: 400", tank);

            // With 180 held and 400 needed, Produce makes no unit and opens the nation info card
            // instead.
            Play.Run("click Produce");
            Assert.Empty(BattleUnitManager.Current.battleUnitControllerList);
            Assert.True(NationInfocardController.Current.Opened());

            // Infantry costs 100, so funds drop from 180 to 80 while the income stays +180. The
            // new unit starts turned over, and the info card is closed.
            string produced = Play.Run("click Infantry0", "click Produce", "show");
            Assert.Contains("unit: nation 0, Infantry at 2 1, amount 10, turned over", produced);
            Assert.Contains("Fund: 80(+180)", produced);
            Assert.False(NationInfocardController.Current.Opened());
        }

        [Fact]
        public void InfoOnAUnitShowsItsFiguresAndBackReturns()
        {
            StartPlay();
            // With an infantry now on the factory, selecting (2,1) again offers the unit's Back
            // and Info commands instead of the building's Produce.
            Play.Run("tile 2 1", "click Infantry0", "click Produce");
            string commands = Play.Run("tile 2 1", "show");
            Assert.Contains("Button0/Text: Back", commands);
            Assert.Contains("Button1/Text: Info", commands);

            string info = Play.Run("click Info", "show");
            Assert.Contains("BattleUnitInfoCard/TextName: Infantry", info);
            Assert.Contains("TextMobilityValue: 3", info);
            Assert.Contains("TextCaptureBuildingsValue: Yes", info);

            // Back closes the info card and returns to SelectBattleUnitAction, the state before
            // Info, not to Normal.
            string back = Play.Run("click Back", "show");
            Assert.DoesNotContain("TextName", back);
            Assert.Equal(ScenePlayManager.State.SelectBattleUnitAction, ScenePlayManager.Current.GetState());
        }

        [Fact]
        public void DragPansAndPinchZoomsNoFurtherThanMaxZoom()
        {
            StartPlay();
            // A drag of (100, 40) screen pixels moves the camera from (230.5, 116.2) to (330.5,
            // 156.2), by the same amounts.
            Assert.Contains("camera: position (330.5, 156.2) scale (1.5, 1.5)", Play.Run("drag 640 360 740 400", "show"));
            // The first pinch zooms out to 0.4. The second zooms in but is held at 1.5, the
            // maximum seen at the start.
            Assert.Contains("scale (0.4, 0.4)", Play.Run("pinch 640 360 200 100", "show"));
            Assert.Contains("scale (1.5, 1.5)", Play.Run("pinch 640 360 100 300", "show"));
            // A drag that moved the map is no tile click.
            Play.Run("drag 500 300 600 300");
            Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
        }

        [Fact]
        public void QuitPopupPausesUpdatesUntilNo()
        {
            Play.Start("ScenePlay");
            // The opening curtain is still running when the popup opens, and stops with it.
            Assert.Contains("PopupBackToMainMenu/ButtonNo/Text: No", Play.Run("click Option", "wait 40", "show"));
            // After 40 frames with the popup open the curtain is still active, yet 30 frames after
            // No it has ended, so updates were paused while the popup was open.
            Assert.True(LoadingAnimationController.Current.Active());

            string closed = Play.Run("click No", "wait 30", "show");
            Assert.DoesNotContain("ButtonNo", closed);
            Assert.False(LoadingAnimationController.Current.Active());

            // a finished closing curtain stays over the screen and tells its listener once
            Curtain curtain = new Curtain();
            LoadingAnimationController.Current.ShowCloseAnimation(curtain, null);
            Play.Run("wait 40");
            Assert.True(LoadingAnimationController.Current.Active());
            Assert.Equal(1, curtain.finished);
        }

        /// <summary>
        /// Counts finish callbacks so the test can check that the close animation reports exactly
        /// once.
        /// </summary>
        class Curtain : ILoadingAnimationController
        {
            public int finished;
            public void ILoadingAnimationControllerFinished(object userData) { finished++; }
        }

        [Fact]
        public void BackKeyBacksOutOfEachState()
        {
            StartPlay();
            // Back out of a selected building returns to Normal. The next line goes from the info
            // card back to the unit's commands and then to Normal.
            Play.Run("tile 2 1", "back");
            Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
            Play.Run("tile 2 1", "click Infantry0", "click Produce", "tile 2 1", "click Info", "back");
            Assert.Equal(ScenePlayManager.State.SelectBattleUnitAction, ScenePlayManager.Current.GetState());
            Play.Run("back");
            Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
            // In Normal state, back opens the quit popup with its Yes button.
            Assert.Contains("ButtonYes", Play.Run("back", "show"));
        }
    }
}
