/*
 * Cuts a value to digit decimal places by scaling, truncating and scaling back.
 */
using System;

namespace BriveLio
{
	public class Rounding
	{

		///
		/// round with specified digits
		///
		///        val	to round
		///     digit	to keep
		///
		public static double Round(double val, int digit)
		{
			double factor = Math.Pow(10, digit);
			double reverseFac = Math.Pow(10, -(double)digit);
			// Truncates toward zero: Round(2.567, 2) goes 256.7, 256, 2.56.
			return Math.Truncate(val * factor) * reverseFac;
		}

		public static float RoundF(float val, int digit)
		{
			float factor = (float)Math.Pow(10, digit);
			float reverseFac = (float)Math.Pow(10, -(double)digit);
			return (float)Math.Truncate(val * factor) * reverseFac;
		}
	}
}
