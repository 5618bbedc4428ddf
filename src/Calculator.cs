/*
 * Turns button presses into an infix expression string, shows it on the display, and on Calculate
 * evaluates it with a nested recursive-descent parser, then passes the number to the game manager.
 * The expression and resultShown fields are the shared state. After a result, a digit, point or
 * bracket starts a new expression, while an operator continues from the result. Each input method
 * keeps the string close to what the parser accepts, for instance by inserting "*" for implied
 * multiplication. Calculate catches any parse failure and shows it as Error.
 */
using System;
using UnityEngine;
using TMPro;


public class Calculator : MonoBehaviour
{
    public TMP_Text display;
    public MathGameManager gameManager;

    private string expression = "";
    /// <summary>
    /// Set after Calculate, including on error; it tells the next input whether to start over or
    /// build on the result.
    /// </summary>
    private bool resultShown = false;

    private void UpdateDisplay()
    {
        display.text = expression == "" ? "0" : expression;
    }

    public void Number(string number)
    {
        if (resultShown)
        {
            expression = "";
            resultShown = false;
        }

        // A "00" press on an empty expression is reduced to one zero so the expression does not
        // begin with "00".
        if (number == "00" && expression == "")
        {
            number = "0";
        }

        // A number straight after a closing bracket means multiplication, e.g. "(2+3)" then "4"
        // gives "(2+3)*4".
        if (expression.EndsWith(")"))
        {
            expression += "*";
        }

        expression += number;
        UpdateDisplay();
    }

    public void DecimalPoint()
    {
        if (resultShown)
        {
            expression = "";
            resultShown = false;
        }

        // After a bracket the point starts a new multiplied factor: "(2)" becomes "(2)*0.".
        if (expression.EndsWith(")"))
        {
            expression += "*0.";
            UpdateDisplay();
            return;
        }

        // Walks back from the end over digits and points to collect the number being typed; for
        // "12+3.5" it gets "3.5".
        string currentNumber = "";
        for (int i = expression.Length - 1; i >= 0; i--)
        {
            char c = expression[i];
            if (char.IsDigit(c) || c == '.')
                currentNumber = c + currentNumber;
            else
                break;
        }

        // A number holds one point only, so a second press is ignored.
        if (currentNumber.Contains("."))
            return;

        // With no number to attach to (empty, or after an operator or bracket), a leading zero is
        // added: "12+" becomes "12+0.".
        if (currentNumber == "")
            expression += "0.";
        else
            expression += ".";

        UpdateDisplay();
    }

    public void SetOperation(string op)
    {
        // The result stays in expression, so an operator pressed after a result chains onto it.
        if (resultShown)
            resultShown = false;

        // Only minus may start an expression, as a sign for the first number.
        if (expression == "" && op != "-")
            return;

        // A new operator replaces a trailing one: "5+" then "*" gives "5*".
        if (expression.EndsWith("+") || expression.EndsWith("-") || 
            expression.EndsWith("*") || expression.EndsWith("/"))
        {
            expression = expression.Substring(0, expression.Length - 1);
        }
        expression += op;
        UpdateDisplay();
    }

    public void OpenBracket()
    {
        if (resultShown)
        {
            expression = "";
            resultShown = false;
        }
        
        if (expression != "")
        {
            char lastChar = expression[expression.Length - 1];
            // Implied multiplication again: "3" then "(" gives "3*(".
            if (char.IsDigit(lastChar) || lastChar == ')')
            {
                expression += "*";
            }
        }

        expression += "(";
        UpdateDisplay();
    }

    public void CloseBracket()
    {
        int open = 0;
        int close = 0;

        foreach (char c in expression)
        {
            if (c == '(') open++;
            if (c == ')') close++;
        }

        // A closing bracket is added only while some bracket is still open.
        if (open <= close)
            return;

        if (expression == "")
            return;

        char lastChar = expression[expression.Length - 1];
        // It must follow a digit or another ")", so "(" or "(5+" cannot be closed yet.
        if (char.IsDigit(lastChar) || lastChar == ')')
        {
            expression += ")";
            UpdateDisplay();
        }
    }

