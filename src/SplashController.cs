using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the screen awake. This setting is global and stays in effect in later scenes.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Main Menu must be in the build's scene list to load after 3.5 s.
        Invoke("LoadMainMenu", 3.5f);


        AndroidTool.single.IniVersion();
    }

    void LoadMainMenu()
    {
        SceneManager.LoadSceneAsync("Main Menu");


    }

}
