using UnityEngine;

/// <summary>
/// Opens and closes the screens, which are the objects under this one, found by name.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public void OpenScreen(string screenName)
    {
        Transform screen = transform.Find(screenName);
        if (screen == null)
        {
            Debug.LogWarning("Screen not found: " + screenName);
            return;
        }
        screen.gameObject.SetActive(true);
    }

    public void CloseAllScreens()
    {
        foreach (Transform screen in transform)
        {
            screen.gameObject.SetActive(false);
        }
    }
}
