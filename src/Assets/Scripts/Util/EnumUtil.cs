/*
 * Parses a case-sensitive name into enum T; an unknown name throws ArgumentException.
 */
using System;

namespace Assets.Scripts.Util {
	public static class EnumUtil<T> {
		public static T Parse(string value) {
			return (T)Enum.Parse(typeof(T), value);
		}
	}
}
