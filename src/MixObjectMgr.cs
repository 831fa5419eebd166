/*
 * Combines items. MixItem finds the first recipe whose ingredients are all in the player's bag,
 * removes those ingredients and the recipe itself, and returns the result item along with the
 * recipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class MixObjectMgr : Singleton<MixObjectMgr>
{
    public List<Mix> mixItemList;
    
    public GameObj MixItem(out Mix mixItem, out bool isMixed)
    {
        List<GameObj> playerBelongings = Player.Instance.bag.Belongings;

        foreach (var mix in mixItemList)
        {
            // The first missing ingredient breaks out of the loop. Reaching the last index means
            // all ingredients were found, and a recipe with no ingredients never matches.
            for(int i = 0; i < mix.mixItems.Length; i++)
            {
                if(playerBelongings.Contains(mix.mixItems[i]) == false)
                    break;

                // 아이템 다 보유했을 때
                if(i + 1 == mix.mixItems.Length)
                {
                    // 재료템 삭제
                    foreach (var ingredient in mix.mixItems)
                    {
                        Player.Instance.bag.DeleteItem(ingredient);
                    }

                    // The return follows at once, so the loop never advances after this removal,
                    // and the recipe cannot be used again.
                    mixItemList.Remove(mix);

                    mixItem = mix;
                    isMixed = true;
                    return mix.GetResultItem();
                    
                }
            }
        }

        isMixed = false;
        mixItem = null;
        return null;
    }
}

[System.Serializable]
public class Mix
{
    public GameObj resultItem;
    public GameObj[] mixItems;

    public GameObj GetResultItem()
    {
        return resultItem;
    }
}
