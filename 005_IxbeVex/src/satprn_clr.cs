/*
 * Satellite numbers of the quality-check engine and the system flags its settings use. The engine
 * numbers satellites 1-32 GPS, 33-56 GLONASS, 57-86 Galileo and 87-149 BDS, so that BriveLio's
 * conversion back (+1 for GLONASS, +2-30 for BDS) gives its own numbering, where R03 is 36 and C01
 * is 59.
 */
namespace IxbeVex
{
	public enum Satsys
	{
		SYS_NONE = 0,
		SYS_GPS = 1,
		SYS_SBS = 2,
		SYS_GLO = 4,
		SYS_GAL = 8,
		SYS_QZS = 16,
		SYS_CMP = 32
	}

	/// <summary>
	/// Ephemeris kind: broadcast or precise.
	/// </summary>
	public enum Eph
	{
		EPH_BROAD = 0,
		EPH_PREC = 1
	}

	public class satprn_clr
	{
		public const int NSATGPS = 32;
		public const int NSATGLO = 24;
		public const int NSATGAL = 30;
		public const int NSATCMP = 63;
		public const int MAXSAT = NSATGPS + NSATGLO + NSATGAL + NSATCMP;

		/// <summary>
		/// Gives 0 for an unknown system or a number outside the system's range.
		/// </summary>
		public static int prn2sat(int sys, int prn)
		{
			if (prn <= 0)
			{
				return 0;
			}
			switch (sys)
			{
				case (int)Satsys.SYS_GPS:
					return prn <= NSATGPS ? prn : 0;
				case (int)Satsys.SYS_GLO:
					return prn <= NSATGLO ? prn + NSATGPS : 0;
				case (int)Satsys.SYS_GAL:
					return prn <= NSATGAL ? prn + NSATGPS + NSATGLO : 0;
				case (int)Satsys.SYS_CMP:
					return prn <= NSATCMP ? prn + NSATGPS + NSATGLO + NSATGAL : 0;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Sets sys to the satellite's system and returns its number within the system; a number
		/// outside 1..MAXSAT gives system 0 and 0.
		/// </summary>
		public static int sat2prn(ref int sys, int sat)
		{
			sys = (int)Satsys.SYS_NONE;
			if (sat <= 0 || sat > MAXSAT)
			{
				return 0;
			}
			if (sat <= NSATGPS)
			{
				sys = (int)Satsys.SYS_GPS;
				return sat;
			}
			sat -= NSATGPS;
			if (sat <= NSATGLO)
			{
				sys = (int)Satsys.SYS_GLO;
				return sat;
			}
			sat -= NSATGLO;
			if (sat <= NSATGAL)
			{
				sys = (int)Satsys.SYS_GAL;
				return sat;
			}
			sys = (int)Satsys.SYS_CMP;
			return sat - NSATGAL;
		}
	}
}
