/*
 * Evaluates arithmetic and bitwise expressions over numbers. Evaluate first replaces each numeric
 * segment with a one-character placeholder and records its value. GetPostfix then reorders
 * placeholders and operators by shunting-yard, and a value stack runs the postfix form. Both steps
 * look up the precedence table and operations that FillOperators builds. In single-bit mode binary
 * results are clamped to 0 or 1 and '~' acts as logical NOT.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BooleanAlgebra.Core.Mathematics
{
    public class Calculator
    {
        /// <summary>
        /// Keyed by the operator character as int, and filled once in the constructor.
        /// </summary>
        private Dictionary<int, OperatorClass> _operators;

        public Calculator()
        {
            FillOperators();
        }

        public double Evaluate(string expression)
        {
            return Evaluate(expression, false);
        }

        public double Evaluate(string expression, bool isSingleBitExpression)
        {
            double retValue = 0;
            string mappedExpression;
            // Mapping and postfix conversion run before the try block, so their errors propagate
            // unchanged: a FormatException from double.Parse, or the parenthesis mismatch. Only
            // failures while running the postfix form become "Invalid Expression".
            var map = GetMapping(out mappedExpression, expression);
            string postfix = GetPostfix(mappedExpression);
            try
            {
                var result = new Stack<double>();
                foreach (var symbol in postfix)
                {
                    if (symbol.IsOperand())
                    {
                        result.Push(map[symbol]);
                    }
                    else
                    {
                        // The top of the stack is the right operand, so binary operations receive
                        // (right, left). For "5-2", first is 2, second is 5, and the lambda
                        // returns 5 - 2.
                        var first = result.Pop();
                        if (_operators[symbol].OperatorType == OperatorType.BINARY)
                        {
                            var second = result.Pop();
                            var result1 = _operators[symbol].Operation(first, second);

                            result.Push(isSingleBitExpression ? (result1 > 0 ? 1 : 0) : result1);
                        }
                        else if (_operators[symbol].OperatorType == OperatorType.UNARY)
                        {
                            // Unary results are not clamped; the flag only chooses logical or
                            // bitwise NOT.
                            result.Push(_operators[symbol].Operation(first, isSingleBitExpression ? 1 : 0));
                        }
                    }
                }
                retValue = result.Pop();
            }
            catch (Exception)
            {
                throw new Exception("Invalid Expression");
            }
            return retValue;
        }

        private Dictionary<int, double> GetMapping(out string mappedExpression, string expression)
        {
            var map = new Dictionary<int, double>();
            mappedExpression = expression.Replace(" ", "");
            var operators = _operators.Keys.Select(x => (char)x).ToArray();
            // Splitting on every operator character leaves the literals in order: "10+3*(2)" gives
            // 10, 3 and 2.
            var items = mappedExpression.Split(operators, StringSplitOptions.RemoveEmptyEntries);
            var begin = 'a';
            var index = 0;
            foreach (var item in items)
            {
                // Earlier segments are already placeholders, which hold no digits, so the first
                // match is the current numeric segment. "1*1" becomes "a*1" and then "a*b".
                index = mappedExpression.IndexOf(item);
                mappedExpression = mappedExpression.Remove(index, item.Length).Insert(index, begin.ToString());
                map.Add(begin, double.Parse(item));
                begin = NextCharacter(begin);
            }

            return map;
        }

        /// <summary>
        /// Steps through a–z, then A–Z, then (char)128 to (char)254, passing over the punctuation
        /// around the letters, which includes the brackets. After 179 placeholders it returns to
        /// 'a', which map.Add then rejects as a duplicate key.
        /// </summary>
        private char NextCharacter(char chVar)
        {
            char retValue = chVar;
            if (retValue == 'z')
            {
                retValue = 'A';
            }
            else if (retValue == 'Z')
            {
                retValue = (char)128;
            }
            else if (retValue == (char)254)
            {
                retValue = 'a';
            }
            else
            {
                retValue++;
            }
            return retValue;
        }

        /// <summary>
        /// Shunting-yard conversion. Brackets are kept on the stack and never appear in the output;
        /// equal precedence pops first, which makes operators left-associative. A unary operator pops
        /// nothing, so "~~a" negates twice.
        /// </summary>
        public string GetPostfix(string infix)
        {
            string output = "";
            Stack<char> charStack = new Stack<char>();
            Queue<string> FinalOutput = new Queue<string>();
            char operatorStackItem;

            // For "a+b*c" the output is "abc*+": '*' outranks the '+' on the stack, so both stay
            // stacked until the end.
            foreach (var symbol in infix)
            {
                if (symbol != ' ')
                {
                    if (symbol.IsOperand())
                    {
                        FinalOutput.Enqueue(symbol.ToString());
                    }
                    else
                    {
                        if (charStack.Count == 0)
                        {
                            charStack.Push(symbol);
                        }
                        else
                        {
                            operatorStackItem = charStack.Pop();
                            // Any closing bracket stops at the nearest opening bracket of any
                            // kind, and that opening bracket is dropped.
                            if (symbol.IsRightParenthesis())
                            {
                                while (!operatorStackItem.IsLeftParenthesis())
                                {
                                    FinalOutput.Enqueue(operatorStackItem.ToString());
                                    if (charStack.Count == 0)
                                        throw new Exception("Mismatch parenthesis");
                                    operatorStackItem = charStack.Pop();
                                }
                            }
                            else if (symbol.IsLeftParenthesis() || _operators[symbol].OperatorType == OperatorType.UNARY || (_operators[symbol].Precedence > _operators[operatorStackItem].Precedence))
                            {
                                // The popped item goes back under the new symbol; unary operators
                                // and opening brackets never cause anything to be emitted.
                                charStack.Push(operatorStackItem);
                                charStack.Push(symbol);
                            }
                            else
                            {
                                // Emits stacked operators of equal or higher precedence until an
                                // opening bracket or a lower operator is met. When the stack
                                // empties, the last popped item has already been emitted.
                                while ((_operators[symbol].Precedence <= _operators[operatorStackItem].Precedence) && !operatorStackItem.IsLeftParenthesis())
                                {
                                    FinalOutput.Enqueue(operatorStackItem.ToString());
                                    if (charStack.Count == 0)
                                    {
                                        break;
                                    }
                                    operatorStackItem = charStack.Pop();
                                }
                                // After a normal exit the popped item was not emitted, and one of
                                // these conditions holds, so it returns to the stack. After the
                                // break the stack is empty and the item is not pushed back.
                                if (operatorStackItem.IsLeftParenthesis() || charStack.Count > 0 || (_operators[symbol].Precedence > _operators[operatorStackItem].Precedence))
                                {
                                    charStack.Push(operatorStackItem);
                                }
                                charStack.Push(symbol);
                            }
                        }
                    }
                }
            }
            // Remaining stack entries are emitted top first.
            while (charStack.Count > 0)
            {
                FinalOutput.Enqueue(charStack.Pop().ToString());
            }
            if (FinalOutput.Count > 0)
            {
                output = FinalOutput.Aggregate((x, y) => x + y);
            }
            return output;
        }

        private void FillOperators()
        {
            _operators = new Dictionary<int, OperatorClass>();
            _operators.Add('(', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            _operators.Add(')', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            _operators.Add('[', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            _operators.Add(']', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            _operators.Add('{', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            _operators.Add('}', new OperatorClass() { Precedence = 100, OperatorType = OperatorType.PARENTHESIS });
            // With the flag set, ~0 + 2 = 1 and ~1 + 2 = 0, a logical NOT. Without it the result
            // is the bitwise NOT, for example ~5 = -6.
            _operators.Add('~', new OperatorClass() { Precedence = 90, OperatorType = OperatorType.UNARY, Operation = (x, y) => y > 0 ? (~(int)x) + 2 : (~(int)x) });
            // Binary lambdas take (right, left), so y is the left operand; '-', '/' and '%' depend
            // on this order.
            _operators.Add('*', new OperatorClass() { Precedence = 80, OperatorType = OperatorType.BINARY, Operation = (x, y) => { return y * x; } });
            _operators.Add('/', new OperatorClass() { Precedence = 80, OperatorType = OperatorType.BINARY, Operation = (x, y) => { return y / x; } });
            _operators.Add('%', new OperatorClass() { Precedence = 80, OperatorType = OperatorType.BINARY, Operation = (x, y) => { return y % x; } });
            _operators.Add('+', new OperatorClass() { Precedence = 70, OperatorType = OperatorType.BINARY, Operation = (x, y) => { return y + x; } });
            _operators.Add('-', new OperatorClass() { Precedence = 70, OperatorType = OperatorType.BINARY, Operation = (x, y) => { return y - x; } });
            // Bitwise operators truncate both operands to int.
            _operators.Add('&', new OperatorClass() { Precedence = 60, OperatorType = OperatorType.BINARY, Operation = (x, y) => (int)y & (int)x });
            _operators.Add('^', new OperatorClass() { Precedence = 50, OperatorType = OperatorType.BINARY, Operation = (x, y) => (int)y ^ (int)x });
            _operators.Add('|', new OperatorClass() { Precedence = 40, OperatorType = OperatorType.BINARY, Operation = (x, y) => (int)y | (int)x });
        }
    }

    class OperatorClass
    {
        public int Precedence { get; set; }
        public OperatorType OperatorType { get; set; }
        /// <summary>
        /// Binary operators receive (right, left); unary ones receive (operand, single-bit flag).
        /// </summary>
        public Func<double, double, double> Operation { get; set; }
    }

    static class CalcExtensionClass
    {
        public static bool IsLeftParenthesis(this char ch)
        {
            return ch == '(' | ch == '[' || ch == '{';
        }
        public static bool IsRightParenthesis(this char ch)
        {
            return ch == ')' | ch == ']' || ch == '}';
        }
        public static bool IsOperand(this char ch)
        {
            // Characters from 128 upward count as operands, so the placeholders from NextCharacter
            // are recognised.
            return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || ch >= (char)128;
        }
    }
}
