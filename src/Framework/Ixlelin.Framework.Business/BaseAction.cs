/*
 * Dispatches one web request to a page action and holds support types for business logic and
 * permission checks. ActionHandler creates the action and calls OnInit, Process and Render in that
 * order. Process reads the event text and routes it to one overridable hook. The permission
 * classes query their tables through a StreamContext the caller assigns to Trans.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.UserPanel;

namespace Ixlelin.Framework.Business
{
	public class BaseAction
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnUpdate() { }
		public virtual void OnAddNew() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		public virtual void Process()
		{
			// The appended ':' makes sure args[1] exists: "RETRIEVE:PICKUP" calls
			// OnRetrieve("PICKUP"), "SAVE" calls OnUserDef("SAVE", ""), and an empty value calls
			// OnRetrieve("").
			string[] args = (ZZEventArgs + ":").Split(':');
			switch (args[0])
			{
				case "": OnRetrieve(""); break;
				case "RETRIEVE": OnRetrieve(args[1]); break;
				case "ADDNEW": OnAddNew(); break;
				case "UPDATE": OnUpdate(); break;
				case "DELETE": OnDelete(); break;
				case "DEFAULT": OnDefault(); break;
				default: OnUserDef(args[0], args[1]); break;
			}
		}
	}

	public class ActionHandler : IHttpHandler
	{
		public bool IsReusable
		{
			// ASP.NET does not reuse this handler instance across requests.
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			BaseAction objAction = new UID02210BUI();
			objHttpContext.Response.ContentType = "text/html";
			objAction.OnInit(objHttpContext);
			objAction.Process();
			objAction.Render(new HtmlTextWriter(objHttpContext.Response.Output));
		}
	}

	public class BLogic
	{
		public string UID_CODE;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
		public StreamContext Trans;

		public BLogic()
		{
			// Drops the last character of the runtime class name, so a subclass named FooL gets
			// UID_CODE "Foo"; a one-character name gives "".
			UID_CODE = GetType().Name.Substring(0, GetType().Name.Length - 1);
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public int Top;
		public XData Data = new XData();
	}

	public class XData : System.Collections.Generic.Dictionary<string, string>
	{
		public new string this[string key]
		{
			// Missing keys read as null instead of throwing.
			get { string v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}

	public class ZZDocsPermission
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";

		public bool AccessRight(string uid, string logonId, string right)
		{
			// True when at least one matching row exists, whatever its value.
			return Trans.Scalar("SELECT 1 FROM ZZDOCSPERMISSION WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logonId, right) != null;
		}
	}

	public class ZZDataPermission
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string TABLE_NAME = "";
		public string ZZLOGON_ID = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			System.Collections.Generic.List<VContexts> lstRows = Trans.Select("SELECT * FROM ZZDATAPERMISSION WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
			// Only the first matching row is kept; no match gives an empty set, under which
			// AccessCondition adds nothing.
			ACCESS_AUTH = lstRows.Count > 0 ? lstRows[0] : new VContexts();
		}

		public void AccessCondition(Condition objCondition)
		{
			for (int i = 1; i <= 6; i++)
			{
				string code = ACCESS_AUTH.getValue("SECURITY_CODE" + i);
				// Each non-empty SECURITY_CODEn value adds an equality on ZSECURITY_CODEn, so all
				// present codes must match; absent columns read as "" and are skipped.
				if (code != "") objCondition.Equals("ZSECURITY_CODE" + i, code);
			}
		}

		public void UpdateCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}
	}
}
