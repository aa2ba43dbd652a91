/*
 * Calls csGranRun's private CreateCellModel through reflection for each enCellType except the half
 * pipe, half pipe end and area transition, and checks each resulting cell has a model whose prefab
 * name starts with BMX_Tile_ or Park_.
 */
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnvironmentTests
    {
        [Fact]
        public void EveryKindOfCellTheTrackBuildsGetsATilePrefab()
        {
            Play.Start("main").Frames(1);
            MethodInfo createCellModel = typeof(csGranRun).GetMethod("CreateCellModel", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (enCellType type in System.Enum.GetValues(typeof(enCellType)))
            {
                if (type == enCellType.Half_Pipe || type == enCellType.Half_Pipe_End || type == enCellType.AreaTransition) continue;
                stCell cell = new stCell(new Vector3(0, 0, 1000), enCellDir.North, type, null);
                // Invoked on the live instance, which exists only after the main scene has run a
                // frame.
                createCellModel.Invoke(csGranRun.Instance, new object[] { cell });
                Assert.True(cell.CellModel != null && (cell.CellModel.prefab.name.StartsWith("BMX_Tile_") || cell.CellModel.prefab.name.StartsWith("Park_")), type.ToString());
            }
        }
    }
}
