/*
 * Moves a pooled dumper model along a seven-node path that starts at a given cell, and throws
 * pooled trash meshes that arc behind it and land with a dust burst. CreateDumper builds the path
 * and rotation nodes from the cell's direction. An outside caller then drives OnUpdate each frame,
 * but nothing moves until the player reaches the start cell. A coroutine spawns obstacles one at a
 * time, gated by a shared flag. When the last node is passed, or Release is called, every pooled
 * object is recycled and all fields return to their starting values so another dumper can be
 * created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AGTrashDumperManager : MonoBehaviour {
    private static AGTrashDumperManager m_Instance;
    public GameObject DumperPrefab;
    public GameObject[] TrashItemPrefabs;
    public ParticleSystem DustParticles;

    private AVManagedGameObject m_DumperGameObject;
    private bool m_HasHitPlayerCell = false;    
    private stCell m_StartCell;

    private Vector3[] PositionNodes;
    private Vector3[] RotationNodes;

    /// <summary>
    /// Index of the node being moved toward; it starts at 1 because node 0 is the spawn position
    /// the dumper already occupies.
    /// </summary>
    private int m_CurrentNode = 1;

    private Vector3 m_AnimationPosition;
    private Vector3 m_AnimationRotation;

    /// <summary>
    /// Multiplied by GameData.PlayerRunSpeed and the frame time; e.g. with a run speed of 1 and
    /// 0.02 s per frame, the dumper moves 6.6 * 0.02 = 0.132 units that frame.
    /// </summary>
    private float Speed = 6.6f;

    private bool m_CanSpawnObstacle = true;

    private List<TrashObstacle> m_ObstacleObjects;

    public class TrashObstacle {
        public ParticleSystem DustParticles;
        public AVManagedGameObject ObstacleMesh;
        public Vector3[] BezierControlPoints;
        public float YRotationSpin = 180f;
        public float Speed = 1f;

        private float time;

        public void Update() {
            // Once time passes 1 this block is skipped, so the mesh keeps the last position it was
            // given and the dust fires only on the frame that crosses 1.
            if (time <= 1f) {
                ObstacleMesh.transform.position = GetBezierPointForT(time);

                // Speed is curve progress per second; SpawnObstacle picks 2 to 3, so a flight
                // lasts about 0.33 to 0.5 seconds.
                time += Speed*Time.deltaTime;

                if (time > 1f) {
                    DustParticles.transform.position = ObstacleMesh.transform.position;
                    DustParticles.gameObject.SetActive(false);
                    DustParticles.gameObject.SetActive(true);
                    DustParticles.Emit(20);
                }
            }
        }

        /// <summary>
        /// De Casteljau evaluation: column 0 holds the control points, and each column j lerps
        /// neighbouring entries of column j-1 by t, leaving one point in [0, n-1]. E.g. points
        /// (0,0,0), (0,1,0), (0,0,1) at t = 0.5 give (0,0.5,0) and (0,0.5,0.5), then (0,0.5,0.25).
        /// </summary>
        public Vector3 GetBezierPointForT(float t) {
            Vector3[,] vecs = new Vector3[BezierControlPoints.Length,BezierControlPoints.Length];

            for (int i = 0; i < BezierControlPoints.Length; i++) {
                vecs[i, 0] = BezierControlPoints[i];
            }

            for (int j = 1; j < BezierControlPoints.Length; j++) {
                for (int i = 0; i < BezierControlPoints.Length-j; i++) {
                    vecs[i, j] = Vector3.Lerp(vecs[i, j - 1], vecs[i + 1, j - 1], t);
                }
            }

            return vecs[0, BezierControlPoints.Length-1];
        }
    }

    public static void OnUpdate() {
        if (m_Instance != null) {
            m_Instance.OnInternalUpdate();
        }
    }

    public static void CreateDumper(stCell cell) {
        if (m_Instance != null) {
            m_Instance.CreateInternalDumper(cell);
        }
    }

    public static void Release() {
        if (m_Instance != null) {
            m_Instance._Release();
        }
    }

    void Awake() {
        m_Instance = this;
    }

    void OnInternalUpdate() {
        if (m_DumperGameObject != null) {
            // The dumper is held at its start until the player's current cell is the start cell;
            // after that it keeps running wherever the player is.
            if (!m_HasHitPlayerCell && m_StartCell == GameData.PlayerCurrentCell) {
                m_HasHitPlayerCell = true;
            }

            if (m_HasHitPlayerCell) {
                OnUpdateDumper();

                if (m_ObstacleObjects != null) {
                    foreach (var obs in m_ObstacleObjects) {
                        obs.Update();
                    }
                }
            }
        }
    }

    void OnUpdateDumper() {

            if (m_CurrentNode < PositionNodes.Length) {
                Vector3 offset = (this.PositionNodes[m_CurrentNode] - m_AnimationPosition).normalized * GameData.PlayerRunSpeed * Speed * Time.deltaTime;

                // Comparing squared lengths avoids square roots; snapping also copies the node's
                // rotation exactly, so each turn ends on its target angle.
                if (offset.sqrMagnitude >= (PositionNodes[m_CurrentNode] - m_AnimationPosition).sqrMagnitude || m_AnimationPosition == PositionNodes[m_CurrentNode]) // if the next node is past, just set the position to the node and go to the next
                {
                    m_AnimationPosition = PositionNodes[m_CurrentNode];

                    if (m_CurrentNode < RotationNodes.Length) {
                        m_AnimationRotation = RotationNodes[m_CurrentNode];
                    }

                    m_CurrentNode += 1;
                } else {
                    m_AnimationPosition += offset;

                    if (m_CurrentNode < RotationNodes.Length) {
                        m_AnimationRotation = Vector3.Lerp(m_AnimationRotation, RotationNodes[m_CurrentNode], 15 * GameData.PlayerRunSpeed * Time.deltaTime);
                    }
                }

                m_DumperGameObject.transform.position = m_AnimationPosition;
                m_DumperGameObject.transform.rotation = Quaternion.Euler(m_AnimationRotation);

                // StartCoroutine runs SpawnObstacle up to its first yield at once, which clears
                // the flag in this same frame, so following frames do not stack spawns.
                if (m_CanSpawnObstacle) {
                    StartCoroutine(this.SpawnObstacle());
                }
            } else {
                this._Release();
            }
    }

    IEnumerator SpawnObstacle() {
        m_CanSpawnObstacle = false;

        TrashObstacle newObs = new TrashObstacle();
        newObs.ObstacleMesh = PoolingManager.CreateRandom(this.TrashItemPrefabs);
        Vector3 controlPointA = m_AnimationPosition + new Vector3(0, Random.Range(0.2f, 0.8f), 0);
        // Random.Range with ints excludes the upper bound, so the sideways step is -0.24, 0 or
        // 0.24; the landing point lies 0.25 to 1 unit behind the dumper along the reoriented
        // forward axis.
        Vector3 destinationPoint = m_AnimationPosition - ReOrient(new Vector3(Random.Range(-1, 2) * .24f, 0, Random.Range(.25f, 1f)));

        newObs.Speed = Random.Range(2f, 3f);

        newObs.BezierControlPoints = new Vector3[3]{this.m_AnimationPosition, controlPointA, destinationPoint};

        newObs.ObstacleMesh.transform.rotation = Quaternion.Euler(-90, Random.Range(0,360), 0f);
        newObs.ObstacleMesh.transform.localScale = new Vector3(-5, 5, 5)*Random.Range(.75f,1.5f);

        newObs.DustParticles = DustParticles;
        m_ObstacleObjects.Add(newObs);

        yield return new WaitForSeconds(Random.Range(.25f, 1f));

        m_CanSpawnObstacle = true;
    }

    /// <summary>
    /// Does not reset m_CurrentNode or m_CanSpawnObstacle itself and relies on _Release having left
    /// them at 1 and true.
    /// </summary>
    void CreateInternalDumper(stCell cell) {
        m_HasHitPlayerCell = false;

        m_DumperGameObject = PoolingManager.Create(DumperPrefab, cell.CellPosition);

        m_AnimationPosition = m_DumperGameObject.transform.position;
        m_AnimationRotation = m_DumperGameObject.transform.rotation.eulerAngles;

        // Must be set before the node arrays are built, because ReOrient and RotReOrient read its
        // CellDirection.
        m_StartCell = cell;
        
        PositionNodes = new Vector3[7];
        PositionNodes[0] = cell.CellPosition;
        // Nodes 1 to 4 each step one CellSpacing forward. Node 4 is then pulled back 5.7128572, so
        // that node 5 can add the same 5.7128572 forward plus 3.999 sideways as a diagonal corner.
        // Node 6 then runs one CellSpacing sideways.
        for (int i = 1; i < 5; i++) {
            PositionNodes[i] = PositionNodes[i-1] + ReOrient(new Vector3(0, 0, GameConstants.CellSpacing));
        }

        PositionNodes[4] -= ReOrient(new Vector3(0, 0, 5.7128572f));

        PositionNodes[5] = PositionNodes[4] + ReOrient(new Vector3(3.999f, 0, 5.7128572f));
        PositionNodes[6] = PositionNodes[5] + ReOrient(new Vector3(GameConstants.CellSpacing, 0, 0));
        
        // Integer Random.Range(-5,5) gives a roll of -5 to 4 degrees on the straight nodes; the
        // last two yaw 60 then 120 degrees through the turn, each offset by the start direction.
        RotationNodes = new Vector3[7]{RotReOrient(new Vector3(0,0,Random.Range(-5,5))), RotReOrient(new Vector3(0,0,Random.Range(-5,5))), RotReOrient(new Vector3(0,0,Random.Range(-5,5))), RotReOrient(new Vector3(0,0,Random.Range(-5,5))), 
                                          RotReOrient(new Vector3(0,0,Random.Range(-5,5))), RotReOrient(new Vector3(0,60,0)), RotReOrient(new Vector3(0,120,0))};

        m_ObstacleObjects = new List<TrashObstacle>();
    }

    /// <summary>
    /// Recycles the dumper and every thrown mesh to the pool and restores all fields to their
    /// initial values; with nothing active it only resets fields.
    /// </summary>
    void _Release() {
        if (m_DumperGameObject != null) {
            PoolingManager.Recycle(m_DumperGameObject);
        }

        if (m_ObstacleObjects != null) {
            foreach (TrashObstacle obs in m_ObstacleObjects) {
                PoolingManager.Recycle(obs.ObstacleMesh);
            }

            m_ObstacleObjects.Clear();
            m_ObstacleObjects = null;
        }

        m_AnimationPosition = Vector3.zero;
        m_AnimationRotation = Vector3.zero;
        m_DumperGameObject = null;
        PositionNodes = null;
        RotationNodes = null;
        m_StartCell = null;
        m_CanSpawnObstacle = true;
        m_HasHitPlayerCell = false;
        m_CurrentNode = 1;
    }

    void OnDrawGizmos() {
        if (m_DumperGameObject != null && PositionNodes != null) {
            Gizmos.color = Color.cyan;
            for (int i = 0; i < PositionNodes.Length; i++) {
                Gizmos.DrawWireSphere(PositionNodes[i], .01f);
            }

            for (int i = 1; i < PositionNodes.Length; i++) {
                Gizmos.DrawLine(PositionNodes[i - 1], PositionNodes[i]);
            }
        }

        if (m_ObstacleObjects != null) {
            foreach (var obj in m_ObstacleObjects) {
                Gizmos.color = Color.magenta;
                for (int i = 1; i < obj.BezierControlPoints.Length; i++) {
                    Gizmos.DrawLine(obj.BezierControlPoints[i - 1], obj.BezierControlPoints[i]);
                }

                Gizmos.color = Color.red;
                for (float k = 0.05f; k <= 1f; k += 0.05f) {
                    Gizmos.DrawLine(obj.GetBezierPointForT(k - 0.05f), obj.GetBezierPointForT(k));
                }
            }
        }
    }
    /// <summary>
    /// Maps a local offset (x sideways, z forward) onto world axes for the start cell's direction:
    /// East sends forward to +x, South negates x and z, West sends forward to -x, and any other
    /// direction returns the vector unchanged. East and West results have y set to 0.
    /// </summary>
    Vector3 ReOrient(Vector3 vec) {
        switch (m_StartCell.CellDirection) {
            case enCellDir.East:
                return new Vector3(vec.z, 0, -vec.x);
            case enCellDir.South:
                return new Vector3(-vec.x, vec.y, -vec.z);
            case enCellDir.West:
                return new Vector3(-vec.z, 0, vec.x);
        }
        return vec;
    }

    Vector3 RotReOrient(Vector3 vec) {
        switch (m_StartCell.CellDirection) {
            case enCellDir.East:
                return new Vector3(vec.x, vec.y+90, vec.z);
            case enCellDir.South:
                return new Vector3(vec.x, vec.y+180, vec.z);
            case enCellDir.West:
                return new Vector3(vec.x, vec.y+270, vec.z);
        }
        return vec;
    }
    Vector3 PositionForNode(int index) {
        return ReOrient(PositionNodes[index]);
    }

    Vector3 RotationForNode(int index) {
        return RotReOrient(RotationNodes[index]);
    }
}
