using System.Collections.Generic;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Treats two parts as equal when they have the same model identifier.
    /// </summary>
    internal class PartComparer : IEqualityComparer<Part>
    {
        public bool Equals(Part left, Part right)
        {
            return left.Identifier.ID == right.Identifier.ID;
        }

        public int GetHashCode(Part part)
        {
            return part.Identifier.ID;
        }
    }
}
