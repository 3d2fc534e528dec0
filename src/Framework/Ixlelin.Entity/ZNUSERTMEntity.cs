/*
 * Maps the ZNUSERTM table to an entity whose properties StreamContext reads, writes and uses for
 * key lookups.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	public class ZNUSERTMEntity : EntityObject
	{
		public const string TABLE_NAME = "ZNUSERTM";
		/// <summary>
		/// INDEX1 holds the LOGON_ID column name, a name CriteriaRetrieve accepts for conditions
		/// and ordering.
		/// </summary>
		public const string INDEX1 = "LOGON_ID";

		/// <summary>
		/// Every property carries the same TableName because AttributeMapping.Table reads it from
		/// the first mapped property and CriteriaRetrieve matches TABLE.COLUMN against it.
		/// </summary>
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "LOGON_ID")]
		public string LOGON_ID { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "USER_NAME01")]
		public string USER_NAME01 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "PASS_CODE")]
		public string PASS_CODE { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "LOGON_MD5")]
		public string LOGON_MD5 { get; set; }
		/// <summary>
		/// An unset date stays DateTime.MinValue, which StreamContext writes as NULL; a NULL read
		/// leaves it unset.
		/// </summary>
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZADD_USER")]
		public string ZADD_USER { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZCHG_USER")]
		public string ZCHG_USER { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5 { get; set; }
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6 { get; set; }
		/// <summary>
		/// Non-nullable int: a NULL read leaves 0, and saves always write a number.
		/// </summary>
		[AttributeMapping(TableName = TABLE_NAME, ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT { get; set; }
	}
}
