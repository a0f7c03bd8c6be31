/*
 * Bundles a coordinate system, an E6POS and an E6AXIS into one object. Its three parts are
 * allocated once and only overwritten by copying. Assigning a part, or calling CopyFrom, copies
 * field contents into the existing members, so references returned by the getters stay valid and
 * show the new data.
 */
namespace MxA
{
    // -------------------------------------------------
    // POSITION
    // Holds a coordinate system, a cartesian position and an axis position
    // -------------------------------------------------
    public class POSITION
    {
        // DCL
        private COORDSYS            _COORDSYS_1 = new COORDSYS();
        public COORDSYS COORDSYS_1
        {
            get
            {
                return _COORDSYS_1;
            }
            set
            {
                _COORDSYS_1.CopyFrom(value);
            }
        }
        private E6POS               _E6POS_1 = new E6POS();
        public E6POS E6POS_1
        {
            get
            {
                return _E6POS_1;
            }
            set
            {
                _E6POS_1.CopyFrom(value);
            }
        }
        private E6AXIS              _E6AXIS_1 = new E6AXIS();
        public E6AXIS E6AXIS_1
        {
            get
            {
                return _E6AXIS_1;
            }
            set
            {
                _E6AXIS_1.CopyFrom(value);
            }
        }

        /// <summary>
        /// Copies the coordinate system, then the pose, then the axes. A null rhs throws
        /// NullReferenceException before anything is copied.
        /// </summary>
        public void CopyFrom(
            POSITION rhs
        ) {
            COORDSYS_1.CopyFrom(rhs.COORDSYS_1);
            E6POS_1.CopyFrom(rhs.E6POS_1);
            E6AXIS_1.CopyFrom( rhs.E6AXIS_1 );
        }
    }
}
