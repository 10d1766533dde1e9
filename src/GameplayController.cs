using UnityEngine;
using Welrinor;

/// <summary>
/// The gameplay scene's rules: the walls, the board, the aim arrow, the loaded and next bubbles,
/// the mode, the balls left, the state of play and how the level ends.
/// </summary>
public class GameplayController : WelrinorSingletonScene<GameplayController>
{
    public static float LeftWall;
    public static float RightWall;

    [SerializeField] Transform leftWall;
    [SerializeField] Transform rightWall;
    [SerializeField] BubbleBoard bubbleBoard;

    public ArrowController _shootArrow;
    public Bubble _loadedBubble;
    public Bubble _nextBubble;

    public bool gamePaused;
    public bool levelCleared;
    public bool isBossDeathAnimationStart;
    public bool IsGameTouchActive = true;
    public bool IsUsingAimBooster { get; set; }

    [SerializeField] private GameType gameType = GameType.BallsFall;

    /// <summary>The offer shown when the level is lost.</summary>
    public ContinueUI continueUI;
    public int ballsLeft;
    public bool isGameOver;

    public GameType GameType
    {
        get { return gameType; }
    }

    public IBubbleBoard _bubbleBoard
    {
        get { return bubbleBoard; }
    }

    void Awake()
    {
        if (leftWall == null || rightWall == null) return;
        LeftWall = leftWall.position.x;
        RightWall = rightWall.position.x;
    }

    private void Start()
    {
        if (continueUI != null) continueUI.LevelStarted();
    }

    public void AddMoreBall(int balls, bool showEffect)
    {
        ballsLeft += balls;
    }

    public void GameContinued()
    {
        if (continueUI != null) continueUI.ShowUI(false);
        isGameOver = false;
        Debug.Log("Game continued with " + ballsLeft + " balls");
    }

    public void GameOverAfterContinue()
    {
        isGameOver = true;
        Debug.Log("Game over");
    }

    public bool HasLoadedBubble()
    {
        return _loadedBubble != null;
    }

    public bool HasLoadedBoostBall(int bubbleId)
    {
        return HasLoadedBubble() && _loadedBubble.ID == bubbleId;
    }

    public Vector3 GetLoadedBubblePos()
    {
        return _loadedBubble.transform.position;
    }

    /// <summary>
    /// Points the aim straight up again.
    /// </summary>
    public void ResetArrow()
    {
        _shootArrow.transform.eulerAngles = new Vector3(0, 0, 90);
    }

    /// <summary>
    /// A tap on the loaded or the next bubble swaps the two; true when it did.
    /// </summary>
    public bool CheckSwap(Collider2D collider)
    {
        if (collider == null || _nextBubble == null || !HasLoadedBubble())
            return false;
        if (collider.gameObject != _loadedBubble.gameObject && collider.gameObject != _nextBubble.gameObject)
            return false;
        Vector3 loadedPos = _loadedBubble.transform.position;
        _loadedBubble.transform.position = _nextBubble.transform.position;
        _nextBubble.transform.position = loadedPos;
        var next = _nextBubble;
        _nextBubble = _loadedBubble;
        _loadedBubble = next;
        return true;
    }
}
