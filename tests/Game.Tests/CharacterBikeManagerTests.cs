using Xunit;

namespace Game.Tests {
    public class CharacterBikeManagerTests {
        [Fact]
        public void EightCharactersAndFiveBikesFromTheirPrefabPaths() {
            Play.Objects();
            BMXCharaceBikeManager manager = BMXCharaceBikeManager.Instance;

            Assert.Equal("Characters/Cars/BelAir", manager.GetCharacter(0, 0).Path);
            Assert.Equal("Characters/Cars/FordGT2", manager.GetCharacter(7, 0).Path);
            Assert.Null(manager.GetCharacter(8, 0));
            Assert.Equal("Wings/Wing 5", manager.GetBike(4, 0).Path);
            Assert.Same(manager.GetBike(2, 0), manager.GetGlider(2, 0));
            Assert.Null(manager.GetBike(5, 0));

            BMXCharacterAssetData belAir = manager.GetCharacter(0, 0);
            Assert.False(belAir.IsLoaded());
            belAir.Load();
            Assert.True(belAir.IsLoaded());
            manager.DestroyAll();
            Assert.False(belAir.IsLoaded());
        }
    }
}
