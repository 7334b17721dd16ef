using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the race: hands the car's distance to the time gates and ends the race at the finish.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public PlayerCarControl playerObj;
    public bool isPaused;
    // The time gate prefab
    public GameObject TimeGate;
    public Queue<GameObject> timeGatesPool = new Queue<GameObject>();
    public Queue<GameObject> timeGatesPoolInUse = new Queue<GameObject>();
    public float gameTime;
    public float StartPlayerCarPosition;

    // The stage's values
    [SerializeField]
    private TimeGateController _TimeGateController;
    [SerializeField]
    private float _FinishDistance;
    [SerializeField]
    private float[] _TimeGatesDistances;
    [SerializeField]
    private float[] _TimeGateBonuses;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        _TimeGateController.Init(_FinishDistance, _TimeGatesDistances, _TimeGateBonuses);
    }

    void Update()
    {
        if (!isPaused)
            _TimeGateController.OnDistanceTravelled(playerObj.distance);
    }

    /// <summary>
    /// Ends the race by pausing it.
    /// </summary>
    public void FinishGame()
    {
        isPaused = true;
    }
}