    public void Calculate()
    {
        if (expression == "")
            return;

        try
        {
            ExpressionParser parser = new ExpressionParser(expression);
            double result = parser.Parse();
            // The G format with the invariant culture writes "." as the decimal point, which the
            // parser reads back; very large or small values come out with an exponent.
            expression = result.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
            resultShown = true;
            UpdateDisplay();

            // Reached only after a successful evaluation, since a parse error jumps to the catch
            // first.
            if (gameManager != null)
                gameManager.CheckAnswer(result);
            else
                Debug.LogError("GameManager is not connected!");
        }
        catch
        {
            // Any exception, such as a syntax error, a malformed number or division by zero, lands
            // here; resultShown makes the next digit start afresh.
            display.text = "Error";
            expression = "";
            resultShown = true;
        }
    }

    public void Percent()
    {
        if (expression == "")
            return;

        // The parser divides the preceding number or bracketed value by 100, so "20%" reads as
        // 0.2.
        expression += "%";
        UpdateDisplay();
    }

    public void ChangeSign()
    {
        if (expression == "")
            return;

        // Negates the whole expression by wrapping it: "5+3" becomes "-(5+3)"; pressing again
        // nests another layer.
        expression = "-(" + expression + ")";
        UpdateDisplay();
    }

    public void Clear()
    {
        expression = "";
        resultShown = false;
        UpdateDisplay();
    }

    private class ExpressionParser
    {
        private string text;
        private int position;

        public ExpressionParser(string input)
        {
            // Maps the display symbols for multiply and divide to the operators the parser knows.
            text = input.Replace("×", "*").Replace("÷", "/");
        }

        public double Parse()
        {
            double result = ParseExpression();
            // Leftover text, such as the ")" in "2)", means the input was not one complete
            // expression.
            if (position < text.Length)
                throw new Exception();
            return result;
        }

        /// <summary>
        /// Lowest precedence: sums and differences of terms, applied left to right, so "8-3-2" is
        /// 3.
        /// </summary>
        private double ParseExpression()
        {
            double result = ParseTerm();
            
            while (position < text.Length)
            {
                char op = text[position];
                if (op != '+' && op != '-') break;
                
                position++;
                double next = ParseTerm();
                
                if (op == '+')
                    result += next;
                else
                    result -= next;
            }
            
            return result;
        }

        /// <summary>
        /// Products and quotients of factors bind tighter than + and -, so "2+3*4" is 14.
        /// </summary>
        private double ParseTerm()
        {
            double result = ParseFactor();
            
            while (position < text.Length)
            {
                char op = text[position];
                if (op != '*' && op != '/') break;
                
                position++;
                double next = ParseFactor();
                
                if (op == '*')
                    result *= next;
                else
                {
                    // Division by exactly zero throws instead of yielding infinity.
                    if (next == 0)
                        throw new DivideByZeroException();
                    result /= next;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Reads one operand: a signed factor, a bracketed expression or a number, where a bracket
        /// or number may be followed by % to divide it by 100.
        /// </summary>
        private double ParseFactor()
        {
            // Input ended where an operand was expected, as in "5+".
            if (position >= text.Length)
                throw new Exception();

            // Signs recurse, so "--5" is 5 and "-(2+1)" is -3.
            if (text[position] == '+')
            {
                position++;
                return ParseFactor();
            }
            else if (text[position] == '-')
            {
                position++;
                return -ParseFactor();
            }
            else if (text[position] == '(')
            {
                position++;
                double result = ParseExpression();
                // An unclosed bracket, e.g. "(5", fails here.
                if (position >= text.Length || text[position] != ')')
                    throw new Exception();
                position++;
                
                if (position < text.Length && text[position] == '%')
                {
                    result /= 100;
                    position++;
                }
                
                return result;
            }
            else
            {
                int start = position;
                // double.Parse later rejects malformed text such as "1.2.3" with an exception that
                // Calculate catches.
                while (position < text.Length && 
                       (char.IsDigit(text[position]) || text[position] == '.'))
                {
                    position++;
                }

                // A result may be written with an exponent, such as "1E-05", so an "E" with its
                // sign and digits stays part of the number when the result is edited further.
                if (position < text.Length && text[position] == 'E')
                {
                    position++;
                    if (position < text.Length && (text[position] == '+' || text[position] == '-'))
                        position++;
                    while (position < text.Length && char.IsDigit(text[position]))
                        position++;
                }
                
                // Nothing numeric here, as with the "*" in "(*3)".
                if (start == position)
                    throw new Exception();
                
                double result = double.Parse(
                    text.Substring(start, position - start), 
                    System.Globalization.CultureInfo.InvariantCulture);
                
                if (position < text.Length && text[position] == '%')
                {
                    result /= 100;
                    position++;
                }
                
                return result;
            }
        }
    }
}
