/*
 * Holds one nation's game state: funds, income rate, owned building tiles, battle units and
 * whether it has been destroyed. Buildings are tracked twice, as TileController references for
 * play and as tile identifiers for saving. AddBuilding and RemoveBuilding keep the two lists in
 * step, and Prepare replaces both, so Prepare must run before any AddBuilding. WriteTo and
 * ReadFrom store the nation as a fixed sequence of values whose order must match, and
 * NationManager resolves the nation attribute after reading. Capturing an enemy headquarters hands
 * all of the loser's buildings to the capturer and removes the loser's units.
 */
using UnityEngine;
using System.Collections.Generic;

public class NationController : XMonoObject, IXMemoryStream
{
    public enum Player
    {
        AI,
        Human,
    }

    /// <summary>
    /// Index given by NationManager. AddBuilding copies it into each owned tile's nationIdentifier
    /// to mark the owner.
    /// </summary>
    public int nationIdentifier;
    /// <summary>
    /// Filled only by ReadFrom; NationManager turns it into nationAttribute after loading.
    /// </summary>
    public int nationAttributeIdentifier;
    public Player player;
    public int funds;
    public float incomeRate;
    /// <summary>
    /// Set by DestroyedBy. When loading, a destroyed nation is given no headquarters or buildings.
    /// </summary>
    public bool destroyed;

    public int headQuarterTileIdentifier;
    /// <summary>
    /// Parallel to buildingList but holding tile identifiers; this is the list WriteTo saves.
    /// </summary>
    public List<int> buildingTileIdentifierList;

    public TileController headQuarters;
    public List<TileController> buildingList;
    public List<BattleUnitController> battleUnitList;

    public NationAttibute nationAttribute;
    public int colorIdentifier;

    public AINationController aiController { get; private set; }

    /// <summary>
    /// Written first by WriteTo and read back first by ReadFrom.
    /// </summary>
    private int Version = 1;

