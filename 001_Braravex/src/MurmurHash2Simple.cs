/*
 * Computes a 32-bit hash of a byte array. Four-byte blocks are multiplied by m and mixed into h,
 * the last one to three bytes are folded in, and a final shift-and-multiply spreads the bits.
 */
using System;

public class MurmurHash2Simple
{
	const uint m = 0x5bd1e995;
	const int r = 24;

	public MurmurHash2Simple()
	{}

	public uint Hash(byte[] data)
	{
		// Uses the same seed value as HashingSystem's DEFAULT_SEED.
		return Hash(data, 0xc58f1a7b);
	}

	public uint Hash(byte[] data, uint seed)
	{
		int length = data.Length;
		// Empty input returns 0 whatever the seed.
		if (length == 0)
		{
			return 0;
		}

		uint h = seed ^ (uint)length;
		int currentIndex = 0;
		while (length >= 4)
		{
			// Blocks are read in machine byte order; 6 bytes give one block here and leave case 2
			// for the last two bytes.
			uint k = BitConverter.ToUInt32(data, currentIndex);
			// uint arithmetic wraps modulo 2^32 in the default unchecked context.
			k *= m;
			k ^= k >> r;
			k *= m;

			h *= m;
			h ^= k;
			currentIndex += 4;
			length -= 4;
		}

		switch (length)
		{
		case 3:
			h ^= BitConverter.ToUInt16(data, currentIndex);
			h ^= ((uint) data[currentIndex + 2]) << 16;
			h *= m;
			break;
		case 2:
			h ^= BitConverter.ToUInt16(data, currentIndex);
			h *= m;
			break;
		case 1:
			h ^= data[currentIndex];
			h *= m;
			break;
		default:
			break;
		}

		h ^= h >> 13;
		h *= m;
		h ^= h >> 15;

		return h;
	}
}
