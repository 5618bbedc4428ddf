/*
 * Checks answers more simply: a result within 0.0001 of 20 reveals the continue button once and
 * logs the win, while later answers are ignored; GoToFinal loads the Final scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MathManager : MonoBehaviour
{
    public GameObject continueButton;
    private bool gameCompleted = false;

    void Start()
    {
        continueButton.SetActive(false);
    }

    public void CheckAnswer(double answer)
    {
        if (gameCompleted) return;
        
        if (Math.Abs(answer - 20.0) < 0.0001)
        {
            gameCompleted = true;
            continueButton.SetActive(true);
            Debug.Log("Correct! You win!");
        }
    }

    public void GoToFinal()
    {
        SceneManager.LoadScene("Final");
    }

}