    /// <summary>
    /// The order of these writes defines the save format and must match ReadFrom exactly. The
    /// attribute is stored as nationAttribute.nationIdentifier.
    /// </summary>
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(nationIdentifier);
        memoryStream.Write(nationAttribute.nationIdentifier);
        memoryStream.Write((int)player);
        memoryStream.Write(colorIdentifier);
        memoryStream.Write(destroyed);
        memoryStream.Write(funds);
        memoryStream.Write(incomeRate);
        memoryStream.Write(headQuarterTileIdentifier);
        memoryStream.Write(buildingTileIdentifierList);
    }

    /// <summary>
    /// Reads the values back in the order WriteTo wrote them. Building tiles are looked up through
    /// MapController.Current, so the map has to be loaded before nations are read.
    /// </summary>
    public void ReadFrom(XMemoryStream memoryStream)
    {
        int savedVersion = memoryStream.ReadInt();
        nationIdentifier = memoryStream.ReadInt();
        nationAttributeIdentifier = memoryStream.ReadInt();
        player = (Player)memoryStream.ReadInt();
        colorIdentifier = memoryStream.ReadInt();
        destroyed = memoryStream.ReadBool();
        funds = memoryStream.ReadInt();
        incomeRate = memoryStream.ReadFloat();

        if (destroyed == false)
        {
            int headQuarterIdentifier = memoryStream.ReadInt();

            // Prepare replaces the building lists with empty ones, so it has to run before the
            // AddBuilding calls below refill them.
            Prepare(MapController.Current.GetTile(headQuarterIdentifier));

            List<int> buildingIdentifiers = memoryStream.ReadIntList();

            foreach (int tileIdentifier in buildingIdentifiers) {
                AddBuilding(MapController.Current.GetTile(tileIdentifier));
            }
        }
        else
        {
            // For a destroyed nation, the headquarters and building values are still read so that
            // the stream ends up at the start of the next nation's record. They are not applied.
            int headQuarterIdentifier = memoryStream.ReadInt();

            Prepare(null);

            List<int> buildingIdentifiers = memoryStream.ReadIntList();
        }
    }

    /// <summary>
    /// Creates the empty lists so that AddBuilding and the unit methods work from the start. It
    /// also adds an AINationController to the same GameObject and links it back to this nation.
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        buildingList = new List<TileController>();
        buildingTileIdentifierList = new List<int>();
        battleUnitList = new List<BattleUnitController>();
        aiController = gameObject.AddComponent<AINationController>();
        aiController.nationController = this;
        destroyed = false;
    }

    /// <summary>
    /// An unowned building simply joins this nation. An enemy headquarters destroys its owner, and
    /// DestroyedBy moves the owner's buildings to this nation. Any other enemy building is removed
    /// from its owner's lists and added to this one. The building counts on the nation info panel
    /// are refreshed in every case.
    /// </summary>
    public void CaptureBuilding(TileController tileController)
    {
        NationController tileOwner = tileController.GetNationController();

        if (tileOwner == null)
        {
            AddBuilding(tileController);
            tileController.UpdateBuildingSprite();
        }
        else
        {
            if (tileController.IsHeadQuarters())
            {
                tileOwner.DestroyedBy(this);
            }
            else
            {
                tileOwner.RemoveBuilding(tileController);
                AddBuilding(tileController);
                tileController.UpdateBuildingSprite();
            }
        }

        NationInfoUIController.Current.UpdateBuildingInfo();
    }

    /// <summary>
    /// Returns the first owned building whose building tile type matches buildingType, or null when
    /// none does.
    /// </summary>
    public TileController GetBuilding(TileResourceManager.TileType buildingType)
    {
        foreach (TileController tileController in buildingList)
        {
            if (TileResourceManager.GetBuildingTileType(tileController) == (int)buildingType)
            {
                return tileController;
            }
        }

        return null;
    }

    public List<TileController> GetBuildings(TileResourceManager.TileType buildingType)
    {
        List<TileController> ret = new List<TileController>();
        foreach (TileController tileController in buildingList)
        {
            if (TileResourceManager.GetBuildingTileType(tileController) == (int)buildingType)
            {
                ret.Add(tileController);
            }
        }

        return ret;
    }

    /// <summary>
    /// Turns the headquarters tile into a city of this nation's color and closes its flag. It then
    /// gives every building to destroyerNation, empties this nation's building list, destroys its
    /// units and marks it destroyed. The list is cleared after the loop, not inside it, because a
    /// List cannot change while it is being enumerated.
    /// </summary>
    public void DestroyedBy(NationController destroyerNation)
    {
        TileController headQuarter = GetBuilding(TileResourceManager.TileType.TileBuildingHeadQuarters);
        headQuarter.tileType = TileResourceManager.GetBuildingTileType(TileResourceManager.TileType.TileBuildingCity, colorIdentifier);
        headQuarter.UpdateBuildingSprite();
        NationFlagManager.Current.Close(headQuarter);

        foreach (TileController tileController in buildingList)
        {
            destroyerNation.AddBuilding(tileController);
            tileController.UpdateBuildingSprite();
        }

        buildingList.Clear();
        DestroyBattleUnits();
        destroyed = true;
    }

    public void DestroyBattleUnits()
    {
        // Each unit is handed to BattleUnitManager, and the list is emptied in one step
        // afterwards.
        foreach (BattleUnitController battleUnit in battleUnitList)
        {
            BattleUnitManager.Current.DestroyBattleUnit(battleUnit);
        }
        battleUnitList.Clear();
    }

    /// <summary>
    /// Records the tile in both lists, stamps it with this nation's identifier and redraws it in
    /// this nation's color. It leaves any previous owner's lists alone; callers such as
    /// CaptureBuilding remove the tile there first.
    /// </summary>
    public void AddBuilding(TileController tileController)
    {
        buildingList.Add(tileController);
        buildingTileIdentifierList.Add(tileController.tileIdentifier);
        tileController.nationIdentifier = nationIdentifier;
        tileController.UpdateBuildingSprite(colorIdentifier);
    }

    public void AddBuilding(List<TileController> tileControllerList)
    {
        foreach (TileController tileController in tileControllerList)
        {
            AddBuilding(tileController);
        }
    }

    /// <summary>
    /// Removes the tile from both lists; the identifier list drops the first matching identifier.
    /// </summary>
    public void RemoveBuilding(TileController tileController)
    {
        buildingList.Remove(tileController);
        buildingTileIdentifierList.Remove(tileController.tileIdentifier);
    }

    /// <summary>
    /// Sets the headquarters and replaces both building lists with new empty ones, which discards
    /// any building added earlier. With null, as for a destroyed nation being loaded,
    /// headQuarterTileIdentifier keeps its previous value.
    /// </summary>
    public void Prepare(TileController headQuarters)
    {
        this.headQuarters = headQuarters;
        this.buildingList = new List<TileController>();
        if(headQuarters != null)
        {
            this.headQuarterTileIdentifier = headQuarters.tileIdentifier;
        }
        this.buildingTileIdentifierList = new List<int>();
    }

    public bool IsAlive()
    {
        // A nation counts as alive while it owns at least one building; units alone do not keep it
        // alive.
        if(buildingList.Count > 0)
            return true;

        return false;
    }

    public List<BattleUnitController> BattleUnitListClone()
    {
        return battleUnitList.Clone();
    }

    public void AddBattleUnit(BattleUnitController battleUnitController)
    {
        this.battleUnitList.Add(battleUnitController);
    }

    public BattleUnitController ProduceBattleUnit(TileController building, BattleUnitAttribute battleUnitAttribute, bool payCost)
    {
        // The unit is generated at building by BattleUnitManager and added to this nation's units.
        // Funds drop by the price only when payCost is true, and there is no balance check here.
        BattleUnitController battleUnitController = BattleUnitManager.Current.Generate(building, this, battleUnitAttribute);
        battleUnitList.Add(battleUnitController);

        if (payCost)
        {
            funds -= battleUnitAttribute.price;
        }

        return battleUnitController;
    }

    public bool IsPlayerHuman()
    {
        return this.player == Player.Human;
    }

    public bool IsPlayerAI()
    {
        return this.player == Player.AI;
    }

    public void FinishTurn()
    {
        // Marks every unit as done for this turn; PrepareTurn clears the mark again.
        foreach (BattleUnitController battleUnit in battleUnitList)
        {
            battleUnit.SetTurnOverState(true);
        }
    }

    public int IncomePerTurn()
    {
        // Base income of 100 plus 40 for each building after the first, scaled by incomeRate and
        // truncated to an int. For example, 5 buildings at rate 1.5 give ((5-1)*40+100)*1.5 = 390,
        // and a single building at rate 1.0 gives 100.
        return (int)(((this.buildingList.Count - 1) * 40 + 100) * incomeRate);
    }

    /// <summary>
    /// Runs at the start of this nation's turn. It can add one turn's income and can make every
    /// unit ready to act again. It then points the panel named NationInfoUI at this nation.
    /// </summary>
    public void PrepareTurn(bool increaseFunds, bool setAllBattleUnitsReady)
    {
        if (increaseFunds)
        {
            funds += IncomePerTurn();
        }


        if (setAllBattleUnitsReady)
        {
            foreach (BattleUnitController battleUnit in battleUnitList)
            {
                battleUnit.SetTurnOverState(false);
            }
        }

        GameObject.Find("NationInfoUI").GetComponent<NationInfoUIController>().SetNationController(this);
    }

    // battle unit attribute
    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible()
    {
        // Every unit attribute in this nation's attribute set, as a list; the two filtering
        // overloads below start from it.
        return nationAttribute.battleUnitAttrubutes.ToList();
    }

    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible(bool withBudget, int budget)
    {
        List<BattleUnitAttribute> ret = new List<BattleUnitAttribute>();

        List<BattleUnitAttribute> battleUnitAttributeList = BattleUnitAttrobutesProducePossible();

        foreach (BattleUnitAttribute battleUnitAttribute in battleUnitAttributeList)
        {
            // With withBudget false the budget is ignored. Otherwise a price equal to the budget
            // still passes, so price 1000 with budget 1000 is kept.
            if (withBudget == false || battleUnitAttribute.price <= budget)
            {
                ret.Add(battleUnitAttribute);
            }
        }

        return ret;
    }

    public List<BattleUnitAttribute> BattleUnitAttrobutesProducePossible(TileResourceManager.TileType buildingType, bool withBudget, int budget)
    {
        List<BattleUnitAttribute> ret = new List<BattleUnitAttribute>();

        List<BattleUnitAttribute> battleUnitAttributeList = BattleUnitAttrobutesProducePossible();

        foreach (BattleUnitAttribute battleUnitAttribute in battleUnitAttributeList)
        {
            if (withBudget == false || battleUnitAttribute.price <= budget)
            {
                // Same budget rule, plus the unit's buildPlant must accept buildingType.
                if (battleUnitAttribute.buildPlant.ProducePossible(buildingType))
                {
                    ret.Add(battleUnitAttribute);
                }
            }
        }

        return ret;
   }

    /// <summary>
    /// Starts from MapController's building list through Clone and removes this nation's buildings.
    /// When includeEmptyBuildings is false, it also removes buildings whose tile reports no owning
    /// nation. Those are collected first and removed after the loop, because the list cannot change
    /// while it is enumerated.
    /// </summary>
    public List<TileController> EnemyBuildingList(bool includeEmptyBuildings)
    {
        List<TileController> clonedBuildingList = MapController.Current.buildingList.Clone();

        clonedBuildingList.Remove(buildingList);

        if (includeEmptyBuildings == false)
        {
            List<TileController> removeList = new List<TileController>();

            foreach (TileController tileController in clonedBuildingList)
            {
                if (tileController.GetNationController () == null)
                {
                    removeList.Add(tileController);
                }
            }

            clonedBuildingList.Remove(removeList);
        }

        return clonedBuildingList;
    }

    public List<BattleUnitController> EnemyBattleUnitList()
    {
        List<BattleUnitController> ret = new List<BattleUnitController>();

        // Collects the units of every nation that EnemyNationList returns.
        List<NationController> enemyNationList = EnemyNationList();

        foreach (NationController nationController in enemyNationList)
        {
            ret.Add(nationController.battleUnitList);
        }

        return ret;
    }

    public List<NationController> EnemyNationList()
    {
        List<NationController> ret = new List<NationController>();

        foreach (NationController nationController in NationManager.Current.nationControllerList)
        {
            // Compared by reference, so every other nation is returned, destroyed ones included.
            if (nationController != this)
            {
                ret.Add(nationController);
            }
        }

        return ret;
    }

    public List<BattleUnitAttribute> CaptureBuildingPossibleBattleUnitAttributesList()
    {
        List<BattleUnitAttribute> ret = new List<BattleUnitAttribute>();

        foreach (BattleUnitAttribute battleUnitAttribute in nationAttribute.battleUnitAttrubutes)
        {
            // Checks the attribute set, while CaptureBuildingPossibleBattleUnitList below checks
            // the units actually fielded.
            if (battleUnitAttribute.captureBuilding == true)
            {
                ret.Add(battleUnitAttribute);
            }
        }

        return ret;
    }

    public List<BattleUnitController> CaptureBuildingPossibleBattleUnitList()
    {
        List<BattleUnitController> ret = new List<BattleUnitController>();

        foreach (BattleUnitController battleUnitController in battleUnitList)
        {
            if (battleUnitController.attribute.captureBuilding)
            {
                ret.Add(battleUnitController);
            }
        }

        return ret;
    }

    public List<TileController> GetTilesWithEnemyBattleUnit(List<TileController> checkTileList)
    {
        List<TileController> ret = new List<TileController>();

        foreach (TileController tileController in checkTileList)
        {
            BattleUnitController battleUnitController = tileController.GetBattleUnitController();
            if (battleUnitController != null)
            {
                // A tile is kept when its unit belongs to another nation, judged by the unit's
                // nationIdentifier. Empty tiles are skipped.
                if (battleUnitController.nationIdentifier != nationIdentifier)
                {
                    ret.Add(tileController);
                }
            }
        }

        return ret;
    }

    public List<BattleUnitController> GetEnemyBattleUnits(List<TileController> checkTileList)
    {
        List<TileController> enemyTileControllerList = GetTilesWithEnemyBattleUnit(checkTileList);

        List<BattleUnitController> ret = new List<BattleUnitController>();

        foreach (TileController tileController in enemyTileControllerList)
        {
            ret.Add(tileController.GetBattleUnitController());
        }

        return ret;
    }

    public void Destoyed(BattleUnitController battleUnitController)
    {
        // Only drops the unit from this nation's list.
        battleUnitList.Remove(battleUnitController);
    }
}
