using System.Collections.Generic;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// A bolt group whose holes need more than a plain round hole (countersunk or slotted), with
    /// the hole collection of every part it passes through.
    /// </summary>
    internal class ComplexBoltGroup
    {
        internal ComplexBoltGroup(BoltGroup boltGroup, bool countersunk)
        {
            BoltGroup = boltGroup;
            Countersunk = countersunk;
            HoleCollectionList = new List<HoleCollection>();
        }

        internal BoltGroup BoltGroup { get; private set; }

        internal bool Countersunk { get; private set; }

        internal List<HoleCollection> HoleCollectionList { get; private set; }
    }
}
