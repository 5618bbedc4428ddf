/*
 * Each button loads a scene by the build index set in its field; ExitGame loads scene finish
 * instead of quitting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public int MainMenu;
    public int NewScene;
    public int SampleScene;
    public int finish;

    public void ToMenu()
    {
        SceneManager.LoadScene(MainMenu);
    }

    public void ToGame()
    {
        SceneManager.LoadScene(NewScene);
    }
    public void Getcheat(){
        SceneManager.LoadScene(SampleScene);
    }
    public void ExitGame()
    {
        SceneManager.LoadScene(finish);
    }
}
