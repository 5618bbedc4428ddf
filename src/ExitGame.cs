/*
 * Quits the built player; the editor ignores Application.Quit, hence the log.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("Game closed");
    }
}
