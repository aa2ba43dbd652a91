using System;
using UnityEngine;

public class GetRandomFromWeightedList
{
    public GetRandomFromWeightedList()
    {
    }

    public static WeightedInterface GetRandomItem(WeightedInterface[] list)
    {
        float totalWeight = GetTotalWeight(list);
        float rndNumber = UnityEngine.Random.Range(0f, totalWeight);
        WeightedInterface rndItem = list[0];
        for (int i = 0; i < list.Length; i++)
        {
            WeightedInterface itemAtIndex = list[i];
            if (itemAtIndex.Chance > 0)
            {
                rndItem = itemAtIndex;
            }
            if (rndNumber < itemAtIndex.Chance)
            {
                rndItem = itemAtIndex;
                break;
            }
            rndNumber = rndNumber - itemAtIndex.Chance;
        }
        return rndItem;
    }

    private static float GetTotalWeight(WeightedInterface[] list)
    {
        float totalWeight = 0f;
        for (int i = 0; i < list.Length; i++)
        {
            totalWeight = totalWeight + list[i].Chance;
        }
        return totalWeight;
    }
}
