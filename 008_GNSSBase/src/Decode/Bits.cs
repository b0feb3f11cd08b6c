/*
 * Packs values most-significant-bit first into a 512-byte buffer, each field directly after the
 * last, so fields may cross byte boundaries.
 */
namespace GNSSBase.Decode
{
	public class Bits
	{
		public byte[] Data = new byte[512];
		public int Length;
		public int ExtraBits;

		public void PutString(string str)
		{
			char[] data = str.ToCharArray();
			for (int i = 0; i < data.Length; ++i)
				PutBits(data[i], 8);
		}

		public void PutSignBit(long value, int bits)
		{
			// Non-negative numbers are the same
			if (value >= 0)
			{
				PutBits(value, bits);
				return;
			}

			// +1 for the sign
			PutBits(1, 1);

			// Sign-magnitude, not two's complement: a set top bit, then the absolute value in the
			// remaining bits.
			PutBits(-value, bits - 1);
		}

		public void PutBits(long value, int bits)
		{
			ulong buff = (ulong)(value << (64 - bits));

			if (ExtraBits > 0)
				buff = (buff >> ExtraBits) | (((ulong)UnPut()) << (8 * 7));

			var counter = bits + ExtraBits;
			for (; counter >= 8; counter -= 8)
			{
				Put((byte)(buff >> (8 * 7)));
				buff <<= 8;
			}

			// Under eight leftover bits still get stored as a byte, which the next call reopens.
			ExtraBits = counter;
			if (ExtraBits > 0)
				Put((byte)(buff >> (8 * 7)));
		}

		public void Put(byte v)
		{
			Data[Length] = v;
			Length++;
		}

		public byte UnPut()
		{
			Length--;
			return Data[Length];
		}

		public byte[] GetEncode()
		{
			byte[] res = new byte[Length];
			System.Array.Copy(Data, 0, res, 0, Length);
			return res;
		}
	}
}
