/*
 * Runs PostgreSQL commands for the entity layer and maps rows to and from EntityObject properties
 * through AttributeMapping. Every query goes through Run, which opens the connection on first use,
 * starts a transaction when Writeable, and binds positional values as @p0, @p1…. Afterward Run
 * closes the connection unless a transaction is open. Select turns rows into VContexts; the entity
 * methods build SQL from the mapped columns and from primary keys read from the catalog once per
 * table. A writeable context holds its transaction until Commit or RollBack and its connection
 * until Close.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Ixlelin.Framework;
using Npgsql;

namespace Dot.StreamObject
{
	public class StreamContext
	{
		private string _ConnectionString;
		private NpgsqlConnection _Connection;
		private NpgsqlTransaction _Transaction;
		private Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();
		internal Dictionary<string, object[]> Bound = new Dictionary<string, object[]>();
		public bool Writeable;

		public StreamContext(string dbName)
		{
			// The name must exist in the config connectionStrings section; the connection is not
			// opened here.
			_ConnectionString = ConfigurationManager.ConnectionStrings[dbName].ConnectionString;
		}

		private T Run<T>(string sql, object[] values, Func<NpgsqlCommand, T> work)
		{
			if (_Connection == null)
			{
				_Connection = new NpgsqlConnection(_ConnectionString);
				_Connection.Open();
			}
			// The transaction starts on the first command and spans every later command until
			// Commit or RollBack.
			if (Writeable && _Transaction == null) _Transaction = _Connection.BeginTransaction();
			try
			{
				using (NpgsqlCommand objCommand = new NpgsqlCommand(sql, _Connection, _Transaction))
				{
					for (int i = 0; i < values.Length; i++)
					{
						object v = values[i];
						// DateTime.MinValue stands for no date and is written as NULL, the same as
						// null.
						if (v == null || (v is DateTime && (DateTime)v == DateTime.MinValue)) v = DBNull.Value;
						// Names p0, p1… line up with the @pN placeholders built elsewhere, so
						// values must be in placeholder order.
						objCommand.Parameters.AddWithValue("p" + i, v);
					}
					return work(objCommand);
				}
			}
			finally
			{
				// Without a transaction the connection is closed after every command, even on
				// failure; with one it stays open for the next command.
				if (_Transaction == null) Close();
			}
		}

		internal List<VContexts> Select(string sql, params object[] values)
		{
			return Run(sql, values, delegate(NpgsqlCommand objCommand)
			{
				List<VContexts> lstRows = new List<VContexts>();
				using (NpgsqlDataReader objReader = objCommand.ExecuteReader())
				{
					while (objReader.Read())
					{
						VContexts objRow = new VContexts();
						for (int i = 0; i < objReader.FieldCount; i++)
						{
							// Column names become VContexts keys and database NULL becomes null,
							// so getValue returns "" for it.
							objRow.Add(objReader.GetName(i), objReader.IsDBNull(i) ? null : objReader.GetValue(i));
						}
						lstRows.Add(objRow);
					}
				}
				return lstRows;
			});
		}

		internal string Scalar(string sql, params object[] values)
		{
			List<VContexts> lstRows = Select(sql, values);
			// Returns null when there are no rows and "" when the first cell is NULL, so callers
			// can tell a missing row from an empty value.
			return lstRows.Count > 0 ? Convert.ToString(lstRows[0].Items[0]) : null;
		}

		private int Execute(string sql, List<object> values)
		{
			return Run(sql, values.ToArray(), delegate(NpgsqlCommand objCommand) { return objCommand.ExecuteNonQuery(); });
		}

		internal List<string> PrimaryKeys(string table)
		{
			if (!_Keys.ContainsKey(table))
			{
				_Keys[table] = new List<string>();
				// Asks the catalog for the columns of the table's primary-key index; names are
				// upper-cased and cached per table for the life of this context.
				foreach (VContexts objRow in Select("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) WHERE i.indisprimary AND i.indrelid = to_regclass(@p0)", table))
				{
					_Keys[table].Add(objRow.getValue("attname").ToUpper());
				}
			}
			return _Keys[table];
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
		{
			return Retrieve(objCriteria).ConvertAll(delegate(EntityObject o) { return (T)o; });
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			List<EntityObject> lstEntity = Retrieve(objCriteria);
			return lstEntity.Count > 0 ? lstEntity[0] : null;
		}

		public void RetrieveEntity(EntityObject objEntity)
		{
			List<object> lstValues = new List<object>();
			List<VContexts> lstRows = Select("SELECT * FROM " + AttributeMapping.Table(objEntity.GetType()) + KeyWhere(objEntity, lstValues), lstValues.ToArray());
			if (lstRows.Count > 0) Fill(objEntity, lstRows[0]);
		}

		public void SaveChanges(EntityObject objEntity)
		{
			List<object> lstValues = new List<object>();
			List<string> lstColumns = new List<string>();
			foreach (PropertyInfo p in AttributeMapping.Properties(objEntity.GetType()))
			{
				lstColumns.Add(AttributeMapping.Of(p).ColumnName);
				lstValues.Add(p.GetValue(objEntity, null));
			}
			string table = AttributeMapping.Table(objEntity.GetType());
			if (objEntity.Verified)
			{
				// SET uses @p0…@pN-1 for the N mapped columns, and KeyWhere appends the key values
				// after them: with three columns and one key the WHERE reads KEY = @p3.
				Execute("UPDATE " + table + " SET " + String.Join(", ", lstColumns.ConvertAll(delegate(string c) { return c + " = @p" + lstColumns.IndexOf(c); })) + KeyWhere(objEntity, lstValues), lstValues);
			}
			else
			{
				Execute("INSERT INTO " + table + " (" + String.Join(", ", lstColumns) + ") VALUES (" + String.Join(", ", lstColumns.ConvertAll(delegate(string c) { return "@p" + lstColumns.IndexOf(c); })) + ")", lstValues);
			}
			// After a successful insert, the next save of the same object becomes an update.
			objEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			List<object> lstValues = new List<object>();
			Execute("DELETE FROM " + AttributeMapping.Table(objEntity.GetType()) + KeyWhere(objEntity, lstValues), lstValues);
		}

		private string KeyWhere(EntityObject objEntity, List<object> lstValues)
		{
			List<string> lstWhere = new List<string>();
			List<string> lstKeys = PrimaryKeys(AttributeMapping.Table(objEntity.GetType()));
			foreach (PropertyInfo p in AttributeMapping.Properties(objEntity.GetType()))
			{
				if (lstKeys.Contains(AttributeMapping.Of(p).ColumnName.ToUpper()))
				{
					// Numbering continues from the values already in the list, which lets the key
					// values follow the SET values in SaveChanges.
					lstWhere.Add(AttributeMapping.Of(p).ColumnName + " = @p" + lstValues.Count);
					lstValues.Add(p.GetValue(objEntity, null));
				}
			}
			return " WHERE " + String.Join(" AND ", lstWhere);
		}

		private List<EntityObject> Retrieve(CriteriaRetrieve objCriteria)
		{
			string where = objCriteria.NewCondition().Sql();
			List<EntityObject> lstEntity = new List<EntityObject>();
			// WHERE is left out when the condition is empty, and Top > 0 adds LIMIT.
			foreach (VContexts objRow in Select("SELECT * FROM " + AttributeMapping.Table(objCriteria.EntityType) + (where == "" ? "" : " WHERE " + where) + objCriteria.Order + (objCriteria.Top > 0 ? " LIMIT " + objCriteria.Top : ""), objCriteria.Values.ToArray()))
			{
				lstEntity.Add(Fill((EntityObject)Activator.CreateInstance(objCriteria.EntityType), objRow));
			}
			return lstEntity;
		}

		private static EntityObject Fill(EntityObject objEntity, VContexts objRow)
		{
			foreach (PropertyInfo p in AttributeMapping.Properties(objEntity.GetType()))
			{
				object v = objRow[AttributeMapping.Of(p).ColumnName];
				// NULL cells leave the property at its current value; other cells are converted to
				// the property type with Convert.ChangeType.
				if (v != null) p.SetValue(objEntity, Convert.ChangeType(v, p.PropertyType), null);
			}
			objEntity.Verified = true;
			return objEntity;
		}

		public void Commit()
		{
			if (_Transaction != null) _Transaction.Commit();
			_Transaction = null;
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		public void Close()
		{
			if (_Connection != null) _Connection.Dispose();
			_Connection = null;
			_Transaction = null;
		}
	}
}
