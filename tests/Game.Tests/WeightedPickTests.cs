/*
 * Checks that weighted random picks follow each item's chance and never return a zero-chance item.
 */
using Xunit;

namespace Game.Tests
{
    public class WeightedPickTests
    {
        class Item : WeightedInterface
        {
            public float Chance { get; set; }
        }

        [Fact]
        public void ItemsArePickedInProportionToTheirChanceAndNeverWithoutOne()
        {
            Item rare = new Item { Chance = 1 }, never = new Item { Chance = 0 }, common = new Item { Chance = 3 };
            WeightedInterface[] list = { rare, never, common };
            int rares = 0, commons = 0;
            for (int i = 0; i < 4000; i++)
            {
                WeightedInterface picked = GetRandomFromWeightedList.GetRandomItem(list);
                Assert.NotSame(never, picked);
                if (picked == rare) rares++; else commons++;
            }
            // Chances 1, 0 and 3 sum to 4, so 4000 picks expect about 1000 rare and 3000 common;
            // each range allows 200 either way.
            Assert.InRange(rares, 800, 1200);
            Assert.InRange(commons, 2800, 3200);
        }
    }
}
