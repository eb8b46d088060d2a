using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Map selection: the player count filters the map list, the picked map lists its nations with
/// their income, the picked nation is the human's, and Start begins a new game on that map.
/// </summary>
public class SceneSelectMapManager : XMonoObject, ILoadingAnimationController
{
    public static SceneSelectMapManager Current;

    public GameObject mapNameSlotPrefab;
    public GameObject nationNameSlotPrefab;
    public GameObject nationIncomeSlotPrefab;
    public NationAttibute[] nationAttributes;

    private MapFileGroupManager mapFileGroupManager;
    private MapFileGroup selectedMapFileGroup;

    // The human always plays the map's first color.
    private int humanPlayerColorIndex = 0;

    private RectTransform mapNameSlotList;
    private RectTransform nationNameSlotList;
    private RectTransform nationIncomeSlotList;

    private List<MapNameSlot> mapNameSlots;
    private List<NationIncomeSlot> nationIncomeSlots;

    private MapNameSlot selectedMapNameSlot;
    private NationNameSlot selectedNationNameSlot;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;

        mapFileGroupManager = new MapFileGroupManager();
        foreach (string mapFileName in XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.MapFileNameList())
        {
            MapHeader mapHeader = MapController.LoadHeader(mapFileName);
            mapFileGroupManager.Add(mapHeader.nationCount, mapFileName, mapHeader.mapName, mapHeader.mapSize);
        }

        mapNameSlotList = GameObject.Find("MapNameSlotList").GetComponent<RectTransform>();
        nationNameSlotList = GameObject.Find("NationNameSlotList").GetComponent<RectTransform>();
        nationIncomeSlotList = GameObject.Find("NationIncomeSlotList").GetComponent<RectTransform>();

        mapNameSlots = new List<MapNameSlot>();
        nationIncomeSlots = new List<NationIncomeSlot>();

        for (int i = 0; i < nationAttributes.Length; i++)
        {
            NationNameSlot nationNameSlot = NewSlot<NationNameSlot>(nationNameSlotPrefab, nationNameSlotList, i);
            nationNameSlot.SetData(nationAttributes[i]);

            // The first nation is the human's until another is picked.
            if (i == 0)
                OnNationNameSlotSelected(nationNameSlot);
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        LoadingAnimationController.Current.ShowOpenAnimation(this, "dummy");
    }

    /// <summary>
    /// A slot from the prefab, placed as the index-th row from the top of the list.
    /// </summary>
    private T NewSlot<T>(GameObject prefab, RectTransform list, int index) where T : XMonoObject
    {
        RectTransform slotRectTransform = Instantiate(prefab).GetComponent<RectTransform>();
        slotRectTransform.AttachTo(list);
        slotRectTransform.anchoredPosition = new Vector2(0f, -slotRectTransform.sizeDelta.y * index);

        return slotRectTransform.GetComponent<T>();
    }

    public void PlayerCountButtonClicked(PlayerCountButtonController playerCountButtonController)
    {
        foreach (MapNameSlot mapNameSlot in mapNameSlots)
            mapNameSlot.Destroy();
        mapNameSlots.Clear();
        ClearNationIncomeSlots();
        selectedMapNameSlot = null;

        // Null when no map has that player count, which leaves the list empty.
        selectedMapFileGroup = mapFileGroupManager.GetMapFileGroup(playerCountButtonController.playerCount);
        if (selectedMapFileGroup == null)
            return;

        for (int i = 0; i < selectedMapFileGroup.mapFileInfoList.Count; i++)
        {
            MapNameSlot mapNameSlot = NewSlot<MapNameSlot>(mapNameSlotPrefab, mapNameSlotList, i);
            mapNameSlot.SetData(selectedMapFileGroup.mapFileInfoList[i]);
            mapNameSlots.Add(mapNameSlot);
        }
    }

    public void OnMapNameSlotSelected(MapNameSlot mapNameSlot)
    {
        if (selectedMapNameSlot != null)
            selectedMapNameSlot.Unselected();

        selectedMapNameSlot = mapNameSlot;
        selectedMapNameSlot.Selected();

        ShowNationIncomeSlots();
    }

    public void OnNationNameSlotSelected(NationNameSlot nationNameSlot)
    {
        if (selectedNationNameSlot != null)
            selectedNationNameSlot.Unselected();

        selectedNationNameSlot = nationNameSlot;
        selectedNationNameSlot.Selected();

        if (selectedMapNameSlot != null)
            ShowNationIncomeSlots();
    }

    private void ClearNationIncomeSlots()
    {
        foreach (NationIncomeSlot nationIncomeSlot in nationIncomeSlots)
            nationIncomeSlot.Destroy();
        nationIncomeSlots.Clear();
    }

    /// <summary>
    /// One row per color of the selected map: the human's color gets the picked nation, the other
    /// colors get the remaining nations in list order. Every row starts at income 1.0.
    /// </summary>
    private void ShowNationIncomeSlots()
    {
        ClearNationIncomeSlots();

        List<NationAttibute> otherNationAttributes = new List<NationAttibute>(nationAttributes);
        otherNationAttributes.Remove(selectedNationNameSlot.nationAttribute);

        int otherIndex = 0;
        for (int colorIdentifier = 0; colorIdentifier < selectedMapFileGroup.playerCount; colorIdentifier++)
        {
            NationIncomeSlot nationIncomeSlot = NewSlot<NationIncomeSlot>(nationIncomeSlotPrefab, nationIncomeSlotList, colorIdentifier);

            if (colorIdentifier == humanPlayerColorIndex)
            {
                nationIncomeSlot.SetData(colorIdentifier, selectedNationNameSlot.nationAttribute, NationController.Player.Human);
            }
            else
            {
                nationIncomeSlot.SetData(colorIdentifier, otherNationAttributes[otherIndex], NationController.Player.AI);
                ++otherIndex;
            }

            nationIncomeSlots.Add(nationIncomeSlot);
        }
    }

    public void OnButtonStartClicked()
    {
        // Without a picked map there is nothing to start.
        if (selectedMapNameSlot == null)
            return;

        MapSettingManager mapSettingManager = XSingletonMonoObject<MapSettingManager>.Instance;
        mapSettingManager.Reset(MapSettingManager.PlaySource.NewGame);
        mapSettingManager.mapFileName = selectedMapNameSlot.mapFileInfo.fileName;
        mapSettingManager.humanPlayerColorIndex = humanPlayerColorIndex;

        // Both dictionaries are keyed by color, as NationManager reads them.
        foreach (NationIncomeSlot nationIncomeSlot in nationIncomeSlots)
        {
            mapSettingManager.nationIdentifierDictionary.Add(nationIncomeSlot.colorIdentifier, nationIncomeSlot.nationAttribute.nationIdentifier);
            mapSettingManager.nationIncomeDictionary.Add(nationIncomeSlot.colorIdentifier, nationIncomeSlot.IncomeRate());
        }

        LoadingAnimationController.Current.ShowCloseAnimation(this, "Start");
    }

    public void ILoadingAnimationControllerFinished(object userData)
    {
        string tag = (string)userData;
        if (tag.Equals("Start"))
        {
            SceneManager.LoadScene("ScenePlay");
        }
    }
}
