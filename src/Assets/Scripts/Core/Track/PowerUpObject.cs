using UnityEngine;

// A powerup laid on a cell: its pooled mesh and its kind.
public class PowerUpObject
{
    public AVManagedGameObject mesh;
    public PowerUpType type;

    public PowerUpObject(AVManagedGameObject mesh, PowerUpType type)
    {
        this.mesh = mesh;
        this.type = type;
    }

    public void Release()
    {
        PoolingManager.Recycle(mesh);
    }
}
