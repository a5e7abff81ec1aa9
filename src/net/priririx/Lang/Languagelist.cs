/*
 * Languages of the texts file; each value's name is its top-level key.
 */
namespace net.priririx.Lang {
	public enum Languagelist {
		ENG,
		RUS
	}
}
