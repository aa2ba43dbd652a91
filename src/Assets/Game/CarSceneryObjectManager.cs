/*
 * Animates a row of pooled car meshes sliding along a single track cell as scenery. OnConstruct
 * takes the meshes from PoolingManager, turns them by the cell direction and spreads out their
 * timers. OnUpdate then advances each timer, places the car through SetCarPosition and wraps the
 * timer to 0 once it reaches 1. Release returns every mesh to the pool and clears the array, and
 * after that OnUpdate does nothing until OnConstruct runs again.
 */
using UnityEngine;

public class CarSceneryObjectManager : MonoBehaviour
{
    public GameObject CarMeshPrefab;
    private CarSceneryObject[] m_CarMeshes;
    private stCell CurrentCell;

    public void OnConstruct(int numCars, stCell cell)
    {
        this.CurrentCell = cell;
        this.m_CarMeshes = new CarSceneryObject[numCars];
        for (int i = 0; i < numCars; i++)
        {
            this.m_CarMeshes[i] = new CarSceneryObject(PoolingManager.Create(this.CarMeshPrefab));
            this.m_CarMeshes[i].Speed = 0.3f;
            switch (cell.CellDirection)
            {
                case enCellDir.North:
                    this.m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
                    break;

                case enCellDir.South:
                    this.m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
                    break;

                case enCellDir.East:
                    this.m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                    break;

                case enCellDir.West:
                    this.m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                    break;
            }
            // Spreads the cars evenly over one loop so they never bunch up: with 4 cars the timers
            // start at 0, 0.25, 0.5 and 0.75. With numCars at 0 the loop never runs, so nothing is
            // divided.
            this.m_CarMeshes[i].Timer = i * (1f / numCars);
        }
        // Places every car at once so none is seen at its pooled position for a frame; this also
        // moves each timer on by one frame's delta.
        this.OnUpdate();
    }

    public void OnUpdate()
    {
        if (this.m_CarMeshes != null)
        {
            for (int i = 0; i < this.m_CarMeshes.Length; i++)
            {
                CarSceneryObject carMesh = this.m_CarMeshes[i];
                // At Speed 0.3 a car takes about 3.3 seconds to cover the whole cell.
                carMesh.Timer += carMesh.Speed * Time.deltaTime;
                this.SetCarPosition(carMesh);
                // The position is set before the wrap, so a car is drawn once at or just past the
                // far end before it snaps back to the start.
                if (carMesh.Timer >= 1f)
                {
                    carMesh.Timer = 0f;
                }
            }
        }
    }

    public void Release()
    {
        if (this.m_CarMeshes != null)
        {
            for (int i = 0; i < this.m_CarMeshes.Length; i++)
            {
                PoolingManager.Recycle(this.m_CarMeshes[i].Mesh);
                this.m_CarMeshes[i] = null;
            }
            this.m_CarMeshes = null;
        }
    }

    private void SetCarPosition(CarSceneryObject car)
    {
        Vector3 position = this.CurrentCell.CellPosition;
        // At Timer 0 the offset is -19.995 from the cell position, and it grows by CellSpacing
        // over one loop. The cell direction chooses the axis: North and South move along x, East
        // and West along z.
        float length = car.Timer * GameConstants.CellSpacing - 19.995f;
        switch (this.CurrentCell.CellDirection)
        {
            case enCellDir.North:
                position.x += length;
                break;

            case enCellDir.South:
                position.x += length;
                break;

            case enCellDir.East:
                position.z += length;
                break;

            case enCellDir.West:
                position.z += length;
                break;
        }
        car.Mesh.transform.position = position;
    }
}
