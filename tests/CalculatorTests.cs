/*
 * Drives a Calculator through its public button methods and checks the display text after each run
 * of keys. Each Press call goes on from the state the previous one left, so within a test the key
 * strings form one continuous session, and an expected value depends on what came before it. No
 * game manager is assigned, so a finished calculation can only report on standard error, which one
 * test captures.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// The calculator's own rules, with no answer checker connected. The display starts at "0", as
// the scene holds it.
public class CalculatorTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each Fact, so every test starts from a fresh
    /// calculator.
    /// </summary>
    private readonly Calculator calculator = new GameObject("Calculator").AddComponent<Calculator>();

    public CalculatorTests()
    {
        // The display has to exist before any key is pressed, because every key writes to it.
        calculator.display = new TMP_Text { text = "0" };
    }

    // Presses each whitespace-separated key and returns what the display shows.
    private string Press(string keys)
    {
        foreach (string key in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            switch (key)
            {
                case ".": calculator.DecimalPoint(); break;
                case "+": case "-": case "*": case "/": calculator.SetOperation(key); break;
                case "(": calculator.OpenBracket(); break;
                case ")": calculator.CloseBracket(); break;
                case "%": calculator.Percent(); break;
                case "+/-": calculator.ChangeSign(); break;
                case "C": calculator.Clear(); break;
                case "=": calculator.Calculate(); break;
                // Anything not matched above is sent as a digit, which is how "00" reaches Number.
                default: calculator.Number(key); break;
            }
        }
        return calculator.display.text;
    }

    [Fact]
    public void DoubleZeroCollapsesOnlyAtTheStart()
    {
        Assert.Equal("0", Press("00"));
        Assert.Equal("500", Press("C 5 00"));
    }

    [Fact]
    public void ImplicitMultiplicationAroundBrackets()
    {
        Assert.Equal("(2)*3", Press("( 2 ) 3"));
        Assert.Equal("(2)*3*(", Press("C ( 2 ) 3 ("));
        Assert.Equal("(2)*0.", Press("C ( 2 ) ."));
    }

    [Fact]
    public void OnePointANumberAndALeadingZero()
    {
        Assert.Equal("0.", Press("."));
        Assert.Equal("0.5+1.25", Press("5 . + 1 . 2 . 5"));
    }

    [Fact]
    public void OperatorRules()
    {
        Assert.Equal("0", Press("+ * /"));
        Assert.Equal("-5*", Press("- 5 + *"));
    }

    [Fact]
    public void CloseBracketOnlyForAnUnmatchedOpenOne()
    {
        Assert.Equal("0", Press(")"));
        Assert.Equal("(5+", Press("( 5 + )"));
        Assert.Equal("(5)", Press("C ( 5 ) )"));
    }

    [Fact]
    public void ChangeSignNegatesTheWholeExpression()
    {
        Assert.Equal("-(3+4)", Press("3 + 4 +/-"));
        Assert.Equal("-7", Press("="));
    }

    [Fact]
    public void ClearEmptiesTheExpression()
    {
        Assert.Equal("0", Press("5 + 3 C"));
        Assert.Equal("0", Press("*"));
    }

    [Fact]
    public void PrecedenceAndLeftAssociation()
    {
        // Worked: 3*4=12 goes first, then 2+12=14; 8-3-2 is (8-3)-2=3, where right association
        // would give 7.
        Assert.Equal("14", Press("2 + 3 * 4 ="));
        Assert.Equal("3", Press("8 - 3 - 2 ="));
        Assert.Equal("1", Press("8 / 4 / 2 ="));
    }

    [Fact]
    public void PercentOfANumberAndOfABracket()
    {
        // 20% becomes 0.2, and 0.2*10=2; the bracket (25+25)=50 becomes 0.5.
        Assert.Equal("2", Press("2 0 % * 1 0 ="));
        Assert.Equal("0.5", Press("( 2 5 + 2 5 ) % ="));
    }

    [Fact]
    public void UnarySigns()
    {
        Assert.Equal("6", Press("- 2 * ( - 3 ) ="));
        Assert.Equal("4", Press("( + 4 ) ="));
    }

    [Fact]
    public void ErrorsShowErrorAndTheNextKeyStartsAfresh()
    {
        // After an error the next digit replaces "Error", but an operator keeps it.
        Assert.Equal("Error", Press("5 / 0 ="));
        Assert.Equal("7", Press("7"));
        Assert.Equal("Error", Press("C 5 + ="));
        Assert.Equal("Error", Press("+"));
        Assert.Equal("Error", Press("C ( 5 ="));
        Assert.Equal("0.", Press("."));
    }

    [Fact]
    public void AResultStaysShownAndAnOperatorContinuesFromIt()
    {
        // Console.Error is swapped for a StringWriter and restored in finally, so a failing
        // assertion does not leave the process writing errors into the capture.
        TextWriter original = Console.Error;
        var error = new StringWriter();
        Console.SetError(error);
        try
        {
            Assert.Equal("5", Press("2 + 3 ="));
        }
        finally
        {
            Console.SetError(original);
        }
        Assert.Contains("GameManager is not connected!", error.ToString());
        Assert.Equal("10", Press("* 2 ="));
        Assert.Equal("7", Press("7"));
        // 1/100000 is 0.00001, which the display shows in the exponent form of a double's
        // ToString.
        Assert.Equal("1E-05", Press("C 1 / 1 0 0 0 0 0 ="));
        Assert.Equal("1.00001", Press("+ 1 ="));
    }
}
