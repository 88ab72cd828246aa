/*
 * Holds the scene's player reference and routes level outcomes and pausing. Restart, lose and win
 * each start a scene change only once, guarded by a flag this class only ever sets; the player's
 * death event is wired to restart. Pausing is driven by Time.timeScale, with UI screens switched
 * alongside.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [SerializeField] private GameObject player;

    public GameObject Player => player;

    private bool _isTransitioning = false;

    private void OnValidate()
    {
        if (player == null)
        {
            // Editor-time lookup of the Player-tagged object when none is assigned.
            player = GameObject.FindWithTag("Player");
        }
    }

    public void RestartLevel()
    {
        if (_isTransitioning) return;
        _isTransitioning = true;
        SceneManager.Instance.RestartCurrentScene();
    }

    public void LoseGame()
    {
        if (_isTransitioning) return;
        _isTransitioning = true;
        SceneManager.Instance.LoadScene("Menu");
    }

    public void WinGame()
    {
        if (_isTransitioning) return;
        _isTransitioning = true;
        SceneManager.Instance.LoadNextLevel();
    }

    private void OnEnable()
    {
        if (player == null) return;
        Player_movement playerMovement = player.GetComponent<Player_movement>();
        if (playerMovement != null)
        {
            playerMovement.OnPlayerDeath += RestartLevel;
        }
    }

    private void OnDisable()
    {
        if (player == null) return;
        Player_movement playerMovement = player.GetComponent<Player_movement>();
        if (playerMovement != null)
        {
            playerMovement.OnPlayerDeath -= RestartLevel;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Time.timeScale is global and survives scene loads, so a scene entered from a paused one
        // would otherwise stay frozen.
        Time.timeScale = 1;
    }

    private void Start()
    {
        AudioListener.pause = false;
    }

    public void TogglePause()
    {
        // A time scale of exactly 0 is taken to mean paused.
        if(Time.timeScale == 0)
            ResumeGame();
        else
            PauseGame();
    }

    public void PauseGame()
    {
        UIManager.Instance.OpenScreen("Pause");
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        UIManager.Instance.CloseAllScreens();
        UIManager.Instance.OpenScreen("GameScreen");
        Time.timeScale = 1;
    }
}
