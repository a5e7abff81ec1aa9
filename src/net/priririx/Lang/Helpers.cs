using System;

namespace net.priririx.Lang {
	public static class Helpers {
		/// <summary>
		/// Russian plural form of a count: 1, 21 take one; 2-4, 22 take two; 0, 5-20, 25 take more.
		/// </summary>
		public static string PluralForm (int number, string one, string two, string more) {
			int lastTwo = Math.Abs (number) % 100;
			int last = lastTwo % 10;
			if (lastTwo > 10 && lastTwo < 20) {
				return more;
			}
			if (last == 1) {
				return one;
			}
			if (last >= 2 && last <= 4) {
				return two;
			}
			return more;
		}
	}
}
