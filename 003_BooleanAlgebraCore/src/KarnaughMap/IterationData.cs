/*
 * Holds a number together with a level and a validity flag.
 */
namespace BooleanAlgebra.Core.KarnaughMap
{
    public class IterationData
    {
        public int Number { get; set; }

        public int Level { get; set; }

        public bool IsValid { get; set; }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", Number, Level, IsValid);
        }

        /// <summary>
        /// Compares Number only; as an overload it leaves object.Equals and GetHashCode
        /// reference-based.
        /// </summary>
        public bool Equals(IterationData other)
        {
            return Number == other.Number;
        }
    }
}
