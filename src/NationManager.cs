/*
 * Creates and holds the NationController of every nation in play, and finds them by identifier,
 * color or player kind. For a new game, PrepareNationControllers builds one nation per
 * headquarters on the map. For a loaded game, ReadFrom rebuilds the nations from the save and
 * PrepareNationControllers returns early. Each nation gets its own new GameObject, named Nation 0,
 * Nation 1 and so on, and is attached under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class NationManager : XMonoObject, IXMemoryStream
{
    /// <summary>
    /// Set in OnAwake; other controllers reach the nations through it.
    /// </summary>
    public static NationManager Current;
    /// <summary>
    /// Every available nation attribute set, found by its nationIdentifier.
    /// </summary>
    public NationAttibute[] nationAttributes;
    public List<NationController> nationControllerList;

    private int Version = 1;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        // ReadFrom reads this back as a count followed by each nation's own record.
        memoryStream.Write<NationController>(nationControllerList);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int savedVersion = memoryStream.ReadInt();

        // Discards the current list before rebuilding it from the stream.
        Reset();

        int i = 0;
        for (int count = memoryStream.ReadInt(); count > 0; --count )
        {
            NationController nationController = XGameObjectHelper.NewObjectWithComponentTypeOf<NationController>();
            nationController.name = "Nation " + i.ToString();
            nationController.ReadFrom(memoryStream);
            // The attribute can only be set after ReadFrom has supplied its identifier; an
            // identifier with no match leaves it null.
            nationController.nationAttribute = GetNationAttribute(nationController.nationAttributeIdentifier);
            nationControllerList.Add(nationController);
            nationController.AttachTo(this);

            ++i;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }

    public void Reset()
    {
        nationControllerList = new List<NationController>();
    }

    public void PrepareNationControllers()
    {
        // A loaded game already has its nations from ReadFrom, so they are not built again here.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.LoadGame)
        {
            return;
        }

        Reset();
        
        List<TileController> headQuarterList = MapController.Current.HeadQuartersList(false);

        int i = 0;
        foreach (TileController headQuarter in headQuarterList)
        {
            NationController nationController = XGameObjectHelper.NewObjectWithComponentTypeOf<NationController>();
            nationController.name = "Nation " + i.ToString();
            // Identifiers follow the order of the headquarters list, so the first headquarters
            // gives nation 0.
            nationController.nationIdentifier = i;
            nationController.colorIdentifier = headQuarter.GetNationColorIndex();

            // The nation whose headquarters color equals humanPlayerColorIndex is human, and the
            // others are AI.
            if (nationController.colorIdentifier == XSingletonMonoObject<MapSettingManager>.Instance.humanPlayerColorIndex)
            {
                nationController.player = NationController.Player.Human;
            }
            else
            {
                nationController.player = NationController.Player.AI;
            }

            if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop)
            {
                nationController.nationAttribute = nationAttributes.GetRandomItem();
            }
            else
            {
                // The dictionary indexer throws KeyNotFoundException if the map settings have no
                // entry for this color; the same holds for the income rate below.
                nationController.nationAttribute = GetNationAttribute(XSingletonMonoObject<MapSettingManager>.Instance.nationIdentifierDictionary[nationController.colorIdentifier]);
            }

            nationController.incomeRate = XSingletonMonoObject<MapSettingManager>.Instance.nationIncomeDictionary[nationController.colorIdentifier];

            nationControllerList.Add(nationController);
            // Prepare empties the building lists, so it comes before AddBuilding adds the
            // buildings of the headquarters' color.
            nationController.Prepare(headQuarter);
            nationController.AddBuilding(MapController.Current.BuildingList(TileResourceManager.GetBuildingColorIndex(headQuarter)));
            nationController.AttachTo(this);

            ++i;
        }
    }

    public NationController GetNationControllerWithColor(int colorIdentifier)
    {
        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.colorIdentifier == colorIdentifier)
            {
                return nationController;
            }
        }

        return null;
    }

    public NationController GetNationController(TileController tileController)
    {
        return GetNationController(tileController.nationIdentifier);
    }

    public NationAttibute GetNationAttribute(int nationAttributeIdentifier)
    {
        foreach (NationAttibute nationAttribute in nationAttributes)
        {
            if (nationAttribute.nationIdentifier == nationAttributeIdentifier)
            {
                return nationAttribute;
            }
        }

        return null;
    }

    public NationController GetNationController(int nationIdentifier)
    {
        // Linear search that returns the first nation with this identifier, or null.
        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.nationIdentifier == nationIdentifier)
            {
                return nationController;
            }
        }

        return null;
    }

    public NationController HumanNation()
    {
        foreach (NationController nationController in nationControllerList)
        {
            if(nationController.player == NationController.Player.Human)
            {
                return nationController;
            }
        }

        return null;
    }

    public bool HumanWin()
    {
        // True once no AI nation owns a building, the same test IsAlive uses. It is also true when
        // there are no AI nations.
        List<NationController> aiNationList = AINations();

        foreach(NationController aiNation in aiNationList)
        {
            if (aiNation.buildingList.Count > 0)
            {
                return false;
            }
        }

        return true;
    }

    public List<NationController> AINations()
    {
        List<NationController> ret = new List<NationController>();

        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.player == NationController.Player.AI )
            {
                ret.Add(nationController);
            }
        }

        return ret;
    }
}
