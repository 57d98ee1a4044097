/*
 * Filler variable names; each complemented form is one code point above.
 */
namespace BooleanAlgebra.Core
{
    public class FillerVariables
    {
        public const char One = '!';
        public const char OneBar = '"';
        public const char Two = ':';
        public const char TwoBar = ';';
    }
}
