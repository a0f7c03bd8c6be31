/*
 * Holds 101 POSITION objects, indices 0 to 100, all created up front by the constructor so that no
 * slot starts null. Assigning through the indexer, or calling CopyFrom, copies contents into the
 * existing slot objects instead of storing the given references.
 */
namespace MxA
{
    // -------------------------------------------------
    // POSITION_ARRAY
    // Provides an array of positions
    // -------------------------------------------------
    public class POSITION_ARRAY
    {
        // DCL
        private POSITION[]          _var = new POSITION[101];
        public POSITION this[int i]
        {
            get
            {
                return _var[i];
            }
            set
            {
                _var[i].CopyFrom(value);
            }
        }

        // CONSTRUCTOR
        public POSITION_ARRAY()
        {
            for (int i = 0; i < _var.Length; ++i)
            {
                _var[i] = new POSITION();
            }
        }

        public void CopyFrom(
            POSITION_ARRAY rhs
        ) {
            // Loops over this array's length and reads rhs through its indexer, so rhs must have
            // at least as many entries.
            for ( int i = 0; i < _var.Length; ++i )
            { 
                _var[i].CopyFrom( rhs[i] ); 
            }
        }

        // IMPLICIT OPERATORS
        public static implicit operator POSITION_ARRAY(POSITION[] ary)
        {
            // The constructor first fills 101 new positions. The initializer then swaps in ary
            // itself, so the wrapper shares the caller's array and takes its length.
            POSITION_ARRAY a = new POSITION_ARRAY
            {
                _var = ary
            };
            return a;
        }
        public static implicit operator POSITION[](POSITION_ARRAY ary)
        {
            return ary._var;
        }
    }
}
