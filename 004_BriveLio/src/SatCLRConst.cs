/*
 * Single-bit codes for four satellite systems, distinct so they combine with OR.
 */
namespace BriveLio
{
	/// <summary>
	/// 卫星系统系统常数
	/// </summary>
	public class SatCLRConst
	{
		public const int sys_gps = 0x01;
		public const int sys_glo = 0x04;
		public const int sys_bds = 0x20;
		public const int sys_gal = 0x08;
	}
}
