using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades out, then loads the next, the same or the previous scene by build index.
/// </summary>
public class ScreenFaderSingleton : MonoBehaviour
{
    const float ThoiGianFade = 0.5f;

    public void FadeAndLoadNextLevel()
    {
        StartCoroutine(FadeAndLoad(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void FadeAndReloadLevel()
    {
        StartCoroutine(FadeAndLoad(SceneManager.GetActiveScene().buildIndex));
    }

    public void FadeAndLoadPreviousLevel()
    {
        StartCoroutine(FadeAndLoad(SceneManager.GetActiveScene().buildIndex - 1));
    }

    IEnumerator FadeAndLoad(int sceneIndex)
    {
        yield return new WaitForSeconds(ThoiGianFade);
        SceneManager.LoadScene(sceneIndex);
    }
}
