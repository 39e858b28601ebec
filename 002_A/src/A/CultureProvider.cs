/*
 * Builds one customized formatting culture on first request and caches it statically, so every
 * later call returns that same instance.
 */
using System.Globalization;

namespace A
{
/// <summary>Provides a fixed formatting culture</summary>

	public class CultureProvider 
	{

		/// <summary>Cached culture</summary>
		private static System.Globalization.CultureInfo culture = null;


		/// <summary>Creates the provider</summary>
		protected CultureProvider()
		{
		}


		/// <summary>Static constructor</summary>
		static CultureProvider()
		{
		}


		/// <summary>Gets the fixed culture</summary>
		public static CultureInfo GetCulture()
		{
			if (null == culture)
			{
				// If the named culture is unavailable, the read-only invariant culture is cached
				// and returned at once, skipping the overrides below.
				try { culture = new CultureInfo(SJ.MY(7900)); }										// Creates a ci
				catch (CultureNotFoundException) { return culture = CultureInfo.InvariantCulture; }
				culture.DateTimeFormat.DateSeparator = SJ.MY(5071);
				culture.DateTimeFormat.TimeSeparator = SJ.MY(7911);
				culture.DateTimeFormat.PMDesignator = SJ.MY(7914);
				culture.DateTimeFormat.AMDesignator = SJ.MY(7919);
				culture.DateTimeFormat.ShortDatePattern = SJ.MY(7924);
				culture.DateTimeFormat.LongTimePattern = SJ.MY(7941);
				culture.NumberFormat.NegativeSign = SJ.MY(2637);
				culture.NumberFormat.NumberDecimalSeparator = SJ.MY(873);
				culture.NumberFormat.NumberGroupSeparator = SJ.MY(7962);
				// Pattern 1 puts the negative sign directly before the number, as in -n.
				culture.NumberFormat.NumberNegativePattern = 1;
				culture.NumberFormat.PositiveSign = SJ.MY(7965);
				// Two digits make "N" format 1234.5 as 1, group separator, 234, decimal separator,
				// 50.
				culture.NumberFormat.NumberDecimalDigits = 2;
			}
			return culture;
		}
	}
}//end namespace
