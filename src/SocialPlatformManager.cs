using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatformManager : MonoBehaviour
{
    /// <summary>
    /// Instance
    /// </summary>
    public static SocialPlatformManager instance;

    /// <summary>
    /// Authentication callback
    /// </summary>
    System.Action _authenticationCallback;

    #region MONOBEHAVIOUR

    #region UPDATE CYCLE

    // Called when the Script is created
	private void Awake ()
    {
        // The last Awake wins: every new instance overwrites the shared reference, and nothing
        // here checks for an existing one.
        instance = this;
    }

    // before first frame update
    private void Start ()
    {

    }

    #endregion

    #endregion

    #region METHODS

    /// <summary>
    /// Authentication
    /// </summary>
    void Authenticate ()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    /// <summary>
    /// Process authentication
    /// </summary>
    /// <param name="success"></param>
    void ProcessAuthentication (bool success)
    {
        // Log
        if (success)
        {
            Debug.Log("Authenticated");

            // Register the current best score
            RegisterScore(GameManager.instance.BestScore);

            // If defined launch on new authentication close call back
            if(_authenticationCallback != null)
            {
                // The pending action runs at most once: it is cleared right after the call, so a
                // later successful sign-in does not repeat it.
                _authenticationCallback();
                _authenticationCallback = null;
            }
        } else
        {
            // A failed sign-in leaves any pending action stored until a later success.
            Debug.Log("Failed to authenticate");
        }
    }

    /// <summary>
    /// Register score
    /// </summary>
    /// <param name="score"></param>
    public void RegisterScore (int score)
    {
        // If user is authenticated
        if (Social.localUser.authenticated)
        {
            // Save score
            // The platform takes scores as long, so the int widens without loss when it is
            // reported under the fixed leaderboard id.
            Social.ReportScore(score, "com.example.waves.leaderboard", ScoreReported);
        }
    }

    /// <summary>
    /// Called when score is reported
    /// </summary>
    /// <param name="success"></param>
    void ScoreReported (bool success)
    {
        Debug.Log("Score reported : " + success);
    }

    /// <summary>
    /// OPen leader board
    /// </summary>
    public void OpenLeaderBoard ()
    {
        // If user is already authenticated
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }

        // Authenticate otherwise
        else
        {
            // Stores this method as the pending action, so a successful sign-in reopens the
            // leaderboard; each signed-out call replaces any earlier pending action.
            _authenticationCallback = OpenLeaderBoard;
            Authenticate();
        }
    }

    #endregion
}
