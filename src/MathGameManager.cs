/*
 * Runs the arithmetic puzzle. Start writes the task, clears feedback and shows only the closed
 * safe, and the Calculator sends each evaluated result to CheckAnswer. A result within 0.0001 of
 * the stored answer reveals the victory panel, the reward and the continue button, hides the safe
 * and blocks further checks. Right or wrong, the linked calculator is cleared afterwards.
 * GoToFinal loads the scene named Final.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System;

public class MathGameManager : MonoBehaviour
{
    public TMP_Text taskText;
    public TMP_Text feedbackText;
    public Calculator calculator;
    
    [Header("Victory")]
    public GameObject victoryPanel;
    public GameObject closedSafe;
    public GameObject fishReward;
    public GameObject continueButton;
    
    private bool gameCompleted = false;
    /// <summary>
    /// The task text below works out to this value: (20*4/5) is 16, 20%*10 is 2, and 16-2+6 is 20.
    /// </summary>
    private double correctAnswer = 20.0;

    void Start()
    {
        gameCompleted = false;
        
        if (taskText != null)
            taskText.text = "((12.5 + 7.5) * 4 / 5) - (20% * 10) + 6";
        if (feedbackText != null)
            feedbackText.text = "";
        
        if (victoryPanel != null)
            victoryPanel.SetActive(false);
        if (closedSafe != null)
            closedSafe.SetActive(true);
        if (fishReward != null)
            fishReward.SetActive(false);
        if (continueButton != null)
            continueButton.SetActive(false);
    }

    public void CheckAnswer(double answer)
    {
        if (gameCompleted) return;
        
        // A tolerance is used because floating-point results, from division for instance, may not
        // equal 20.0 exactly.
        if (Math.Abs(answer - correctAnswer) < 0.0001)
        {
            gameCompleted = true;
            
            if (feedbackText != null)
                feedbackText.text = "Correct! You win!";
            
            if (victoryPanel != null)
                victoryPanel.SetActive(true);
            
            if (closedSafe != null)
                closedSafe.SetActive(false);
            
            if (fishReward != null)
                fishReward.SetActive(true);
            
            if (continueButton != null)
                continueButton.SetActive(true);
        }
        else
        {
            if (feedbackText != null)
                feedbackText.text = "Wrong answer! Try again!";
        }
        
        if (calculator != null)
            calculator.Clear();
    }

    public void GoToFinal()
    {
        SceneManager.LoadScene("Final");
    }
}
