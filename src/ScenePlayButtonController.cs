/*
 * One command-card button: it caches its Text and RectTransform on awake, carries the identifier
 * the card assigns, and on click passes that identifier to ScenePlayManager.Current.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePlayButtonController : XMonoObject
{
    public Identifier identifier;

    public Text text { get; private set; }
    public RectTransform rectTransform { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();
        this.text = this.GetComponentInChildren<Text>();
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnClicked()
    {
        ScenePlayManager.Current.OnButtonClicked(this.identifier);
    }

    public enum Identifier
    {
        Back,
        Produce ,
        Move,
        Attack,
        BattleUnitInfo,
        Stay,
        Capture
    }
}
