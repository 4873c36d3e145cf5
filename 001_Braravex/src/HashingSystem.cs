/*
 * Hashes strings, numbers and byte arrays to int with MurmurHash2Simple under one fixed seed,
 * which the default constructor takes from DEFAULT_SEED. Every overload turns its value into bytes
 * and funnels into Hash(byte[]).
 */
using System;
using Braravex.Core;

namespace Braravex
{
	public class HashingSystem : ISystem
	{
		private const uint DEFAULT_SEED = 0xC58F1A7B;
		private readonly uint seed;

		private MurmurHash2Simple hasher;

		public HashingSystem () : this (DEFAULT_SEED)
		{}

		public HashingSystem(uint seed)
		{
			this.hasher = new MurmurHash2Simple();
			this.seed = seed;
		}

		public void Tick()
		{}

		public void PostInitialize()
		{}

		public void Reset()
		{}

		public int Hash(string data)
		{
			// Copies two bytes per char, the raw UTF-16 code units in machine byte order, so "ab"
			// hashes 4 bytes; an empty string hashes 0 bytes and yields 0.
			byte[] bytes = new byte[data.Length * sizeof(char)];
			System.Buffer.BlockCopy(data.ToCharArray (), 0, bytes, 0, bytes.Length);
			return Hash(bytes);
		}

		public int Hash(int data)
		{
			// BitConverter uses machine byte order, so hashes of numbers can differ between
			// little-endian and big-endian platforms.
			byte[] bytes = BitConverter.GetBytes(data);
			return Hash(bytes);
		}

		public int Hash(long data)
		{
			byte[] bytes = BitConverter.GetBytes(data);
			return Hash(bytes);
		}

		public int Hash(double data)
		{
			byte[] bytes = BitConverter.GetBytes(data);
			return Hash(bytes);
		}

		public int Hash(float data)
		{
			byte[] bytes = BitConverter.GetBytes(data);
			return Hash(bytes);
		}

		public int Hash(byte[] data)
		{
			uint hashValue = hasher.Hash(data, seed);
			// The cast keeps the bits, so in the default unchecked context results at or above
			// 2^31 come out negative.
			return (int) hashValue;
		}
	}
}
