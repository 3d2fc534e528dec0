/*
 * Declares the base entity type, the property attribute mapping entity properties to table
 * columns, an exception carrying a name and message pair, and stderr logging.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dot.StreamObject
{
	public class EntityObject
	{
		/// <summary>
		/// Set after a load or save; SaveChanges uses it to choose UPDATE over INSERT.
		/// </summary>
		public bool Verified;
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName = "";
		public string ColumnName = "";
		public string Name = "";

		internal static AttributeMapping Of(PropertyInfo p)
		{
			return (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
		}

		internal static List<PropertyInfo> Properties(Type objType)
		{
			return new List<PropertyInfo>(objType.GetProperties()).FindAll(delegate(PropertyInfo p) { return Of(p) != null; });
		}

		internal static string Table(Type objType)
		{
			// The table comes from the first mapped property; a type with no mapped property fails
			// on the empty list index.
			return Of(Properties(objType)[0]).TableName;
		}
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic)
		{
			Name = name;
			Logistic = logistic;
			Refx = refx;
		}
	}

	public static class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;

		public static void Debug(string file, string text)
		{
			if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " DEBUG " + text);
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine(file + " ERROR " + error);
		}
	}
}
