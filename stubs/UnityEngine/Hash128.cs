// Stand-in for UnityEngine.Hash128: a 128-bit hash kept as four 32-bit parts, written as 32 hex digits.
using System;

namespace UnityEngine
{
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly uint u0, u1, u2, u3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }

		public bool isValid { get { return u0 != 0 || u1 != 0 || u2 != 0 || u3 != 0; } }

		public static Hash128 Parse(string hashString)
		{
			var hex = (hashString ?? "").PadRight(32, '0');
			Func<int, uint> part = i => Convert.ToUInt32(hex.Substring(i * 8, 8), 16);
			return new Hash128(part(0), part(1), part(2), part(3));
		}

		public override string ToString() { return string.Format("{0:x8}{1:x8}{2:x8}{3:x8}", u0, u1, u2, u3); }

		public bool Equals(Hash128 other) { return u0 == other.u0 && u1 == other.u1 && u2 == other.u2 && u3 == other.u3; }
		public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
		public override int GetHashCode() { return HashCode.Combine(u0, u1, u2, u3); }
		public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
		public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
	}
}
