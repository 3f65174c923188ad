// Stand-in for Anti-Cheat Toolkit: values kept XOR-masked with a random key, serializable, converting both ways.
using System;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes {
	/// <summary>
	/// Decoding here only XORs the two fields back; the stub keeps no decoy copy and never alerts a
	/// cheat detector, unlike Anti-Cheat Toolkit, whose obscured types report a tampered value to
	/// its ObscuredCheatingDetector while that detector runs.
	/// </summary>
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt> {
		int key, hidden;
		ObscuredInt(int v) { key = Random.Shared.Next(); hidden = v ^ key; }
		public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
		public static implicit operator int(ObscuredInt o) => o.hidden ^ o.key;
		public static bool operator ==(ObscuredInt a, ObscuredInt b) => (int)a == (int)b;
		public static bool operator !=(ObscuredInt a, ObscuredInt b) => (int)a != (int)b;
		public bool Equals(ObscuredInt o) => this == o;
		public override bool Equals(object o) => o is ObscuredInt x && this == x;
		public override int GetHashCode() => ((int)this).GetHashCode();
		public override string ToString() => ((int)this).ToString();
	}

	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong> {
		long key, hidden;
		ObscuredLong(long v) { key = Random.Shared.NextInt64(); hidden = v ^ key; }
		public static implicit operator ObscuredLong(long v) => new ObscuredLong(v);
		public static implicit operator long(ObscuredLong o) => o.hidden ^ o.key;
		public static bool operator ==(ObscuredLong a, ObscuredLong b) => (long)a == (long)b;
		public static bool operator !=(ObscuredLong a, ObscuredLong b) => (long)a != (long)b;
		public bool Equals(ObscuredLong o) => this == o;
		public override bool Equals(object o) => o is ObscuredLong x && this == x;
		public override int GetHashCode() => ((long)this).GetHashCode();
		public override string ToString() => ((long)this).ToString();
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool> {
		int key, hidden;
		ObscuredBool(bool v) { key = Random.Shared.Next(); hidden = (v ? 1 : 0) ^ key; }
		public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
		public static implicit operator bool(ObscuredBool o) => (o.hidden ^ o.key) != 0;
		public static bool operator ==(ObscuredBool a, ObscuredBool b) => (bool)a == (bool)b;
		public static bool operator !=(ObscuredBool a, ObscuredBool b) => (bool)a != (bool)b;
		public bool Equals(ObscuredBool o) => this == o;
		public override bool Equals(object o) => o is ObscuredBool x && this == x;
		public override int GetHashCode() => ((bool)this).GetHashCode();
		public override string ToString() => ((bool)this).ToString();
	}

	// bytes, not chars, so the masked text stays valid in XML
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString> {
		byte key;
		byte[] hidden;
		ObscuredString(string v) { key = (byte)Random.Shared.Next(1, 256); hidden = Mask(Encoding.UTF8.GetBytes(v)); }
		byte[] Mask(byte[] b) {
			for (int i = 0; i < b.Length; i++) b[i] ^= key;
			return b;
		}
		public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
		public static implicit operator string(ObscuredString o) => o is null ? null : Encoding.UTF8.GetString(o.Mask((byte[])o.hidden.Clone()));
		public static bool operator ==(ObscuredString a, ObscuredString b) => (string)a == (string)b;
		public static bool operator !=(ObscuredString a, ObscuredString b) => (string)a != (string)b;
		public bool Equals(ObscuredString o) => this == o;
		public override bool Equals(object o) => o is ObscuredString x && this == x;
		public override int GetHashCode() => ((string)this).GetHashCode();
		public override string ToString() => this;
	}
}
