/*
 * Holds row data as VContexts, along with the lookups that read configuration tables into it.
 * VContexts keeps values both by case-insensitive name and in add order, so rows can be read by
 * column name or by position. The query helpers run through an assigned Trans, except ZZCaptions
 * and XLiveManagement, which open their own StreamContext from DbName.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.UI;

namespace Ixlelin.Framework
{
	public class VContexts
	{
		private Dictionary<string, object> _Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		internal List<object> Items = new List<object>();

		internal void Add(string name, object value)
		{
			_Values[name] = value;
			// Re-adding a name overwrites the named value but appends to Items again, so positions
			// follow every Add call.
			Items.Add(value);
		}

		internal object this[string name]
		{
			get { object v; _Values.TryGetValue(name, out v); return v; }
		}

		public string getValue(string name)
		{
			// Missing names and null values both give "", since Convert.ToString returns "" for
			// null.
			return Convert.ToString(this[name]);
		}

		public int getInteger(string name)
		{
			int i;
			// Non-numeric or missing values give 0.
			Int32.TryParse(getValue(name), out i);
			return i;
		}

		public bool getBoolean(string name)
		{
			// Only the exact uppercase "YES" is true.
			return getValue(name) == "YES";
		}
	}

	public class ZZCaptions
	{
		private Dictionary<string, string> _Captions = new Dictionary<string, string>();
		public string DbName = "";

		public void LoadCaption()
		{
			foreach (VContexts objRow in new StreamContext(DbName).Select("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTIONS"))
			{
				_Captions[objRow.getValue("UID_CODE") + "." + objRow.getValue("LABEL_ID")] = objRow.getValue("CAPTION");
			}
		}

		public string Caption(string uid, string labelId)
		{
			string caption;
			// An unknown uid and label pair falls back to the label id itself.
			return _Captions.TryGetValue(uid + "." + labelId, out caption) ? caption : labelId;
		}
	}

	public class ZZSetting
	{
		public StreamContext Trans;
		public string ZZLOGON_ID = "";

		public bool getBoolean(string code, string defaultValue)
		{
			// A missing setting uses defaultValue; a NULL value reads as "" and so is false.
			return (Trans.Scalar("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code) ?? defaultValue) == "YES";
		}
	}

	public class ZZDefault
	{
		public string UID_CODE = "";
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
		public StreamContext Trans;

		public string getDefault(string column, string current)
		{
			// A non-empty current value always wins; the table is read only when current is null
			// or empty, and no row returns current unchanged.
			if (!String.IsNullOrEmpty(current)) return current;
			return Trans.Scalar("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column) ?? current;
		}
	}

	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string liveBlock]
		{
			get
			{
				// Each read queries the database again; an unknown block gives an empty set whose
				// getValue calls return "".
				List<VContexts> lstRows = new StreamContext(DbName).Select("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", liveBlock);
				return lstRows.Count > 0 ? lstRows[0] : new VContexts();
			}
		}
	}

	public class ZZCOLUMN
	{
		public StreamContext Trans;
		public bool PK_COLUMN_BIT;

		public void getDefault(string table, string column)
		{
			// Compares upper-cased, since PrimaryKeys stores upper-case names; results come from
			// the per-table cache in Trans.
			PK_COLUMN_BIT = Trans.PrimaryKeys(table).Contains(column.ToUpper());
		}
	}

	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = Trans.Select("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	public class ZZBTNS
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string DATA_STATUS_CODE = "";
		public StreamContext Trans;
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			// Each ';'-separated code is queried in turn and its buttons appended in that order;
			// an empty BTNS_CODE still runs one query with "".
			foreach (string code in BTNS_CODE.Split(';'))
			{
				XWebBTNS.AddRange(Trans.Select("SELECT BTN_CODE, BTN_NAME FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", code));
			}
		}
	}

	public class dbToolbar : ZZBTNS
	{
	}

	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels;

		public void Create()
		{
			Panels = new WebPanels();
		}
	}

	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> Depends = new List<VContexts>();

		public void Process()
		{
		}
	}

	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	public class ZZHDKeyLib
	{
		public StreamContext Trans;
	}
}
