/*
 * Checks turn flow, the computer's play and the human's unit commands by mixing typed commands
 * with direct calls into the game. Place produces a unit through the nation's ProduceBattleUnit
 * and sets its turn-over flag, so a test can build a position without playing turns.
 * WaitForHumanTurn steps one frame at a time until the Turn Over label is back, for at most 600
 * frames. The tests then read funds, tile owners and unit amounts from the game's singletons.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Turn over, the computer's turn and the human's unit commands, on Map0001 in develop
    /// mode: human HQ (1,1), factory (2,1); computer HQ (8,6), factory (8,7), city (7,5).
    /// Positions are set up with the game's own methods.
    /// </summary>
    public class TurnTests
    {
        /// <summary>
        /// Indexes into the nation's battleUnitAttrubutes array, used by Place.
        /// </summary>
        const int Infantry = 0, Tank = 1, Artillery = 2;

        static NationController Nation(int id) { return NationManager.Current.GetNationController(id); }
        static TileController Tile(int x, int y) { return MapController.Current.GetTile(x, y); }
        static BattleUnitController UnitAt(int x, int y) { return Tile(x, y).GetBattleUnitController(); }
        /// <summary>
        /// True when any on-screen Text shows exactly this string. Whose turn it is can be told
        /// from the labels shown.
        /// </summary>
        static bool OnScreen(string text) { return Commands.OnScreen<Text>().Any(t => t.text == text); }

        /// <summary>A unit of the nation on the tile, ready to act when ready is set.</summary>
        static BattleUnitController Place(int nation, int kind, int x, int y, bool ready = false)
        {
            BattleUnitController unit = Nation(nation).ProduceBattleUnit(Tile(x, y), Nation(nation).nationAttribute.battleUnitAttrubutes[kind], false);
            // The unit is left turned over, unable to act, unless ready is set.
            unit.SetTurnOverState(!ready);
            return unit;
        }

        static void Start()
        {
            Play.Start("ScenePlay");
            Play.Run("wait 25");
        }

        /// <summary>Runs frames, each followed by eachFrame, until the human may act again; their number.</summary>
        static int WaitForHumanTurn(System.Action eachFrame = null)
        {
            int frames = 0;
            // Stops as soon as Turn Over shows or after 600 frames. In the second case the assert
            // below fails the test.
            for (; !OnScreen("Turn Over") && frames < 600; frames++)
            {
                Play.Run("wait 1");
                // Runs after each frame, so a caller can sample the screen while the computer
                // plays.
                eachFrame?.Invoke();
            }
            Assert.True(OnScreen("Turn Over"), "the computer's turn did not end");
            return frames;
        }

        static void TurnOver()
        {
            // Waits after the click, so the next check sees the human's new turn and not the
            // computer's turn still running.
            Play.Run("click Turn Over");
            WaitForHumanTurn();
        }

        [Fact]
        public void TurnOverSavesLetsTheComputerPlayOverFramesAndGivesTheTurnBack()
        {
            Start();
            Play.Run("tile 2 1", "click Infantry0", "click Produce");
            // Two ready computer units near the turned-over human infantry at (6,3) give the
            // computer something to attack.
            Place(1, Infantry, 8, 4, true);
            Place(1, Tank, 6, 5, true);
            BattleUnitController target = Place(0, Infantry, 6, 3);
            NationController human = Nation(0), computer = Nation(1);
            int computerUnits = computer.battleUnitList.Count, computerBuildings = computer.buildingList.Count;

            Play.Run("click Turn Over");
            // The autosave already exists right after the click, before any computer frame has
            // run.
            Assert.True(XPersistentDataManager.Exists("AutoSave.dat"));
            Assert.False(OnScreen("Turn Over") || OnScreen("Option"));
            Assert.True(OnScreen("AI processing..."));
            bool blinked = false;
            // blinked is set on any frame where neither label shows, which is what the label
            // blinking off looks like.
            int frames = WaitForHumanTurn(() => blinked |= !OnScreen("AI processing...") && !OnScreen("Turn Over"));
            Assert.True(blinked && frames > 30, "the computer's turn runs over frames with the label blinking");
            Assert.True(OnScreen("Option") && !OnScreen("AI processing..."));
            // 180 at the start, minus 100 for the infantry, plus 180 income on the new turn, makes
            // 260.
            Assert.Equal(180 - 100 + 180, human.funds);
            // The new turn clears turnOver on every human unit, including the one produced turned
            // over.
            Assert.All(human.battleUnitList, u => Assert.False(u.turnOver));
            Assert.True(target.amount < 10, "the computer attacked");
            Assert.True(computer.buildingList.Count > computerBuildings, "the computer captured");
            Assert.True(computer.battleUnitList.Count > computerUnits, "the computer produced");

            TurnOver();
            // One more turn adds another 180: 260 + 180 = 440.
            Assert.Equal(440, human.funds);
        }

        [Fact]
        public void MoveShowsCursorsFollowsThePathAndACancelPutsTheUnitBack()
        {
            Start();
            BattleUnitController unit = Place(0, Infantry, 2, 1, true);
            Play.Run("tile 2 1");
            List<SelectCursorController> cursors = Commands.OnScreen<SelectCursorController>();
            // The number of each kind of cursor equals the size of the unit's own move and attack
            // tile lists.
            Assert.Equal(unit.GetTileMovePossible().Count, cursors.Count(c => c.type == SelectCursorManager.Type.MovePossible));
            Assert.Equal(unit.GetTileAttackPossibleDestination(false).Count, cursors.Count(c => c.type == SelectCursorManager.Type.AttackPossible));

            // the cheapest way to (1,3) is through (2,2), the only tile next to both
            Play.Run("tile 1 3");
            bool throughMiddle = false;
            int frames = 0;
            for (; unit.state == BattleUnitController.State.MoveAnimation && frames < 60; frames++)
            {
                // The unit is sampled on each frame. Being within a quarter tile of (2,2)'s centre
                // counts as passing through it.
                throughMiddle |= (unit.rectTransform.anchoredPosition - BattleUnitController.WorldPosition(Tile(2, 2).tilePosition)).magnitude < MapController.TileSize().x / 4f;
                Play.Run("wait 1");
            }
            Assert.True(throughMiddle && frames > 5);
            Assert.Equal(Tile(1, 3), unit.TileController());
            Assert.True(OnScreen("Capture") && OnScreen("Back"));

            // Selecting a tile outside the offered commands cancels the move. The unit goes back
            // to (2,1), its sprite returns there and it can still act.
            Play.Run("tile 6 6");
            Assert.Equal(Tile(2, 1), unit.TileController());
            Assert.Equal(BattleUnitController.WorldPosition(Tile(2, 1).tilePosition), unit.rectTransform.anchoredPosition);
            Assert.False(unit.turnOver);

            // After the move animation ends on (2,2), Stay is offered. Stay ends the unit's action
            // and returns to Normal.
            Play.Run("tile 2 2", "wait 30");
            Assert.True(OnScreen("Stay"));
            Play.Run("click Stay");
            Assert.Equal(Tile(2, 2), unit.TileController());
            Assert.True(unit.turnOver);
            Assert.Equal(ScenePlayManager.State.Normal, ScenePlayManager.Current.GetState());
        }

        [Fact]
        public void AttackDealsGetDamageTheTargetStrikesBackAndAUnitAtZeroIsRemoved()
        {
            Start();
            BattleUnitController enemy = Place(1, Infantry, 5, 3);
            BattleUnitController infantry = Place(0, Infantry, 3, 3, true);
            BattleUnitController tank = Place(0, Tank, 6, 4, true);
            BattleUnitAttribute a = infantry.attribute, e = enemy.attribute;
            // Expected figures come from the game's own GetDamage. The attack is made from (4,3),
            // where the infantry will stand, and the counter uses the enemy's amount left after
            // that damage.
            int damage = a.GetDamage(a, 10, Tile(4, 3), e, 10, Tile(5, 3));
            int counter = e.GetDamage(e, 10 - damage, Tile(5, 3), a, 10, Tile(4, 3));
            Assert.True(damage > 0 && counter > 0);
            // the attacker's figures count, whichever attribute is asked
            Assert.Equal(tank.attribute.GetDamage(tank.attribute, 10, Tile(4, 3), e, 10, Tile(5, 3)), a.GetDamage(tank.attribute, 10, Tile(4, 3), e, 10, Tile(5, 3)));

            // move next to the enemy, then attack it
            Play.Run("tile 3 3", "tile 4 3", "wait 30", "tile 5 3", "wait 90");
            // The 90 frames let the attack and the counter finish before the amounts are read.
            Assert.Equal(10 - damage, enemy.amount);
            Assert.Equal(10 - counter, infantry.amount);
            Assert.True(infantry.turnOver);

            // The tank's attack brings the weakened enemy to zero. The enemy leaves both its
            // nation's list and its tile, and the tank keeps all 10, since a destroyed unit does
            // not strike back.
            Play.Run("tile 6 4", "tile 5 3", "wait 90");
            Assert.DoesNotContain(enemy, Nation(1).battleUnitList);
            Assert.Null(UnitAt(5, 3));
            Assert.Equal(10, tank.amount);
        }

        [Fact]
        public void CaptureNeutralEnemyAndLastHeadquartersEndsInVictoryAndTheMainMenu()
        {
            Start();
            // Ready human infantry stand on the neutral factory (1,3), the computer's city (7,5)
            // and its headquarters (8,6). The computer tank sits on its factory (8,7).
            Place(0, Infantry, 1, 3, true);
            Place(0, Infantry, 7, 5, true);
            Place(0, Infantry, 8, 6, true);
            Place(1, Tank, 8, 7);
            NationController human = Nation(0), computer = Nation(1);

            Play.Run("tile 1 3", "click Capture");
            Assert.Equal(human, Tile(1, 3).GetNationController());
            Assert.Equal(TileResourceManager.TileType.TileBuildingFactoryColor00, Tile(1, 3).tileType);
            Assert.Equal(TileResourceManager.Current.tileSpriteArray[(int)Tile(1, 3).tileType], Tile(1, 3).tileImage.sprite);
            Assert.Contains("text NationInfoUI/FactoryLayer/Count: 2", Play.Run("show"));

            // The 70 frames let the capture notice pass before the next tile is selected.
            Play.Run("wait 70", "tile 7 5", "click Capture");
            Assert.Equal(human, Tile(7, 5).GetNationController());
            Assert.DoesNotContain(Tile(7, 5), computer.buildingList);
            Assert.Contains("text NationInfoUI/CityLayer/Count: 2", Play.Run("show"));

            Play.Run("wait 70", "tile 8 6", "click Capture");
            // Taking the last headquarters destroys the computer: its factory passes to the human
            // and its units are removed, the tank on (8,7) included.
            Assert.True(computer.destroyed);
            Assert.All(new[] { Tile(8, 6), Tile(8, 7) }, t => Assert.Equal(human, t.GetNationController()));
            Assert.Empty(computer.battleUnitList);
            Assert.Null(UnitAt(8, 7));
            // unlike a capture notice, the card stays until clicked
            Assert.Contains("text CaptureInfoCard/Text: Congratulations! You Win!", Play.Run("wait 90", "show"));

            // Clicking the win card loads the main menu.
            Play.Run("click CaptureInfoCard");
            Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ComputerTakingTheHumanHeadquartersOpensTheLoseCard()
        {
            Start();
            // A ready computer infantry next to the human headquarters at (1,1) can take it in the
            // computer's turn.
            Place(1, Infantry, 1, 2, true);
            Play.Run("click Turn Over", "wait 300");
            Assert.True(Nation(0).destroyed);
            Assert.Equal(Nation(1), Tile(1, 1).GetNationController());
            Assert.Contains("text CaptureInfoCard/Text: You lose!", Play.Run("show"));

            Play.Run("click CaptureInfoCard");
            Assert.Equal("SceneMainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ComputerWithFundsProducesCaptureUnitsOnItsBuildingsAtTheEndOfItsTurn()
        {
            Start();
            // Gives the computer every neutral building and the human's factory (2,1).
            foreach (TileController building in MapController.Current.buildingList.Where(b => b.GetNationController() == null || b == Tile(2, 1)).ToList())
                Nation(1).CaptureBuilding(building);
            TurnOver();
            // income 460; short of capture-capable units for the 2 buildings it lacks, it buys an
            // infantry on each of its 4 factories and headquarters
            Assert.Equal(60, Nation(1).funds);
            Assert.Equal(4, Nation(1).battleUnitList.Count);
            // Each unit bought can capture, is turned over and stands on one of the computer's own
            // buildings.
            Assert.All(Nation(1).battleUnitList, u => Assert.True(u.attribute.captureBuilding && u.turnOver && Nation(1).buildingList.Contains(u.TileController())));
        }

        [Fact]
        public void ComputerProducesNothingOnItsOccupiedBuildings()
        {
            Start();
            // Human infantry hold the computer's headquarters and factory, where it produces, so
            // its 180 income is left unspent.
            Place(0, Infantry, 8, 6);
            Place(0, Infantry, 8, 7);
            TurnOver();
            Assert.Empty(Nation(1).battleUnitList);
            Assert.Equal(180, Nation(1).funds);
        }

        [Fact]
        public void ComputerUnitMovesOffItsBuildingReservedForProductionEveryTurn()
        {
            // Next to the human's tank, the computer's headquarters and factory go first in its
            // production plan. Its tank, the last unit it moves in the first turn, stays on the
            // factory, which is reserved in the second turn.
            Start();
            Place(1, Tank, 8, 7);
            Place(0, Tank, 9, 6);
            TurnOver();
            Assert.True(UnitAt(8, 6).GetNationController() == Nation(1) && UnitAt(8, 6).turnOver, "produced on the free headquarters");
            TurnOver();
            Assert.True(UnitAt(8, 7).GetNationController() == Nation(1) && UnitAt(8, 7).turnOver, "produced on the factory the tank left");
        }

        [Fact]
        public void ComputerCarriesOutTheBestScoredAttack()
        {
            Start();
            BattleUnitController tank = Place(1, Tank, 5, 3);
            BattleUnitController infantry = Place(0, Infantry, 4, 3);
            BattleUnitController artillery = Place(0, Artillery, 6, 4);
            // the artillery is worth more damage than the infantry, counterattack counted
            Assert.True(tank.EvaulateAttackResult(tank.TileController(), artillery, true) > tank.EvaulateAttackResult(tank.TileController(), infantry, true));

            // After the computer's turn only the artillery has been hit, and the tank has taken
            // its counterattack.
            TurnOver();
            Assert.True(artillery.amount < 10);
            Assert.Equal(10, infantry.amount);
            Assert.True(tank.amount < 10, "the artillery struck back");
        }

        [Fact]
        public void ComputerUnitOutOfReachMovesAsFarAsItsMobilityTowardTheNearestBuilding()
        {
            Start();
            // the computer owns every neutral building but (8,3), which its infantry at (7,3) takes,
            // and its tank holds the human's city (2,0)
            foreach (TileController building in MapController.Current.buildingList.Where(b => b.GetNationController() == null && b != Tile(8, 3)).ToList())
                Nation(1).CaptureBuilding(building);
            Place(1, Infantry, 7, 3);
            BattleUnitController tank = Place(1, Tank, 2, 0);
            BattleUnitController infantry = Place(1, Infantry, 6, 4);

            TurnOver();
            Assert.Equal(Nation(1), Tile(8, 3).GetNationController());
            // The tank stays turned over on the human city it holds.
            Assert.True(tank.turnOver && Tile(2, 0) == tank.TileController());
            // the nearest building left is the factory (2,1), 5 from (6,4) along the cheapest paths;
            // these are their tiles 3 from the start
            Assert.Contains(infantry.TileController(), new[] { Tile(4, 2), Tile(3, 3) });
        }
    }
}
