/*
 * Reads and writes PlayerPrefs strings as Base64 text of their encrypted UTF-8 bytes, using one
 * fixed key in both directions.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

// 값은 AES 로 암호화해서 PlayerPrefs 에 저장
public static class SecurityPlayerPrefs {
	static readonly byte[] secretKey = Encoding.UTF8.GetBytes("VelrovoSniperKey");

	public static string GetString(string key, string defaultValue) {
		string data = PlayerPrefs.GetString(key, string.Empty);
		// An unset or empty stored value returns the default without decrypting.
		if(data == string.Empty) {
			return defaultValue;
		}
		using(Aes aes = Aes.Create()) {
			aes.Key = secretKey;
			// Stored text that is not valid Base64 or fails to decrypt throws instead of returning
			// the default.
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(data), secretKey));
		}
	}

	public static void SetString(string key, string value) {
		using(Aes aes = Aes.Create()) {
			aes.Key = secretKey;
			PlayerPrefs.SetString(key, Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(value), secretKey)));
		}
	}
}
