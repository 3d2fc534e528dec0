/*
 * Builds parameterized SQL filters for entity queries and reads query results row by row.
 * CriteriaRetrieve owns the entity type, the ORDER BY text, the row limit and the ordered
 * parameter list. Every Condition made from it resolves columns and registers values through it,
 * so placeholders @p0, @p1… follow call order. StreamContext turns the root condition's Sql() into
 * the WHERE text. QueryRows buffers a select for cursor-style reading, and Wxf collects rows built
 * column by column.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dot.StreamObject
{
	public class CriteriaRetrieve
	{
		internal Type EntityType;
		internal string Order = "";
		internal List<object> Values = new List<object>();
		private Condition _Condition;
		public int Top;

		public CriteriaRetrieve(Type objType)
		{
			EntityType = objType;
			_Condition = new Condition(this);
		}

		public Condition NewCondition()
		{
			// Always returns the same root condition, so repeated calls add to one filter; nested
			// OR groups come from Condition.NewCondition.
			return _Condition;
		}

		public void OrderBy(string column, bool ascending)
		{
			// Clauses are appended in call order: OrderBy("A", true) then OrderBy("B", false)
			// gives " ORDER BY A, B DESC".
			Order += (Order == "" ? " ORDER BY " : ", ") + Column(column) + (ascending ? "" : " DESC");
		}

		/// <summary>
		/// Accepts the bare column name or TABLE.COLUMN of a mapped property and returns the bare
		/// name; any other text throws, so only mapped columns reach the SQL.
		/// </summary>
		internal string Column(string name)
		{
			foreach (PropertyInfo p in AttributeMapping.Properties(EntityType))
			{
				AttributeMapping m = AttributeMapping.Of(p);
				if (name == m.ColumnName || name == m.TableName + "." + m.ColumnName) return m.ColumnName;
			}
			throw new ArgumentException("Unknown column " + name);
		}

		internal string Param(object value)
		{
			Values.Add(value);
			// The placeholder index is the value's position in Values, matching the p0, p1…
			// parameter names StreamContext binds.
			return "@p" + (Values.Count - 1);
		}
	}

	public class Condition
	{
		private CriteriaRetrieve _Criteria;
		private List<string> _Clauses = new List<string>();
		private List<Condition> _Groups = new List<Condition>();

		internal Condition(CriteriaRetrieve objCriteria)
		{
			_Criteria = objCriteria;
		}

		private void Add(string format, string column, string value)
		{
			_Clauses.Add(String.Format(format, _Criteria.Column(column), _Criteria.Param(value)));
		}

		public void Equals(string column, string value)
		{
			Add("{0} = {1}", column, value);
		}

		public void GreaterThan(string column, string value)
		{
			Add("{0} > {1}", column, value);
		}

		public void LessThan(string column, string value)
		{
			Add("{0} < {1}", column, value);
		}

		public void Expression(string column, string data)
		{
			if (column != "") Add("{0} LIKE '%' || {1} || '%'", column, data);
		}

		public Condition NewCondition()
		{
			Condition objCondition = new Condition(_Criteria);
			_Groups.Add(objCondition);
			return objCondition;
		}

		internal string Sql()
		{
			List<string> lstAll = new List<string>(_Clauses);
			List<string> lstAny = new List<string>();
			foreach (Condition objGroup in _Groups)
			{
				string s = objGroup.Sql();
				if (s != "") lstAny.Add("(" + s + ")");
			}
			if (lstAny.Count > 0) lstAll.Add("(" + String.Join(" OR ", lstAny) + ")");
			return String.Join(" AND ", lstAll);
		}
	}

	public class QueryRows
	{
		private StreamContext _Trans;
		private List<Ixlelin.Framework.VContexts> _Rows;
		private int _Index;
		public string CommandText = "";
		public int Top;

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		public void Open()
		{
			object[] values;
			// Parameter values are looked up in the context's Bound map by the exact command text;
			// with no entry the query runs with no parameters.
			_Trans.Bound.TryGetValue(CommandText, out values);
			_Rows = _Trans.Select(CommandText, values ?? new object[0]);
			// Rows beyond Top are dropped after the fetch; Top 0 keeps all.
			if (Top > 0 && _Rows.Count > Top) _Rows.RemoveRange(Top, _Rows.Count - Top);
			_Index = 0;
		}

		public bool EOF
		{
			get { return _Index >= _Rows.Count; }
		}

		public void MoveNext()
		{
			_Index++;
		}

		public object this[int index]
		{
			// Reads by column position on the current row, so it is valid only after Open and
			// while EOF is false.
			get { return _Rows[_Index].Items[index]; }
		}

		public void Close()
		{
			_Rows = null;
		}
	}

	public class Wxf
	{
		private Ixlelin.Framework.VContexts _Row;
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<Ixlelin.Framework.VContexts> Rows = new List<Ixlelin.Framework.VContexts>();
		public string PK_DATA = "";

		public void XDeclareStart()
		{
			Columns.Clear();
			Rows.Clear();
		}

		public void XDeclare(AttributeMapping m)
		{
			Columns.Add(m);
		}

		public void XDeclareFinal()
		{
		}

		public void AddNew()
		{
			_Row = new Ixlelin.Framework.VContexts();
		}

		public object this[string name]
		{
			set { _Row.Add(name, value); }
		}

		public void Update()
		{
			// PK_DATA is added after the row's column values, so it is the last item in the row.
			_Row.Add("PK_DATA", PK_DATA);
			Rows.Add(_Row);
		}
	}
}
