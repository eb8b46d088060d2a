public class SceneSelectMapManager : XMonoObject
{
    public static SceneSelectMapManager Current;

    public void PlayerCountButtonClicked(PlayerCountButtonController playerCountButtonController)
    {
    }

    public void OnMapNameSlotSelected(MapNameSlot mapNameSlot)
    {
    }

    public void OnNationNameSlotSelected(NationNameSlot nationNameSlot)
    {
    }
}
