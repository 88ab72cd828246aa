/*
 * Runs once on Awake: shows the background and fades the loading text in, then initialises each
 * listed system in list order, waiting frame by frame until it reports completion before starting
 * the next. One second of real time after the last system, it fades the text out and hands over to
 * the scene transition. Objects without an IGameSystem component are skipped with a warning.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Take in a list of GameObjects that implement an IGameSystem interface that will handle auto-loading of the game.
/// Once all game systems are loaded, the loading screen will exit.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private List<GameObject> objectsToLoad;

    [Header("References")]
    [SerializeField] private RectTransform backgroundImage;
    [SerializeField] private TextMeshProUGUI loadingText;

    private void Awake()
    {
        if (backgroundImage == null)
        {
            Debug.LogError("Background image is not assigned.");
        }
        if (loadingText == null)
        {
            Debug.LogError("Loading text is not assigned.");
        }
        loadingText.gameObject.SetActive(false);

        if (objectsToLoad == null || objectsToLoad.Count == 0)
        {
            Debug.LogWarning("No objects to load.");
        }

        // The fades use scaled deltaTime, so they only advance if time is running.
        Time.timeScale = 1;

        // Entering the loading screen.
        EnterLoadingScreen();
    }


    private void EnterLoadingScreen()
    {
        Debug.Log("Entering loading screen...");
        backgroundImage.gameObject.SetActive(true);
        loadingText.gameObject.SetActive(true);
        StartCoroutine(FadeFromTo(loadingText, 0.75f, 0, 1));
        StartCoroutine(LoadObjects());
    }

    private IEnumerator LoadObjects()
    {
        Debug.Log("Loading objects...");

        foreach (GameObject obj in objectsToLoad)
        {
            if (!obj.TryGetComponent(out IGameSystem gameSystem))
            {
                Debug.LogWarning($"Object {obj.name} does not implement IGameSystem.");
                continue;
            }

            gameSystem.Initialise();

            Debug.Log($"Loading {obj.name}...");
            // Systems load strictly one at a time; one that never reports complete holds the
            // loading screen indefinitely.
            while (!gameSystem.IsComplete())
            {
                yield return null;
            }

            Debug.Log($"{obj.name} loaded successfully.");
        }

        Debug.Log("All objects loaded.");

        // Realtime wait, so it is unaffected by time scale.
        yield return new WaitForSecondsRealtime(1f);
        Debug.Log("Exiting loading screen...");
        ExitLoadingScreen();
    }

    private void ExitLoadingScreen()
    {
        Debug.Log("Fading out loading screen...");
        StartCoroutine(FadeFromTo(loadingText, 0.75f, 1, 0));

        // The fade-out coroutine runs alongside the transition rather than before it.
        SceneManager.Instance.EnterSceneTransition();
    }

    private IEnumerator FadeFromTo(TextMeshProUGUI textElement, float duration, float fromAlpha, float toAlpha)
    {
        Debug.Log($"{fromAlpha} | {toAlpha}");
        float elapsedTime = 0;
        // Only alpha changes; RGB is taken from the current colour. From 0 to 1 over 0.75 s, alpha
        // is 0.5 at 0.375 s elapsed.
        Color targetColor = new(textElement.color.r, textElement.color.g, textElement.color.b, toAlpha);
        Color startColor = new(textElement.color.r, textElement.color.g, textElement.color.b, fromAlpha);
        
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            textElement.color = Color.Lerp(startColor, targetColor, elapsedTime / duration);
            yield return null;
        }

        // Also covers a zero duration, where the loop never runs.
        textElement.color = targetColor;
    }
}
