/*
 * Runs the built example as a separate dotnet process for each test, writes a whole session to its
 * standard input, and compares the printed lines. The Showing field reports which victory objects
 * are active after each input line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// The game's jobs, driven through the example as a user runs it: lines in, printed lines out.
public class ExampleTests
{
    /// <summary>
    /// Before the answer only the safe is visible; a correct answer hides it and shows the other
    /// three.
    /// </summary>
    private const string Unsolved = "Showing: closed safe";
    private const string Solved = "Showing: victory panel, fish reward, continue button";

    private static string[] Run(string input)
    {
        // Example.dll has to sit in the test's output directory for this path to resolve.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(input);
        // Closing input makes the example's ReadLine return null, which ends its loop; without it
        // ReadToEnd would wait forever.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        // A 30 second limit fails the test rather than letting it hang.
        Assert.True(process.WaitForExit(30000));
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void PuzzleOpensTheSafeOnlyForTheRightAnswerThenContinues()
    {
        // The task works out to 20: 12.5+7.5=20, *4=80, /5=16, minus 20%*10=2 gives 14, and +6
        // gives 20.
        string[] lines = Run("5 =\n( ( 1 2 . 5 + 7 . 5 ) * 4 / 5 ) - ( 2 0 % * 1 0 ) + 6 =\n2 0 =\ncontinue\n");
        Assert.Equal(new[]
        {
            "DontDestroyOnLoad: Music",
            "Task: ((12.5 + 7.5) * 4 / 5) - (20% * 10) + 6",
            "Display: 0 | Feedback: Wrong answer! Try again! | " + Unsolved,
            "Display: 0 | Feedback: Correct! You win! | " + Solved,
            "Display: 20 | Feedback: Correct! You win! | " + Solved,
            "LoadScene: Final",
            "Destroy: Music",
            "Display: 20 | Feedback: Correct! You win! | " + Solved,
        }, lines);
    }

    [Fact]
    public void MenuLoadsEachSceneByItsBuildIndex()
    {
        // The first continue arrives while the button is still hidden, so it is refused; menu,
        // play, cheat and exit load build indices 0 to 3.
        string[] lines = Run("continue menu play cheat exit\n");
        Assert.Equal(
            new[] { "The continue button is hidden", "LoadScene: 0", "LoadScene: 1", "LoadScene: 2", "LoadScene: 3" },
            lines.Where(line => line.StartsWith("LoadScene") || line.StartsWith("The continue")));
    }

    [Fact]
    public void QuitTellsTheEngineAndEndsTheGame()
    {
        // Skip(2) drops the music and task lines; after quit the rest of the line and the whole
        // next line go unpressed, though the status line is still printed once.
        string[] lines = Run("quit 5\n6\n");
        Assert.Equal(
            new[] { "Application.Quit", "Game closed", "Display: 0 | Feedback:  | " + Unsolved },
            lines.Skip(2));
    }

    [Fact]
    public void MusicKeepsTheFirstInstanceAndLaterCopiesDestroyThemselves()
    {
        string[] lines = Run("menu\nplay\n");
        Assert.Equal(
            new[] { "DontDestroyOnLoad: Music", "Destroy: Music", "Destroy: Music" },
            lines.Where(line => line.Contains("Music")));
    }
}
