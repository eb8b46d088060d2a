/*
 * List entry for one map: it shows the map name, forwards clicks to SceneSelectMapManager, and
 * shows or hides its highlight image when told it is selected or unselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNameSlot : XMonoObject
{
    Image selectedBackground;

    Text mapNameText;

    public MapFileInfo mapFileInfo;

    public MapNameSlot()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // Needs children named BackgroundSelected and Text; the highlight starts hidden.
        selectedBackground = gameObject.transform.FindChild("BackgroundSelected").GetComponent<Image>();
        selectedBackground.enabled = false;
        mapNameText = gameObject.transform.FindChild("Text").GetComponent<Text>();
    }

    /// <summary>
    /// OnAwake must have run first, since mapNameText is found there.
    /// </summary>
    public void SetData(MapFileInfo mapFileInfo)
    {
        this.mapFileInfo = mapFileInfo;
        mapNameText.text = mapFileInfo.mapName;
    }

    public void OnClicked()
    {
        SceneSelectMapManager.Current.OnMapNameSlotSelected(this);
    }

    public void Selected()
    {
        selectedBackground.enabled = true;
    }

    public void Unselected()
    {
        selectedBackground.enabled = false;
    }

}
