// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

/// <summary>
/// Works out the arithmetic expression given as ConverterParameter, with x standing for the bound
/// value, e.g. "x*3/2". Knows numbers, x, + - * /, unary minus and parentheses.
/// </summary>
public class MathExpressionConverter : ToolkitConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (parameter is not string expression || string.IsNullOrWhiteSpace(expression))
        {
            throw new ArgumentException("The converter parameter must be an expression.", nameof(parameter));
        }

        if (value is null)
        {
            return null;
        }

        var x = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return new Parser(expression, x).Parse();
    }

    /// <summary>
    /// Unlike the toolkit's converter, which also accepts operators such as ^ and functions such as
    /// abs or sin, this parser throws FormatException on them.
    /// </summary>
    private sealed class Parser(string text, double x)
    {
        private int _position;

        public double Parse()
        {
            var result = Sum();
            SkipSpaces();
            return _position == text.Length
                ? result
                : throw new FormatException($"Unexpected '{text[_position]}' in expression '{text}'.");
        }

        private double Sum()
        {
            var result = Product();
            while (true)
            {
                if (Take('+')) result += Product();
                else if (Take('-')) result -= Product();
                else return result;
            }
        }

        private double Product()
        {
            var result = Unary();
            while (true)
            {
                if (Take('*')) result *= Unary();
                else if (Take('/')) result /= Unary();
                else return result;
            }
        }

        private double Unary() => Take('-') ? -Unary() : Take('+') ? Unary() : Operand();

        private double Operand()
        {
            if (Take('('))
            {
                var inner = Sum();
                return Take(')') ? inner : throw new FormatException($"Missing ')' in expression '{text}'.");
            }

            if (Take('x') || Take('X'))
            {
                return x;
            }

            SkipSpaces();
            var start = _position;
            while (_position < text.Length && (char.IsDigit(text[_position]) || text[_position] == '.'))
            {
                _position++;
            }

            return start < _position
                ? double.Parse(text.AsSpan(start, _position - start), NumberStyles.Float, CultureInfo.InvariantCulture)
                : throw new FormatException($"Expected a number in expression '{text}'.");
        }

        private bool Take(char c)
        {
            SkipSpaces();
            if (_position < text.Length && text[_position] == c)
            {
                _position++;
                return true;
            }

            return false;
        }

        private void SkipSpaces()
        {
            while (_position < text.Length && char.IsWhiteSpace(text[_position]))
            {
                _position++;
            }
        }
    }
}
