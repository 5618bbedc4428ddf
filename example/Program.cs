// The start: does Unity's part for the game scene and no more. It builds the scene with the
// references the inspector would set, calls Awake and Start, then turns each whitespace-separated
// word of standard input into a press of the button it names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

var display = new TMP_Text { text = "0" };
var taskText = new TMP_Text();
var feedbackText = new TMP_Text();
GameObject[] victoryObjects =
{
    new GameObject("victory panel"), new GameObject("closed safe"),
    new GameObject("fish reward"), new GameObject("continue button"),
};

var calculator = new GameObject("Calculator").AddComponent<Calculator>();
var game = new GameObject("MathGameManager").AddComponent<MathGameManager>();
var menu = new GameObject("MenuManager").AddComponent<MenuManager>();
var exit = new GameObject("ExitGame").AddComponent<ExitGame>();
var music = new GameObject("Music").AddComponent<MusicManager>();

calculator.display = display;
calculator.gameManager = game;
game.taskText = taskText;
game.feedbackText = feedbackText;
game.calculator = calculator;
game.victoryPanel = victoryObjects[0];
game.closedSafe = victoryObjects[1];
game.fishReward = victoryObjects[2];
game.continueButton = victoryObjects[3];
menu.MainMenu = 0;
menu.NewScene = 1;
menu.SampleScene = 2;
menu.finish = 3;

bool quit = false;
Application.quitting += () => quit = true;
// Every scene holds a music object, so a loaded scene brings its own copy.
SceneManager.sceneLoaded += () => Send(new GameObject("Music").AddComponent<MusicManager>(), "Awake");

MonoBehaviour[] scene = { calculator, game, menu, exit, music };
foreach (MonoBehaviour behaviour in scene)
    Send(behaviour, "Awake");
foreach (MonoBehaviour behaviour in scene)
    Send(behaviour, "Start");

var buttons = new Dictionary<string, Action>
{
    ["."] = calculator.DecimalPoint,
    ["("] = calculator.OpenBracket,
    [")"] = calculator.CloseBracket,
    ["%"] = calculator.Percent,
    ["+/-"] = calculator.ChangeSign,
    ["C"] = calculator.Clear,
    ["="] = calculator.Calculate,
    ["continue"] = game.GoToFinal,
    ["menu"] = menu.ToMenu,
    ["play"] = menu.ToGame,
    ["cheat"] = menu.Getcheat,
    ["exit"] = menu.ExitGame,
    ["quit"] = exit.QuitGame,
};
foreach (string digit in "0 1 2 3 4 5 6 7 8 9 00".Split(' '))
    buttons[digit] = () => calculator.Number(digit);
foreach (string op in "+ - * /".Split(' '))
    buttons[op] = () => calculator.SetOperation(op);

Console.WriteLine("Task: " + taskText.text);
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    foreach (string word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
    {
        if (!buttons.TryGetValue(word, out Action press))
            Console.WriteLine($"No button \"{word}\"");
        // As in Unity, a button whose object is hidden cannot be pressed.
        else if (word == "continue" && !game.continueButton.activeSelf)
            Console.WriteLine("The continue button is hidden");
        else
            press();
        if (quit)
            break;
    }
    string showing = string.Join(", ", victoryObjects.Where(o => o.activeSelf).Select(o => o.name));
    Console.WriteLine($"Display: {display.text} | Feedback: {feedbackText.text} | Showing: {showing}");
}

// Unity sends its messages, such as Awake and Start, by name, though they are private.
static void Send(MonoBehaviour behaviour, string message)
{
    behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
}
