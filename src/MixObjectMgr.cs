using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Crafting list. Each recipe can succeed once, because it is removed after use.
/// </summary>
public class MixObjectMgr : Singleton<MixObjectMgr>
{
    public List<Mix> mixItemList;
    
    public GameObj MixItem(out Mix mixItem, out bool flag)
    {
        List<GameObj> playerBelongings = Player.Instance.bag.Belongings;

        foreach (var mixItem1 in mixItemList)
        {
            // The result is returned only when the last ingredient is confirmed. Any missing one
            // breaks out to the next recipe. A recipe with zero ingredients never matches.
            for(int i = 0; i < mixItem1.mixItems.Length; i++)
            {
                if(playerBelongings.Contains(mixItem1.mixItems[i]) == false)
                    break;

                // 아이템 다 보유했을 때
                if(i + 1 == mixItem1.mixItems.Length)
                {
                    // 재료템 삭제
                    foreach (var ingredient in mixItem1.mixItems)
                    {
                        Player.Instance.bag.DeleteItem(ingredient);
                    }

                    // Removing during foreach is allowed only because the method returns right
                    // away. Continuing the loop afterwards would throw.
                    mixItemList.Remove(mixItem1);

                    mixItem = mixItem1;
                    flag = true;
                    return mixItem1.GetResultItem();
                    
                }
            }
        }

        flag = false;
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
