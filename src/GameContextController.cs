/*
 * Runs one match in lockstep across the room's players. Each shot is raised as a NEXT_TURN event;
 * after the balls settle, the shooter raises a TURN_END snapshot that the other clients use to
 * correct their positions. Local and received events pass through one queue, which Update drains
 * one item at a time and only while the simulator is idle, so a turn's end is never applied
 * mid-shot. Turn ownership comes from a table that maps each ball slot to a player ID; OnEnable
 * rebuilds it and a player's departure patches it. In test mode, turns repeat over several tests
 * and error totals are written into a text log.
 */
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class GameContextController : MonoBehaviour
{
    public static GameContextController instance
    {
        get;
        private set;
    }

    public bool isMyTurn
    {
        get
        {
            // turnCount picks a slot in the owner table: with four slots owned [1,3,1,3],
            // turnCount 5 gives slot 1, whose owner is player 3.
            return _turnOwner[turnCount % _turnOwner.Length] == _ownID;
        }
    }

    public CharaBallController[] charaBalls
    {
        get
        {
            return simulator.charaBalls;
        }
    }

    public int currentTurnBallIdx
    {
        get
        {
            // The same turnCount cycles through the balls, so turn 5 with four balls shoots ball
            // 1.
            return turnCount % charaBalls.Length;
        }
    }

    public CharaBallController currentTurnBall
    {
        get
        {
            return charaBalls[currentTurnBallIdx];
        }
    }

    public bool isTestMode
    {
        get;
        set;
    }

    public int testCount
    {
        get;
        set;
    }

    public int turnPerTest
    {
        get;
        set;
    }

    public int turnCount { get; private set; }
    
    public GameSimulator simulator;

    public DeckController deck;

    public string errorRate
    {
        get
        {
            return string.Format("{2}% ({0}/{1})", _totalFilteredPosErrorCount, _totalTestCount, (float)_totalFilteredPosErrorCount / _totalTestCount);
        }
        set
        { }
    }

    /// <summary>
    /// One player ID per ball slot, indexed by turnCount modulo its length.
    /// </summary>
    private int[] _turnOwner;
    private StringBuilder _stringBuilder = new StringBuilder();
    private CoopMockScene _mockScene;
    private NikuPhotonClient _client;
    private int _playerCount;
    private int _ownID;
    
    private int _totalTestCount;
    private int _totalFilteredPosErrorCount;
    private int _totalRawPosErrorCount;
    private int _turnPosErrorCount;
    private float _totalRawPosError;
    private float _totalFilteredPosError;
    private int _totalTestWithPosError;
    /// <summary>
    /// Holds GameNextTurnInfo and GameTurnEndInfo items in arrival order until the simulator is
    /// idle.
    /// </summary>
    private Queue<object> _eventQueue;

    public void ExecuteMyTurn(float p_strength, Vector2 p_direction, int p_randomSeed)
    {
        var newTurnInfo = new GameNextTurnInfo()
        {
            strength = p_strength,
            direction = p_direction,
            randomSeed = p_randomSeed
        };
        // The local turn goes through the same queue as received turns, so the shooter simulates
        // it in Update just as the others do.
        _eventQueue.Enqueue(newTurnInfo);
        _client.OpRaiseEvent((byte)NikuPhotonEventCode.NEXT_TURN, newTurnInfo.Serialize(), true, null);
    }

    /// <summary>
    /// Called by the simulator once all balls have stopped on this client's turn. The snapshot is
    /// taken before turnCount advances. CheckState with this client's own snapshot finds no
    /// difference, so only the receivers of TURN_END add to their error counters.
    /// </summary>
    public void FinalizeMyTurn()
    {
        var turnEndInfo = new GameTurnEndInfo();
        turnEndInfo.charaPos = simulator.GetAllCharaPos();
        turnEndInfo.enemyPos = simulator.GetAllEnemyPos();
        turnEndInfo.enemyHp = simulator.GetAllEnemyHp();
        turnEndInfo.score = simulator.score;

        turnCount++;
        // Highlight uses the index after the increment, which is the next ball to shoot.
        deck.Highlight(currentTurnBallIdx);

        _client.OpRaiseEvent((byte)NikuPhotonEventCode.TURN_END, turnEndInfo.Serialize(), true, null);
        
        simulator.CheckState(turnEndInfo);
        CheckIfShouldReset();
    }

    public void CancelButton()
    {
        _mockScene.LeaveRoom();
    }

    void Awake()
    {
        instance = this;
        // Reads CoopMockScene.instance, so the scene's Init must have run before this object
        // wakes.
        _mockScene = CoopMockScene.instance;
        _client = _mockScene.client;
        _eventQueue = new Queue<object>();
    }
    
    void Start()
    {
    }

    void Update()
    {
        if (isMyTurn)
        {
            UICamera.currentCamera.backgroundColor = Color.green;
        }
        else
        {
            UICamera.currentCamera.backgroundColor = Color.gray;
        }

        // Events are applied one per frame and only while nothing moves. A TURN_END therefore
        // waits behind the shot it follows, and a later NEXT_TURN waits until any enemy shots from
        // the previous turn have settled.
        if (simulator.isIdle && _eventQueue.Count > 0)
        {
            var eventItem = _eventQueue.Dequeue();
            if (eventItem is GameNextTurnInfo)
            {
                simulator.Simulate(eventItem as GameNextTurnInfo);
            }
            else if (eventItem is GameTurnEndInfo)
            {
                // A received turn end snaps positions to the shooter's snapshot, then advances the
                // turn the same way FinalizeMyTurn does on the shooter.
                simulator.CheckState(eventItem as GameTurnEndInfo);
                turnCount++;
                deck.Highlight(currentTurnBallIdx);
                CheckIfShouldReset();
            }
        }
    }

    void OnEnable()
    {
        _client.OnEventCallback += OnEvent;
        _stringBuilder = new StringBuilder();
        turnCount = 0;
        // Starts at 1 because it numbers the test in progress; SendResult subtracts 1 to count the
        // finished tests.
        _totalTestCount = 1;
        _totalFilteredPosErrorCount = 0;
        _totalFilteredPosError = 0;
        _totalRawPosErrorCount = 0;
        _totalRawPosError = 0;
        _totalTestWithPosError = 0;

        _playerCount = _client.CurrentRoom.PlayerCount;
        _turnOwner = new int[charaBalls.Length];
        _ownID = _client.LocalPlayer.ID;

        // Sorting the actor numbers gives every client the same owner table. Slots are dealt
        // round-robin, so four balls and players 3 and 1 give [1,3,1,3].
        List<int> playerList = _client.CurrentRoom.Players.Keys.ToList();
        playerList.Sort();
        for (int i = 0; i < _turnOwner.Length; ++i)
        {
            _turnOwner[i] = playerList[i % _playerCount];
        }

        // The room's custom properties supply the start layout and the seed.
        simulator.InitSimulator(_client.CurrentRoom.CustomProperties);
        deck.Highlight(currentTurnBallIdx);
    }

    void OnDisable()
    {
        _client.OnEventCallback -= OnEvent;
        UICamera.currentCamera.backgroundColor = Color.gray;
        // Leaving while a test is still running writes a partial summary.
        if (isTestMode)
            SendResult();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// A test ends when turnCount passes turnPerTest; with turnPerTest 10 that happens at the
    /// eleventh increment. Its error figures are added to the totals and logged. After the last
    /// test, when _totalTestCount exceeds testCount, test mode ends and the summary is written;
    /// otherwise the simulator restarts from the room properties for the next test.
    /// </summary>
    private void CheckIfShouldReset()
    {
        if (isTestMode)
        {
            if (turnCount > turnPerTest)
            {
                _totalFilteredPosErrorCount += simulator.filteredPosErrorCount;
                _totalRawPosErrorCount += simulator.rawPosErrorCount;
                _totalFilteredPosError += simulator.totalFilteredPosError;
                _totalRawPosError += simulator.totalRawPosError;
                _totalTestWithPosError += ((simulator.filteredPosErrorCount == 0) ? 0 : 1);
                _stringBuilder.AppendLine(string.Format("[TEST {0}] \t error-val: {1} {2} {3} --- raw-error-val: {4} {5} {6}", _totalTestCount, simulator.totalFilteredPosError, simulator.filteredPosErrorCount, simulator.totalFilteredPosError / simulator.filteredPosErrorCount, simulator.totalRawPosError, simulator.rawPosErrorCount, simulator.totalRawPosError / simulator.rawPosErrorCount));
                turnCount = 0;
                _totalTestCount++;
                if (_totalTestCount > testCount)
                {
                    isTestMode = false;
                    SendResult();
                }
                else
                {
                    simulator.InitSimulator(_client.CurrentRoom.CustomProperties);
                }
            }
        }
    }

    /// <summary>
    /// Appends summary lines to _stringBuilder. Turns played are turnPerTest for each finished test
    /// plus the current turnCount, so turnPerTest 10, _totalTestCount 4 and turnCount 0 give 30.
    /// </summary>
    internal void SendResult()
    {
        if (_stringBuilder == null) return;
        _stringBuilder.AppendLine(string.Format("TURNS: {0} out of {1} turns pos error occured", _totalFilteredPosErrorCount, turnPerTest * (_totalTestCount - 1) + turnCount));
        _stringBuilder.AppendLine(string.Format("TURNS: {0} out of {1} turns raw pos error occured", _totalRawPosErrorCount, turnPerTest * (_totalTestCount - 1) + turnCount));
        _stringBuilder.AppendLine(string.Format("ERROR: total {0}. avg {1}", _totalFilteredPosError, _totalFilteredPosError / _totalFilteredPosErrorCount));
        _stringBuilder.AppendLine(string.Format("RAW ERROR: total {0}. avg {1}", _totalRawPosError, _totalRawPosError / _totalRawPosErrorCount));
        _stringBuilder.AppendLine(string.Format("TESTS: {0} out of {1} test error occured", _totalTestWithPosError, testCount));
    }

    /// <summary>
    /// Gives each slot held by the departed player to a remaining player. The first such slot takes
    /// the owner of the nearest earlier slot that the departed player does not hold, wrapping to
    /// the end of the table, and every later slot of theirs reuses that owner. For example,
    /// [1,3,5,3] with player 3 leaving becomes [1,1,5,1].
    /// </summary>
    private void InheritTurnOwner(int lateOwnerID)
    {
        int previousOwner = -1;
        for (int i = 0; i < _turnOwner.Length; ++i)
        {
            if (_turnOwner[i] == lateOwnerID)
            {
                if (previousOwner >= 0)
                {
                    _turnOwner[i] = previousOwner;
                }
                else
                {
                    var searchIdx = i;
                    while (_turnOwner[searchIdx] == lateOwnerID)
                    {
                        searchIdx = searchIdx > 0 ? searchIdx - 1 : _turnOwner.Length - 1;
                    }
                    _turnOwner[i] = previousOwner = _turnOwner[searchIdx];
                }
            }
        }
    }

    private void OnEvent(EventData eventData)
    {
        switch ((NikuPhotonEventCode)eventData.Code)
        {
            case NikuPhotonEventCode.NEXT_TURN:
                // Payloads are decoded here, but Update applies them only once the simulator is
                // idle.
                _eventQueue.Enqueue(new GameNextTurnInfo(eventData.Parameters[ExitGames.Client.Photon.LoadBalancing.ParameterCode.Data] as byte[]));
                break;

            case NikuPhotonEventCode.TURN_END:
                _eventQueue.Enqueue(new GameTurnEndInfo(eventData.Parameters[ExitGames.Client.Photon.LoadBalancing.ParameterCode.Data] as byte[]));
                break;

            // Leave is a LoadBalancing event code cast into this enum, so one switch handles it.
            case (NikuPhotonEventCode)ExitGames.Client.Photon.LoadBalancing.EventCode.Leave:
                var leaverID = (int)eventData.Parameters[ExitGames.Client.Photon.LoadBalancing.ParameterCode.ActorNr];
                _stringBuilder.AppendLine("INFO: PLAYER_" + leaverID + " HAS DISCONNECTED");

                // Turns are handed on only when the leaver is not the master client and players
                // remain; otherwise this client leaves the room too.
                if (leaverID != _client.CurrentRoom.MasterClientId && _client.CurrentRoom.PlayerCount > 1)
                {
                    InheritTurnOwner(leaverID);
                }
                else
                {
                    _mockScene.LeaveRoom();
                }
                break;
            default:
                break;
        }
    }
}
