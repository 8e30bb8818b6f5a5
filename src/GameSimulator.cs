/*
 * Simulates the shared board on each client. Simulate seeds Niku.Util.Random from the turn info
 * and shoots the current ball. Update watches all balls until they stop, lets enemies whose
 * countdown has run out shoot one after another, then hands the finished turn to
 * GameContextController.FinalizeMyTurn on the owner's client. CheckState compares local positions
 * with a received snapshot, snaps to it and counts the drift as error. IsColliding finds the first
 * ball that a moving ball's next position would overlap, moves it to the contact point, reports
 * which axes to flip and damages enemies. InitSimulator rebuilds the board from room properties,
 * and in test mode Update fires automatic shots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public partial class GameSimulator : MonoBehaviour
{
    /// <summary>
    /// Drift above this counts as a filtered error; any drift above zero counts as a raw error.
    /// </summary>
    private const float ERROR_THRESHOLD = 0.1f;

    private GameContextController _gameContext;
    /// <summary>
    /// For each moving ball, the objects it already touches, so a contact is handled once instead
    /// of on every step while the balls overlap; cleared when the ball touches nothing.
    /// </summary>
    private Dictionary<CharaBallController, HashSet<GameObject>> _collisionTable;
    private List<EnemyBallController> _enemyBalls;
    /// <summary>
    /// Enemies whose countdown reached zero, waiting to shoot one at a time; _shootingEnemy is the
    /// enemy whose shot is in progress.
    /// </summary>
    private Queue<EnemyBallController> _enemyTurnQueue;
    private EnemyBallController _shootingEnemy;

    /// <summary>
    /// False from a shot until every ball has stopped and no enemy shot is pending;
    /// GameContextController applies queued events only while this is true.
    /// </summary>
    public bool isIdle
    {
        get;
        private set;
    }

    public EnemyBallController enemyPrefab;
    public CharaBallController[] charaBalls;

    public static GameSimulator instance
    {
        get;
        private set;
    }

    public int score
    {
        get;
        private set;
    }

    public float totalRawPosError
    {
        get;
        private set;
    }

    public float totalFilteredPosError
    {
        get;
        private set;
    }

    public int rawPosErrorCount
    {
        get;
        private set;
    }

    public int filteredPosErrorCount
    {
        get;
        private set;
    }

    /// <summary>
    /// Idle time gathered on this client's turn in test mode; reset after each automatic shot.
    /// </summary>
    private float _shootDelay;
    
    void Awake()
    {
        instance = this;
    }
    
    void Start ()
    {
	}

    void OnEnable()
    {
        // Reads the instance that the game context sets in its Awake, so that Awake must have run
        // first.
        _gameContext = GameContextController.instance;
        isIdle = true;
        _collisionTable = new Dictionary<CharaBallController, HashSet<GameObject>>();
        _enemyTurnQueue = new Queue<EnemyBallController>();
        score = 0;
    }

    void OnDisable()
    {
        DestroyEnemyBalls();
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Update()
    {
        if (!isIdle)
        {
            // idle is set when some ball is still moving, so isIdle below becomes true only once
            // every player ball and enemy ball is still.
            bool idle = false;
            foreach (var ball in charaBalls)
            {
                if (ball.isMoving)
                {
                    idle = true;
                    break;
                }
            }
            if (!idle)
            {
                foreach (var ball in _enemyBalls)
                {
                    if (ball.isMoving)
                    {
                        idle = true;
                        break;
                    }
                }
            }
            isIdle = !idle;
            if (isIdle)
            {
                CoopMockScene.instance.Log("END TURN");
                // With no enemy shot pending or running, this stop ends a player's shot: each
                // enemy's countdown drops by one, and active enemies that reach zero are queued. A
                // maxTurnCount of 2 lets an enemy shoot after every second player turn.
                if (_enemyTurnQueue.Count == 0 && _shootingEnemy == null)
                {
                    foreach (var enemy in _enemyBalls)
                    {
                        enemy.turnCount--;
                        if (enemy.turnCount == 0 && enemy.gameObject.activeSelf)
                        {
                            _enemyTurnQueue.Enqueue(enemy);
                        }
                    }
                }
                else if (_shootingEnemy != null)
                {
                    _shootingEnemy.turnCount = _shootingEnemy.maxTurnCount;
                    _shootingEnemy = null;
                }

                // Queued enemies shoot before the turn is finalized, which keeps isIdle false.
                // Their strength and direction come from Niku.Util.Random, whose seed Simulate set
                // from the turn info.
                if (_enemyTurnQueue.Count > 0)
                {
                    _shootingEnemy = _enemyTurnQueue.Dequeue();
                    isIdle = false;
                    _shootingEnemy.Shoot(Niku.Util.Random.Range(40, 60), Niku.Util.Random.insideUnitCircle);
                }
                else if (_gameContext.isMyTurn)
                {
                    _gameContext.FinalizeMyTurn();
                }
            }
        }
        else if (_gameContext.isTestMode && _gameContext.isMyTurn)
        {
            if (_shootDelay < 1.5f)
            {
                _shootDelay += Time.deltaTime;
            }
            else
            {
                _shootDelay = 0;

                int seedInt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                seedInt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);

                _gameContext.ExecuteMyTurn(UnityEngine.Random.Range(40, 60), Niku.Util.Random.insideUnitCircle, seedInt);
            }
        }
    }

    private void DestroyEnemyBalls()
    {
        if (_enemyBalls == null) return;
        foreach (var ball in _enemyBalls)
        {
            Destroy(ball.gameObject);
        }
        _enemyBalls = null;
    }

    /// <summary>
    /// Resets the board for a new match or test. Old enemies are destroyed, counters are zeroed,
    /// the seed is taken from the room, the player balls are placed and one enemy is made for each
    /// entry of the enemy position array. initCharaPos needs one entry per player ball, and
    /// initEnemyTurns needs one per enemy position.
    /// </summary>
    public void InitSimulator(ExitGames.Client.Photon.Hashtable roomProperties)
    {
        DestroyEnemyBalls();
        totalRawPosError = 0;
        totalFilteredPosError = 0;
        rawPosErrorCount = 0;
        filteredPosErrorCount = 0;
        score = 0;

        Vector2[] initCharaPos = roomProperties["CPA"] as Vector2[];
        Vector2[] initEnemyPos = roomProperties["EPA"] as Vector2[];
        int[] initEnemyTurns = roomProperties["ET"] as int[];

        Niku.Util.Random.seed = (int)roomProperties["RS"];

        for (int i = 0; i < charaBalls.Length; ++i)
        {
            charaBalls[i].transform.localPosition = initCharaPos[i];
        }

        // 敵の生成
        _enemyBalls = new List<EnemyBallController>();
        for (int i = 0; i < initEnemyPos.Length; ++i)
        {
            var newEnemy = Instantiate<EnemyBallController>(enemyPrefab);
            newEnemy.transform.parent = transform;
            newEnemy.transform.localPosition = initEnemyPos[i];
            // Set after reparenting, so the enemy keeps unit scale relative to this object.
            newEnemy.transform.localScale = Vector3.one;

            newEnemy.maxTurnCount = initEnemyTurns[i];
            // Each enemy starts with its full countdown.
            newEnemy.turnCount = newEnemy.maxTurnCount;

            _enemyBalls.Add(newEnemy);
        }
    }

    /// <summary>
    /// The seed is set before Shoot, so every client shoots with Niku.Util.Random seeded from the
    /// same shared value.
    /// </summary>
    public void Simulate(GameNextTurnInfo turnInfo)
    {
        isIdle = false;

        Niku.Util.Random.seed = turnInfo.randomSeed;
        _gameContext.currentTurnBall.Shoot(turnInfo.strength, turnInfo.direction);
    }

	/// <summary>
	/// Sums the distance between each local position and the received one, then snaps positions to
	/// the received values; the arrays must match the ball and enemy counts or the method throws.
	/// For example, balls off by 0.03 and 0.05 give 0.08: a raw error, but under ERROR_THRESHOLD,
	/// so not a filtered one.
	/// </summary>
	public void CheckState(GameTurnEndInfo turnInfo)
    {
        float posError = 0;

        if (turnInfo.charaPos.Length == charaBalls.Length)
        {
            for (int i = 0; i < turnInfo.charaPos.Length; ++i)
            {
                var currentPos = (Vector2)charaBalls[i].transform.localPosition;
                posError += (turnInfo.charaPos[i] - currentPos).magnitude;
                charaBalls[i].transform.localPosition = turnInfo.charaPos[i];
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }

        if (turnInfo.enemyPos.Length == _enemyBalls.Count)
        {
            for (int i = 0; i < turnInfo.enemyPos.Length; ++i)
            {
                var currentPos = (Vector2)_enemyBalls[i].transform.localPosition;
                posError += (turnInfo.enemyPos[i] - currentPos).magnitude;
                _enemyBalls[i].transform.localPosition = turnInfo.enemyPos[i];
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }

        if (posError > 0)
        {
            rawPosErrorCount++;
            totalRawPosError += posError;
            if (posError > ERROR_THRESHOLD)
            {
                filteredPosErrorCount++;
                totalFilteredPosError += posError;
            }
        }
        CoopMockScene.instance.Log(string.Format("POS ERROR {0}", posError));
    }

    /// <summary>
    /// The three getters build snapshots in charaBalls and _enemyBalls order, which is the order
    /// CheckState compares them in.
    /// </summary>
    public Vector2[] GetAllCharaPos()
    {
        var posArr = new Vector2[charaBalls.Length];
        for (int i = 0; i < posArr.Length; ++i)
        {
            posArr[i] = charaBalls[i].transform.localPosition;
        }
        return posArr;
    }

    public Vector2[] GetAllEnemyPos()
    {
        var posArr = new Vector2[_enemyBalls.Count];
        for (int i = 0; i < posArr.Length; ++i)
        {
            posArr[i] = _enemyBalls[i].transform.localPosition;
        }
        return posArr;
    }

    public int[] GetAllEnemyHp()
    {
        var hpArr = new int[_enemyBalls.Count];
        for (int i = 0; i < hpArr.Length; ++i)
        {
            hpArr[i] = _enemyBalls[i].hp;
        }
        return hpArr;
    }

    /// <summary>
    /// Tests the other player balls first, then active enemies, and stops at the first hit; nextPos
    /// is pulled back to the contact point, and flipX and flipY tell the caller which axes to flip.
    /// When nothing is hit, the ball's table is cleared so that a ball it touched before can be hit
    /// again.
    /// </summary>
    public void IsColliding(CharaBallController ball, ref Vector3 nextPos, ref bool flipX, ref bool flipY)
    {
        HashSet<GameObject> ballCollisionTable = null;
        if (!_collisionTable.TryGetValue(ball, out ballCollisionTable))
        {
            ballCollisionTable = new HashSet<GameObject>();
            _collisionTable[ball] = ballCollisionTable;
        }

        foreach (var charaBall in charaBalls)
        {
            if (charaBall == ball)
                continue;

            if (TestCollision(ball, charaBall, ballCollisionTable, ref nextPos, ref flipX, ref flipY))
                return;
        }

        bool ballIsEnemy = ball is EnemyBallController;
        foreach (var enemyBall in _enemyBalls)
        {
            if (ball == enemyBall || !enemyBall.gameObject.activeSelf)
                continue;

            if (TestCollision(ball, enemyBall, ballCollisionTable, ref nextPos, ref flipX, ref flipY))
            {
                if (!ballIsEnemy)
                {
                    // The cast applies to the length before the integer division: a step of 10.7
                    // units gives (int)10.7 / 4 = 2 damage and 100 points. Only player balls deal
                    // damage.
                    int damage = (int)(nextPos - ball.transform.localPosition).magnitude / 4;
                    score += damage * 50;
                    enemyBall.AddDamage(damage);
                }
                return;
            }
        }

        ballCollisionTable.Clear();
    }

    /// <summary>
    /// Counts as a hit when the next position lies within the two radii of ballB and ballB is not
    /// already in the table. The next position moves to where the path from the current position
    /// meets that combined-radius circle nearest its start. The axis with the larger offset from
    /// ballB's centre is flipped, so an offset of (3, 1) flips x only, and equal offsets flip both.
    /// </summary>
    private bool TestCollision(CharaBallController ballA, CharaBallController ballB, HashSet<GameObject> collisionTable, ref Vector3 ballANextPos, ref bool flipX, ref bool flipY)
    {
        Vector2 currentPos = ballA.transform.localPosition;
        Vector2 charaPos = ballB.transform.localPosition;
        var colRadii = ballB.radius + ballA.radius;

        if (Vector2.Distance(ballANextPos, charaPos) < colRadii && !collisionTable.Contains(ballB.gameObject))
        {
            var closestPoint = ClosestIntersection(charaPos.x, charaPos.y, ballB.radius + ballA.radius, currentPos, ballANextPos);
            if (!float.IsNaN(closestPoint.x))
            {
                ballANextPos = closestPoint;
                collisionTable.Add(ballB.gameObject);

                flipX = Mathf.Abs((closestPoint - charaPos).x) >= Mathf.Abs((closestPoint - charaPos).y);
                flipY = Mathf.Abs((closestPoint - charaPos).x) <= Mathf.Abs((closestPoint - charaPos).y);
            }
        }

        // Returns true when either flag is set, which ends the caller's search.
        return flipX || flipY;
    }

    /// <summary>
    /// Takes a press-and-release drag as the local player's shot, but only when idle, on this
    /// client's turn and outside test mode.
    /// </summary>
    private void OnPress(bool isPress)
    {
        if (!isIdle || (!_gameContext.isMyTurn) || _gameContext.isTestMode)
            return;

        if (isPress)
        {
            _startPos = UICamera.currentCamera.ScreenToViewportPoint(UICamera.currentTouch.pos);
        }
        else
        {
            _endPos = UICamera.currentCamera.ScreenToViewportPoint(UICamera.currentTouch.pos);
            // Drag length is measured in viewport units and scaled by 45, so dragging across a
            // third of the screen width gives a strength of about 15; drags shorter than 5/45 of
            // the viewport are ignored.
            float mgnt = (_endPos - _startPos).magnitude * 45;
            if (mgnt < 5)
            {
                return;
            }

            Vector2 direction = (_endPos - _startPos).normalized;
            // 型で指定するとRangeの最大最小がintになるため
            int seedInt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            seedInt = UnityEngine.Random.Range(int.MinValue, int.MaxValue);

            _gameContext.ExecuteMyTurn(mgnt, direction, seedInt);
        }
    }

    private Vector2 _startPos, _endPos;

    /// <summary>
    /// Returns the crossing nearest lineStart, which can lie beyond lineEnd. NaN coordinates mean
    /// there is no crossing, and TestCollision checks for them.
    /// </summary>
    public Vector2 ClosestIntersection(float cx, float cy, float radius, Vector2 lineStart, Vector2 lineEnd)
    {
        Vector2 a, b;
        int n = FindLineCircleIntersections(cx, cy, radius, lineStart, lineEnd, out a, out b);

        if (n == 1)
        {
            return a;
        }

        if (n == 2)
        {
            float distA = Vector2.Distance(a, lineStart);
            float distb = Vector2.Distance(b, lineStart);
            if (distA < distb) return a;
            return b;
        }

        return new Vector2(float.NaN, float.NaN);
    }

    /// <summary>
    /// Where the line through lineStart and lineEnd meets the circle: returns the count (0, 1 or 2);
    /// points that do not exist are NaN.
    /// </summary>
    private int FindLineCircleIntersections(float cx, float cy, float radius, Vector2 lineStart, Vector2 lineEnd, out Vector2 intersection1, out Vector2 intersection2)
    {
        float dx = lineEnd.x - lineStart.x;
        float dy = lineEnd.y - lineStart.y;
        // Solves |lineStart + t(lineEnd - lineStart) - centre|² = radius² as a·t² + b·t + c = 0.
        // With centre (0,0), radius 1 and a line from (-2,0) to (2,0): a = 16, b = -16, c = 3 and
        // det = 64, so t = 0.75 and 0.25, giving (1,0) and (-1,0); ClosestIntersection picks
        // (-1,0).
        float a = dx * dx + dy * dy;
        float b = 2 * (dx * (lineStart.x - cx) + dy * (lineStart.y - cy));
        float c = (lineStart.x - cx) * (lineStart.x - cx) + (lineStart.y - cy) * (lineStart.y - cy) - radius * radius;
        float det = b * b - 4 * a * c;

        intersection1 = new Vector2(float.NaN, float.NaN);
        intersection2 = new Vector2(float.NaN, float.NaN);
        // A zero-length segment (a = 0) or a negative discriminant has no crossing.
        if (a <= 0f || det < 0f)
        {
            return 0;
        }
        if (det == 0f)
        {
            float t = -b / (2 * a);
            intersection1 = new Vector2(lineStart.x + t * dx, lineStart.y + t * dy);
            return 1;
        }
        float t1 = (-b + Mathf.Sqrt(det)) / (2 * a);
        float t2 = (-b - Mathf.Sqrt(det)) / (2 * a);
        intersection1 = new Vector2(lineStart.x + t1 * dx, lineStart.y + t1 * dy);
        intersection2 = new Vector2(lineStart.x + t2 * dx, lineStart.y + t2 * dy);
        return 2;
    }
}
