/*
 * Wraps an int array, 41 elements by default, usable by index and implicitly convertible to and
 * from int[]; both conversions share the same array object.
 */
namespace MxA {
	public class INT32_ARRAY_40 {
		int[] _var = new int[41];
		public int this[int i] {
			get {
				return _var[i];
			}
			set {
				_var[i] = value;
			}
		}

		public void CopyFrom(INT32_ARRAY_40 rhs) {
			System.Array.Copy(rhs._var, _var, _var.Length);
		}

		public static implicit operator INT32_ARRAY_40(int[] ary) {
			INT32_ARRAY_40 iNT32_ARRAY_ = new INT32_ARRAY_40();
			iNT32_ARRAY_._var = ary;
			return iNT32_ARRAY_;
		}

		public static implicit operator int[](INT32_ARRAY_40 ary) {
			int[] var = ary._var;
			return var;
		}
	}
}
