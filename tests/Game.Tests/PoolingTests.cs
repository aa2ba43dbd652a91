/*
 * Checks the pooling manager's rules for handing out and recycling, using a cloud prefab taken
 * from the main scene. It also checks where the clouds object places clouds around a cell. Each
 * test starts the main scene and runs one frame before using Clouds.m_Instance.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PoolingTests
    {
        [Fact]
        public void RecycledObjectIsHandedOutAgainAndABusyOneIsNot()
        {
            Play.Start("main").Frames(1);
            GameObject prefab = Clouds.m_Instance.CloudObjects[0];

            AVManagedGameObject first = PoolingManager.Create(prefab, new Vector3(1, 2, 3));
            Assert.NotSame(prefab, first.gameObject);
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
            // An instance that is in use doesn't count as one in the pool. Only after Recycle does
            // the prefab report one ready.
            Assert.False(PoolingManager.GetIsOneInPool(prefab));

            PoolingManager.Recycle(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(PoolingManager.GetIsOneInPool(prefab));

            AVManagedGameObject again = PoolingManager.Create(prefab);
            Assert.Same(first.gameObject, again.gameObject);
            // A reused instance that is given no position comes back at the origin, not at its old
            // place.
            Assert.Equal(Vector3.zero, again.transform.position);
            // The pooled instance has just been handed out again, so a further Create has to make
            // a new one.
            AVManagedGameObject busy = PoolingManager.Create(prefab);
            Assert.NotSame(again.gameObject, busy.gameObject);

            // Recycled by its GameObject, an instance goes back to its pool; the prefab itself recycles every instance.
            PoolingManager.Recycle(busy.gameObject);
            Assert.True(busy.gameObject != null && !busy.gameObject.activeSelf);
            // The instance recycled by its GameObject is the next one handed out.
            Assert.Same(busy.gameObject, PoolingManager.Create(prefab).gameObject);
            PoolingManager.Recycle(prefab);
            Assert.False(again.gameObject.activeSelf || busy.gameObject.activeSelf);
        }

        [Fact]
        public void CloudsAreLaidOnAThreeByThreeGridAboveTheirCell()
        {
            Play.Start("main").Frames(1);
            Vector3 cell = new Vector3(100, 0, 200);

            // Index 0 is expected at a corner of the 3 by 3 grid and index 4 at its middle. For
            // the cell at (100, 200), the corner is near (82.5, 182.5) and the middle near (100,
            // 200), each within 2.5 either way, and the middle cloud's height is between 24 and
            // 29.
            Vector3 corner = Clouds.m_Instance.SpawnCloud(cell, Quaternion.identity, 0).transform.position;
            Vector3 middle = Clouds.m_Instance.SpawnCloud(cell, Quaternion.identity, 4).transform.position;

            Assert.InRange(corner.x, 100 - 17.5f - 2.5f, 100 - 17.5f + 2.5f);
            Assert.InRange(corner.z, 200 - 17.5f - 2.5f, 200 - 17.5f + 2.5f);
            Assert.InRange(middle.x, 100 - 2.5f, 100 + 2.5f);
            Assert.InRange(middle.z, 200 - 2.5f, 200 + 2.5f);
            Assert.InRange(middle.y, 24f, 29f);
        }
    }
}
