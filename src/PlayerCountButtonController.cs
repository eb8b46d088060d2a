/*
 * Button that reports itself, with its playerCount, to SceneSelectMapManager when clicked.
 */
using UnityEngine;

public class PlayerCountButtonController : XMonoObject
{
    public int playerCount;

    public PlayerCountButtonController()
    {

    }

    public void OnClicked()
    {
        SceneSelectMapManager.Current.PlayerCountButtonClicked(this);
    }
}
