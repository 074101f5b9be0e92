using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: the caller sets scene, then shows it, and it loads that scene.
/// </summary>
public class Loading : MonoBehaviour
{
    public int scene;

    void OnEnable()
    {
        SceneManager.LoadScene(scene);
    }
}
