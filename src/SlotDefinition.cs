using System;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// The slotted or oversized hole that a bolt group makes in one of its parts.
    /// </summary>
    internal class SlotDefinition
    {
        #region Enums

        internal enum ShapeEnum
        {
            Round,
            Square
        }

        /// <summary>
        /// Axis of the bolt group the slot runs along; None for an oversized hole.
        /// </summary>
        internal enum DirectionEnum
        {
            None,
            X,
            Y
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The slot in the part at position partIndex (0 = the part under the bolt head) for holes
        /// of the given radius. Slot sizes swap X and Y on even parts (index 0 counts as even) with
        /// ROTATE_SLOTS_EVEN and on odd parts with ROTATE_SLOTS_ODD. A slot in one direction is a
        /// round slot of that length; slots in both directions give a rectangular hole
        /// (slotX + 2 * radius) by (slotY + 2 * radius); an oversized hole widens the radius by half
        /// of SlottedHoleX.
        /// </summary>
        internal SlotDefinition(BoltGroup boltGroup, int partIndex, double radius)
        {
            double slotX = boltGroup.SlottedHoleX;
            double slotY = boltGroup.SlottedHoleY;
            if ((partIndex % 2 == 0 && boltGroup.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_EVEN) ||
                (partIndex % 2 == 1 && boltGroup.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_ODD))
            {
                slotX = boltGroup.SlottedHoleY;
                slotY = boltGroup.SlottedHoleX;
            }

            Shape = ShapeEnum.Round;
            HalfWidth = radius;
            if (boltGroup.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_OVERSIZED)
            {
                Direction = DirectionEnum.None;
                HalfWidth = radius + 0.5 * slotX;
            }
            else if (slotX > 0 && slotY > 0)
            {
                Shape = ShapeEnum.Square;
                Direction = slotX >= slotY ? DirectionEnum.X : DirectionEnum.Y;
                Length = Math.Abs(slotX - slotY);
                HalfWidth = radius + 0.5 * Math.Min(slotX, slotY);
            }
            else
            {
                Direction = slotX > 0 ? DirectionEnum.X : DirectionEnum.Y;
                Length = Math.Max(slotX, slotY);
            }
        }

        #endregion

        #region Properties

        internal ShapeEnum Shape { get; private set; }

        internal DirectionEnum Direction { get; private set; }

        /// <summary>
        /// How far the hole centre travels along Direction.
        /// </summary>
        internal double Length { get; private set; }

        internal double HalfWidth { get; private set; }

        #endregion
    }
}
