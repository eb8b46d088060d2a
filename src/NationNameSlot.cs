/*
 * List entry for one nation: SetData shows its flag and name, a click is reported to
 * SceneSelectMapManager, and Selected and Unselected show or hide the highlight image.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationNameSlot : XMonoObject
{
    Image selectedBackground;

    Image flag;

    Text nationNameText;

    public NationAttibute nationAttribute { get; private set; }

    public NationNameSlot()
    {

    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // Needs children named BackgroundSelected, Flag and Text, found here before SetData can
        // use them; the highlight starts hidden.
        selectedBackground = gameObject.transform.FindChild("BackgroundSelected").GetComponent<Image>();
        selectedBackground.enabled = false;

        flag = gameObject.transform.FindChild("Flag").GetComponent<Image>();
        nationNameText = gameObject.transform.FindChild("Text").GetComponent<Text>();
    }

    public void SetData(NationAttibute nationAttribute)
    {
        this.nationAttribute = nationAttribute;

        flag.sprite = nationAttribute.flag;
        nationNameText.text = nationAttribute.nationName;
    }

    public void OnClicked()
    {
        SceneSelectMapManager.Current.OnNationNameSlotSelected(this);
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
