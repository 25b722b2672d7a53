/*
 * Wraps a movable control parameter with its position snapped to a 10-unit grid so that controls
 * can be sorted into tab order. X is the left edge and Y is the vertical centre, so controls whose
 * centres are slightly out of line still compare as being on the same row.
 */
using System;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    internal class ControlParamForTabIndex : IComparable<ControlParamForTabIndex>
    {
        internal IMovableControlParam MovableControlParam;
        private int X;
        private int Y;

        public ControlParamForTabIndex(IMovableControlParam movableControlParam)
        {
            MovableControlParam = movableControlParam;
            double val;

            val = MovableControlParam.Location.X / 10.0;
            X = 10 * (int)Math.Round(val);

            // Example: Location.Y 23 and Height 20 give (23 + 10) / 10 = 3.3, which rounds to 3,
            // so Y is 30. Math.Round rounds halves to even, so 2.5 becomes 2 and Y is 20.
            val = (MovableControlParam.Location.Y + MovableControlParam.Size.Height / 2.0) / 10.0;
            Y = 10 * (int)Math.Round(val);
        }

        /// <summary>
        /// Equal Y is compared on X, otherwise on Y. The larger value returns 1 for the other item,
        /// so an ascending sort puts greater Y first and, within a row, greater X first.
        /// </summary>
        public int CompareTo(ControlParamForTabIndex other)
        {
            if (other.X == this.X && other.Y == this.Y)
                return 0;
            else if (other.Y == this.Y && other.X > this.X)
                return 1;
            else if (other.Y == this.Y && other.X < this.X)
                return -1;
            else if (other.Y > this.Y)
                return 1;
            else if (other.Y < this.Y)
                return -1;
            else
                return 0;
        }

    }
}
