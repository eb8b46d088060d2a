/*
 * Singleton holding game-setup choices: how play was started, the map file, the human player's
 * colour index and two per-nation lookup tables. Reset records the play source and empties both
 * dictionaries. SetForDevelop maps nations 0 to 3 onto themselves, each with an income multiplier
 * of 1.
 */
using System.Collections.Generic;

public class MapSettingManager : XSingletonMonoObject<MapSettingManager>
{
    public enum PlaySource
    {
        NewGame,
        LoadGame,
        Develop,
    }

    public PlaySource playSource = PlaySource.Develop;
    public string mapFileName;
    public int humanPlayerColorIndex;
    public Dictionary<int, int> nationIdentifierDictionary; //tileController.nationIdentifier , nationAttribute.nationIdentifier
    public Dictionary<int, float> nationIncomeDictionary; //nationAttribute.nationIdentifier , incomeMultiplier

    protected override void OnAwake()
    {
        base.OnAwake();
        nationIdentifierDictionary = new Dictionary<int, int>();
        nationIncomeDictionary = new Dictionary<int, float>();
        playSource = PlaySource.Develop;
    }

    public void Reset(PlaySource playSource)
    {
        this.playSource = playSource;
        this.nationIdentifierDictionary.Clear();
        this.nationIncomeDictionary.Clear();
    }

    public void SetForDevelop()
    {
        Reset(PlaySource.Develop);
        // Reset must come first, because Dictionary.Add throws on a key that is already present.
        nationIdentifierDictionary.Add(0, 0);
        nationIdentifierDictionary.Add(1, 1);
        nationIdentifierDictionary.Add(2, 2);
        nationIdentifierDictionary.Add(3, 3);

        nationIncomeDictionary.Add(0, 1f);
        nationIncomeDictionary.Add(1, 1f);
        nationIncomeDictionary.Add(2, 1f);
        nationIncomeDictionary.Add(3, 1f);
    }
}
