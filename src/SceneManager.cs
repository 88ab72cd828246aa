using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

/// <summary>
/// This shares its name with Unity's SceneManager, so calls into Unity's API must use the fully
/// qualified name.
/// </summary>
public class SceneManager : Singleton<SceneManager>
{
    [Header("Settings")]

    [Header("Scene Transitions")]
    [SerializeField] private RectTransform imageMask;    // The UI image that will animate
    [SerializeField] private float transitionDuration = 1f; // How long each transition lasts

    /// <summary>
    /// The scene loads only after the slide-in tween completes.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        ExitSceneTransition(sceneName);
    }

    public void RestartCurrentScene()
    {
        string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        ExitSceneTransition(scene);
    }

    private void LoadLevel(string levelName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelName);
    }

    public void LoadNextLevel()
    {
        int currentBuildIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        int nextBuildIndex = currentBuildIndex + 1;
        // After the last build index, play continues at the scene named "Menu".
        if (nextBuildIndex < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings) // Check if there are more levels to load
        {
            // This is a scene path, which LoadScene accepts as well as a bare name.
            string nextScenePath = SceneUtility.GetScenePathByBuildIndex(nextBuildIndex);
            LoadScene(nextScenePath);
        }
        else
        {
            Debug.Log("No more levels to load. Loading menu....");
            LoadScene("Menu");
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Slides the cover from the centre off to the right using unscaled time, then deactivates it.
    /// This reveals a newly loaded scene.
    /// </summary>
    public void EnterSceneTransition()
    {
        Debug.Log("Welcome to the next scene!");

        // Activate the mask object
        imageMask.gameObject.SetActive(true);

        // Try to get the CanvasScaler's reference resolution
        var scaler = imageMask.GetComponentInParent<CanvasScaler>();
        // Fallback width used when no CanvasScaler is found above the mask.
        Vector2 refRes = new Vector2(1920, 1080);
        if (scaler != null)
        {
            refRes = scaler.referenceResolution;
        }

        // Set initial position on-screen
        imageMask.anchoredPosition = new Vector2(0, 0);

        // Animate off-screen to the right using referenceResolution
        DOTween.To(() => imageMask.anchoredPosition, 
                   x => imageMask.anchoredPosition = x, 
                   new Vector2(refRes.x, 0),
                   transitionDuration)
               .SetEase(Ease.InOutExpo)
               .OnComplete(() => imageMask.gameObject.SetActive(false))
               .SetUpdate(true);
    }

    /// <summary>
    /// Slides the cover in from the left over transitionDuration using unscaled time, so it still
    /// runs when timeScale is 0. The cover is left active when loading.
    /// </summary>
    public void ExitSceneTransition(string sceneToLoad)
    {
        // Activate the mask object
        imageMask.gameObject.SetActive(true);

        // Try to get the CanvasScaler's reference resolution
        var scaler = imageMask.GetComponentInParent<CanvasScaler>();
        Vector2 refRes = new Vector2(1920, 1080);
        if (scaler != null)
        {
            refRes = scaler.referenceResolution;
        }

        // Set initial position off-screen to the left using referenceResolution
        imageMask.anchoredPosition = new Vector2(-refRes.x, 0);

        // Animate to x = 0 (on-screen)
        DOTween.To(() => imageMask.anchoredPosition, 
                   x => imageMask.anchoredPosition = x, 
                   new Vector2(0, 0),
                   transitionDuration)
               .SetEase(Ease.InOutExpo)
               .OnComplete(() => LoadLevel(sceneToLoad))
               .SetUpdate(true);
    }
}
