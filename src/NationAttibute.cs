/*
 * Holds one nation's name, flag and unit attributes and looks them up. GetBattleUnitAttribute
 * returns the first attribute with a matching identifier, or null if none matches. The
 * produce-possible overloads keep, in array order, every attribute whose buildPlant accepts the
 * tile's type.
 */
using System.Collections.Generic;
using UnityEngine;

public class NationAttibute : XMonoObject
{
    public int nationIdentifier;
    public string nationName;
    public Sprite flag;
    public BattleUnitAttribute[] battleUnitAttrubutes;


    public BattleUnitAttribute GetBattleUnitAttribute(int battleUnitAttributeIdentifier)
    {
        foreach (var item in battleUnitAttrubutes)
        {
            if(item.identifier == battleUnitAttributeIdentifier)
            {
                return item;
            }
        }
        return null;
    }

    public List<BattleUnitAttribute> GetBattleUnitAttributeProducePossible(TileController tileController)
    {
        return this.GetBattleUnitAttributeProducePossible(tileController.tileType);
    }

    public List<BattleUnitAttribute> GetBattleUnitAttributeProducePossible(TileResourceManager.TileType tileType)
    {
        List<BattleUnitAttribute> result = new List<BattleUnitAttribute>();
        foreach (var item in battleUnitAttrubutes)
        {
            if(item.buildPlant.ProducePossible(tileType) == true)
            {
                result.Add(item);
            }
        }
        return result;
    }
}
