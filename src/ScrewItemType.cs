namespace BIMReview
{
    /// <summary>
    /// Head type of a bolt in the screw catalogue.
    /// </summary>
    internal enum ScrewItemType
    {
        /// <summary>Hexagon head.</summary>
        BoltXOX,
        /// <summary>Countersunk head.</summary>
        BoltCSK,
        /// <summary>Cup (round) head.</summary>
        BoltCup
    }
}
