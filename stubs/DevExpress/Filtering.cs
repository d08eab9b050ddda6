// Stand-in for DevExpress.Data.Filtering (a licensed library that no registry serves): criteria
// parsed from text and evaluated against the properties of persistent objects. It knows the forms
// the program writes: comparisons of a property with a literal or a positional ? parameter,
// "like" with % and _ wildcards, AND, OR and parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
        internal abstract bool Fit(object target);

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return new Parser(criteria, parameters).Parse();
        }

        public static CriteriaOperator And(params CriteriaOperator[] operands)
        {
            return new GroupOperator(true, operands);
        }

        private class GroupOperator : CriteriaOperator
        {
            private readonly bool isAnd;
            private readonly CriteriaOperator[] operands;

            public GroupOperator(bool isAnd, CriteriaOperator[] operands)
            {
                this.isAnd = isAnd;
                this.operands = operands;
            }

            internal override bool Fit(object target)
            {
                return isAnd ? operands.All(o => o.Fit(target)) : operands.Any(o => o.Fit(target));
            }
        }

        private class BinaryOperator : CriteriaOperator
        {
            private readonly string property;
            private readonly string operation;
            private readonly object value;

            public BinaryOperator(string property, string operation, object value)
            {
                this.property = property;
                this.operation = operation;
                this.value = value;
            }

            internal override bool Fit(object target)
            {
                var info = target.GetType().GetProperty(property);
                if (info == null) throw new ArgumentException("Unbekannte Eigenschaft in der Bedingung: " + property);
                object actual = info.GetValue(target);
                if (operation == "like")
                {
                    string pattern = "^" + Regex.Escape(Convert.ToString(value)).Replace("%", ".*").Replace("_", ".") + "$";
                    return actual != null && Regex.IsMatch(Convert.ToString(actual, CultureInfo.InvariantCulture), pattern, RegexOptions.IgnoreCase);
                }
                object expected = value;
                if (expected != null && actual != null && expected.GetType() != info.PropertyType)
                    expected = Convert.ChangeType(expected, info.PropertyType, CultureInfo.InvariantCulture);
                int order = Comparer<object>.Default.Compare(actual, expected);
                switch (operation)
                {
                    case "=": case "==": return Equals(actual, expected);
                    case "<>": case "!=": return !Equals(actual, expected);
                    case "<": return order < 0;
                    case "<=": return order <= 0;
                    case ">": return order > 0;
                    // Any other operator word reaches this branch and compares as >= in this stub,
                    // so Is in Is Null is misread, whereas DevExpress accepts Is Null as a null
                    // test.
                    default: return order >= 0;
                }
            }
        }

        private class Parser
        {
            private static readonly Regex Token = new Regex(@"\s*(\[[^\]]*\]|'(?:[^']|'')*'|<=|>=|<>|!=|==|=|<|>|\(|\)|\?|[\w.]+)");
            private readonly List<string> tokens = new List<string>();
            private readonly object[] parameters;
            private int position;
            private int parameterIndex;

            public Parser(string text, object[] parameters)
            {
                this.parameters = parameters;
                foreach (Match m in Token.Matches(text)) tokens.Add(m.Groups[1].Value);
            }

            public CriteriaOperator Parse()
            {
                var result = Or();
                if (position < tokens.Count) throw new FormatException("Unerwartetes Zeichen in der Bedingung: " + tokens[position]);
                return result;
            }

            private string Peek => position < tokens.Count ? tokens[position] : null;

            private CriteriaOperator Or()
            {
                var operands = new List<CriteriaOperator> { And() };
                while (string.Equals(Peek, "OR", StringComparison.OrdinalIgnoreCase)) { position++; operands.Add(And()); }
                return operands.Count == 1 ? operands[0] : new GroupOperator(false, operands.ToArray());
            }

            private CriteriaOperator And()
            {
                var operands = new List<CriteriaOperator> { Unary() };
                while (string.Equals(Peek, "AND", StringComparison.OrdinalIgnoreCase)) { position++; operands.Add(Unary()); }
                return operands.Count == 1 ? operands[0] : new GroupOperator(true, operands.ToArray());
            }

            private CriteriaOperator Unary()
            {
                if (Peek == "(")
                {
                    position++;
                    var inner = Or();
                    position++;
                    return inner;
                }
                // Only a parenthesised group or a property, an operator and one value are read
                // here. DevExpress's language also has Not, In, Between and functions, and those
                // forms fail or are misread in this stub. A missing closing parenthesis is skipped
                // here, where the DevExpress parser raises an error.
                string property = tokens[position++].Trim('[', ']');
                string operation = tokens[position++].ToLowerInvariant();
                return new BinaryOperator(property, operation, Value(tokens[position++]));
            }

            private object Value(string token)
            {
                if (token == "?") return parameters[parameterIndex++];
                if (token.StartsWith("'")) return token.Substring(1, token.Length - 2).Replace("''", "'");
                if (bool.TryParse(token, out bool flag)) return flag;
                return decimal.Parse(token, CultureInfo.InvariantCulture);
            }
        }
    }
}
