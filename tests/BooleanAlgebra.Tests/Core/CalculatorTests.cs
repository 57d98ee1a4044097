/*
 * Checks Calculator, which evaluates arithmetic and bitwise expressions to a double and also gives
 * the postfix form of an expression.
 */
using System;
using BooleanAlgebra.Core.Mathematics;
using Xunit;

namespace BooleanAlgebra.Tests.Core
{
    public class CalculatorTests
    {
        [Fact]
        public void EvaluatesAndGivesPostfix()
        {
            var calculator = new Calculator();

            Assert.Equal(14, calculator.Evaluate("2*(3+4)"));
            Assert.Equal("abc+*", calculator.GetPostfix("a*(b+c)"));
        }

        /// <summary>
        /// Operators of equal rank go left to right (10-4-3 = 3), and ~ is the integer complement
        /// (~5 = -6). &amp; binds tighter than ^, which binds tighter than |, so 4|2^6&amp;3 =
        /// 4|(2^(6&amp;3)) = 4|0 = 4.
        /// </summary>
        [Theory]
        [InlineData("2+3*4", 14)]
        [InlineData("10-4-3", 3)]
        [InlineData("[2+3]*{4}", 20)]
        [InlineData("12/4*3", 9)]
        [InlineData("1+6&3", 3)]
        [InlineData("6|3", 7)]
        [InlineData("6^3", 5)]
        [InlineData("4|2^6&3", 4)]
        [InlineData("~5", -6)]
        public void PrecedenceBracketsAndBitwiseOperators(string expression, double value)
        {
            Assert.Equal(value, new Calculator().Evaluate(expression));
        }

        /// <summary>
        /// With the second argument true, 1+1 gives 1 instead of 2, and ~1 gives 0 instead of -2.
        /// </summary>
        [Theory]
        [InlineData("1+1", 1)]
        [InlineData("~1", 0)]
        [InlineData("~0", 1)]
        [InlineData("(1+0)*~1", 0)]
        public void SingleBitModeKeepsEveryResultToOneBit(string expression, double value)
        {
            Assert.Equal(value, new Calculator().Evaluate(expression, true));
        }

        /// <summary>
        /// A missing closing bracket gives a different message from an extra one.
        /// </summary>
        [Theory]
        [InlineData("(2+3", "Invalid Expression")]
        [InlineData("2+", "Invalid Expression")]
        [InlineData("2+3)", "Mismatch parenthesis")]
        public void BrokenBracketsThrow(string expression, string message)
        {
            Assert.Equal(message, Assert.Throws<Exception>(() => new Calculator().Evaluate(expression)).Message);
        }
    }
}
