/*
 * Compares lists of IterationData by element identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BooleanAlgebra.Core.KarnaughMap
{
    public  class IterationDataListComparer : IEqualityComparer<List<IterationData>>
    {
        public bool Equals(List<IterationData> x, List<IterationData> y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            if (x.Count != y.Count)
                return false;

            var isEqual = true;

            // Lists match only when each position holds the same instance, so order matters.
            for (int i = 0; i < x.Count; i++)
            {
                isEqual = isEqual && ReferenceEquals(x[i], y[i]);
            }

            return isEqual;
        }

        public int GetHashCode(List<IterationData> obj)
        {
            if (obj == null)
                return 0;
            int retValue = 0;
            // XOR makes the hash order-independent, which stays consistent with Equals because
            // equal lists hold the same instances. An element present twice cancels itself out.
            foreach (var item in obj)
            {
                retValue ^= item.GetHashCode();
            }

            return retValue;
        }
        }
}
