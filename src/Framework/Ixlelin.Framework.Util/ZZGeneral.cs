/*
 * Small helpers for UTF-8 Base64 encoding, config and request lookups, key=value splitting, hex
 * hashes and display conversions.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	public class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}

		public static string XRequest(string name)
		{
			// A missing request value reads as "" rather than null.
			return HttpContext.Current.Request[name] ?? "";
		}
	}

	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Values = new Dictionary<string, string>();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64;

		public Spliter(string text)
		{
			_Text = text;
		}

		public void Split()
		{
			foreach (string piece in _Text.Split(Separator))
			{
				string s = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
				int i = s.IndexOf(Separatorb);
				// Pieces without the separator are skipped and a repeated key keeps its last
				// value: "A=1|B=x=y" gives A "1" and B "x=y".
				if (i >= 0) _Values[s.Substring(0, i)] = s.Substring(i + 1);
			}
		}

		public string this[string key]
		{
			// Split must run first; unknown keys read as "".
			get { string v; return _Values.TryGetValue(key, out v) ? v : ""; }
		}
	}

	public class Util
	{
		public static bool IsNullOrEmpty(string text)
		{
			return String.IsNullOrEmpty(text);
		}
	}

	public class ZString
	{
		public static string MD5(string text)
		{
			return Hex(System.Security.Cryptography.MD5.Create(), text);
		}

		public static string ComputeHash(string text)
		{
			return Hex(SHA256.Create(), text);
		}

		private static string Hex(HashAlgorithm objHash, string text)
		{
			// Lowercase hex of the hash of the UTF-8 bytes, with no dashes: 32 characters for MD5,
			// 64 for SHA-256.
			return BitConverter.ToString(objHash.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
		}
	}

	public class XConvert
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";

		public string ToString(string value)
		{
			return value ?? "";
		}

		public string ToDateTimeString(DateTime value)
		{
			// DateTime.MinValue, the unset date, shows as ""; other dates use a year-first,
			// 24-hour format.
			return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
