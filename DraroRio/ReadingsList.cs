/*
 * Reading list that updates running minimum and maximum x and y as pairs are added through its own
 * Add.
 */
using System.Collections.Generic;

namespace DraroRio
{
    public class ReadingsList : List<ReadingPair>
    {
        private double _maxX;
        private double  _maxY;
        private double  _minX;
        private double  _minY;

        public ReadingsList()
        {
            _maxX = 0;
            _maxY = 0;
            // The bounds start at 0 and 10000, so an empty list reports MaxX 0 and MinX 10000.
            // Values beyond those seeds never move them: all-negative x leaves MaxX at 0.
            _minX = 10000;
            _minY = 10000;
        }

        public double MaxX
        {
            get
            {
                return _maxX;
            }
        }

        public double MaxY
        {
            get
            {
                return _maxY;
            }
        }

        public double MinX
        {
            get
            {
                return _minX;
            }
        }

        public double MinY
        {
            get
            {
                return _minY;
            }
        }


        /// <summary>
        /// Hides rather than overrides List.Add, so AddRange, Insert or calls through a
        /// List&lt;ReadingPair&gt; reference skip the bound updates, and removals never shrink
        /// them.
        /// </summary>
        public new void Add( ReadingPair pair)
        {

            if (pair.x > _maxX)
            {
                _maxX = pair.x;

            }

            if (pair.x < _minX)
            {
                _minX = pair.x;

            }

            if (pair.y > _maxY)
            {
                _maxY = pair.y;

            }
            if (pair.y < _minY)
            {
                _minY = pair.y;

            }


            base.Add(pair);

        }


    }
}
