/*
 * Builds a parameterised SELECT from column mappings stored under a statement code. Process must
 * run first: it loads the mappings in ordinal order into a fresh ZZQLite. AddXWhereClause calls
 * then add filters, and Make assembles the SQL text and registers the collected values against it
 * in the transaction's Bound map.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	public class ZZSQLStatement
	{
		public StreamContext Trans;
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public int Restrict;
		public ZZQLite oZZQLite;

		public void Process(string usqlCode)
		{
			oZZQLite = new ZZQLite(Trans, Restrict);
			foreach (VContexts objRow in Trans.Select("SELECT TABLE_NAME, COLUMN_NAME FROM ZZSQLSTATEMENT WHERE USQL_CODE = @p0 ORDER BY ORDINAL", usqlCode))
			{
				AttributeMapping m = new AttributeMapping();
				m.TableName = objRow.getValue("TABLE_NAME");
				m.ColumnName = objRow.getValue("COLUMN_NAME");
				m.Name = m.ColumnName;
				oZZQLite.AttributeMappings.Add(m);
			}
		}
	}

	public class ZZQLite
	{
		private StreamContext _Trans;
		private int _Restrict;
		private List<string> _Where = new List<string>();
		private List<object> _Values = new List<object>();
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";

		internal ZZQLite(StreamContext objTrans, int restrict)
		{
			_Trans = objTrans;
			_Restrict = restrict;
		}

		public void AddXWhereClause(string kind, string columns, string value)
		{
			if (String.IsNullOrEmpty(columns) || String.IsNullOrEmpty(value)) return;
			// Every part of one clause shares this single parameter, whose index equals the number
			// of values already added, so the first accepted clause binds @p0.
			string p = "@p" + _Values.Count;
			List<string> lstParts = new List<string>();
			foreach (string name in columns.Split(';'))
			{
				foreach (AttributeMapping m in AttributeMappings)
				{
					// A requested name matches either a bare column or a table-qualified column.
					if (name == m.ColumnName || name == m.TableName + "." + m.ColumnName)
					{
						lstParts.Add(m.TableName + "." + m.ColumnName + (kind == "=" ? " = " + p : " LIKE '%' || " + p + " || '%'"));
					}
				}
			}
			// Names that match no mapping add neither a clause nor a value, so parameter numbers
			// stay contiguous.
			if (lstParts.Count == 0) return;
			_Values.Add(value);
			// For example, columns "A;T.B" with kind ZZLOOKUP_ANY_COLUMN give "(T.A LIKE ... OR
			// T.B LIKE ...)"; any other kind joins the parts with AND.
			_Where.Add("(" + String.Join(kind == "ZZLOOKUP_ANY_COLUMN" ? " OR " : " AND ", lstParts) + ")");
		}

		public void Make()
		{
			// At least one mapping is needed, because the FROM table comes from the first one;
			// separate clauses are ANDed together.
			SQLStatement = "SELECT " + String.Join(", ", AttributeMappings.ConvertAll(delegate(AttributeMapping m) { return m.TableName + "." + m.ColumnName; }))
				+ " FROM " + AttributeMappings[0].TableName + (_Where.Count > 0 ? " WHERE " + String.Join(" AND ", _Where) : "")
				+ " ORDER BY 1" + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			// The values are keyed by the finished SQL text.
			_Trans.Bound[SQLStatement] = _Values.ToArray();
		}
	}
}
