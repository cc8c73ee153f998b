/*
 * Collects the scene's "MovePoint" markers and returns, for a given position, the nearest one that
 * is not too close to the player. Start stores the markers' transforms, deactivates the markers
 * and caches the player, so GetNearestPoint works only after Start has run. When enabled, gizmos
 * draw a square grid in the editor.
 */
using UnityEngine;

public class MovePoints : MonoBehaviour {
    private static Transform[] _movePoints;
    private static Transform _player;
    private static Transform _nearestPoint;

    public static MovePoints instance;
    public static Vector3 startPoint = new Vector3(0, 0, 0);
    public bool showGizmo;
    public float gridSize;
    public Vector2 gridStart;

    public int gridWidth = 40;

    static Transform[,] wayPoints;

    void Awake()
    {
        instance = this;
        startPoint = new Vector3(gridStart.x, 0, gridStart.y);
        wayPoints = new Transform[gridWidth, gridWidth];
    }

    void Start()
    {
        GameObject[] points = GameObject.FindGameObjectsWithTag("MovePoint");
        _movePoints = new Transform[points.Length];
        for (int i = 0, l = points.Length; i < l; ++i)
        {
            _movePoints[i] = points[i].transform;
            // Deactivated markers keep their transforms, and the lookup needs only those.
            points[i].active = false;
        }
        _player = PlayerController.instance.transform;
    }

    public static Transform GetNearestPoint(Vector3 from, Transform lastPoint)
    {
        // Distances are squared: a candidate must be within 10 units (100 squared) of the query,
        // more than about 5.5 units (30 squared) from the player, and not the last point.
        float nearestDist = 100f;
        _nearestPoint = null;
        float currentDist;
        for (int i = 0, l = _movePoints.Length; i < l; ++i)
        {
            currentDist = (from - _movePoints[i].position).sqrMagnitude;
            float distToPlayer = (_movePoints[i].position - _player.position).sqrMagnitude;
            if (currentDist < nearestDist && distToPlayer > 30f && _movePoints[i] != lastPoint)
            {
                _nearestPoint = _movePoints[i];
                nearestDist = currentDist;
            }
        }

        // With no candidate, a random marker is picked, which may be the last point or one near
        // the player.
        if (_nearestPoint == null)
        {
            _nearestPoint = _movePoints[UnityEngine.Random.Range(0, _movePoints.Length)];
        }

        return _nearestPoint;
    }

    void OnDrawGizmos()
    {
        if (!showGizmo)
        {
            return;
        }
        Gizmos.color = Color.grey;
        
        // Draws gridWidth + 1 lines in each direction, each gridWidth × gridSize long, e.g. 41
        // lines of 80 units for a width of 40 and a size of 2.
        for (int i = 0; i <= this.gridWidth; ++i)
        {
            Gizmos.DrawRay(new Vector3(this.gridStart.x + this.gridSize * i, 0, this.gridStart.y), Vector3.forward * this.gridWidth * this.gridSize);
            Gizmos.DrawRay(new Vector3(this.gridStart.x, 0, this.gridStart.y + this.gridSize * i), Vector3.right * this.gridWidth * this.gridSize);
        }
    }
}
