/*
 * Spawns pooled clouds high above a point, spread over a jittered 3 by 3 grid.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {

    public GameObject[] CloudObjects;

    public static Clouds m_Instance = null;

    private void Awake()
    {
        m_Instance = this;
    }

    public AVManagedGameObject SpawnCloud(Vector3 pos, Quaternion rot, int posInGrid)
    {
        // Column is posInGrid % 3, row posInGrid / 3; slot 5 gives x = 17.5, z = 0 before jitter.
        float xOff = -17.5f + 17.5f * (posInGrid % 3) + Random.Range(-2.5f, 2.5f);
        float zOff = -17.5f + 17.5f * (posInGrid / 3) + Random.Range(-2.5f, 2.5f);

        float yOff = 24f + Random.Range(0f, 5f);

        pos += new Vector3(xOff, yOff, zOff);

        return PoolingManager.Create(CloudObjects[Random.Range(0, CloudObjects.Length)], pos, rot);
    }
}
