/*
 * Builds the page shell and a data grid for one request. In OnInit, Window copies posted values
 * into its form components, lookup and panels. Render then writes one POST form holding state as
 * hidden fields, the components, the toolbar buttons and, when registered, the grid. WebLookup and
 * WebCellsPanel register themselves in HttpContext.Items keyed by their type, which is how Window
 * finds them; a later registration replaces an earlier one. WebCellsPanel.Process runs the grid
 * query and fills a Wxf with rows keyed by their primary-key values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	public class WebOption
	{
		/// <summary>
		/// Each entry is {value, caption}, and entry order is the drop-down order.
		/// </summary>
		internal List<string[]> Options = new List<string[]>();
		public string Name = "";
		public string Text = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";

		public void Add(string value, string caption)
		{
			Options.Add(new string[] { value, caption });
		}
	}

	public class WebLookup
	{
		internal const string NAME = "Txt_Quick_Data";
		private WebOption _XWebOption;
		public string Text = "";
		public string UGET_CODE = "";
		public string DbName = "";
		public StreamContext Trans;

		public WebOption XWebOption
		{
			get { return _XWebOption; }
			set
			{
				_XWebOption = value;
				// Registers this lookup for the current request so Window.OnInit and Render can
				// find it.
				HttpContext.Current.Items[typeof(WebLookup)] = this;
			}
		}
	}

	public class Window
	{
		private HttpContext _Context;
		private WebPanels _Panels;
		private XForm _Form;
		private WebBTNS _ToolBar = new WebBTNS();
		public StreamContext Trans;
		public string DbName = "";
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string UID_CODE = "";
		public string Template = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public XStatus WindowsStatus;
		public List<LogisticException> Exceptions = new List<LogisticException>();

		public void AddPanels(WebPanels objPanels)
		{
			_Panels = objPanels;
		}

		public void AddWebForm(XForm objForm)
		{
			_Form = objForm;
		}

		public void AddToolBar(WebBTNS objBTNS)
		{
			_ToolBar = objBTNS;
		}

		/// <summary>
		/// AddWebForm and AddPanels must be called first, since both are read here.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			_Context = objHttpContext;
			HttpRequest objRequest = objHttpContext.Request;
			foreach (AComponent objComponent in _Form.Components)
			{
				// Components keep their current Text when the request has no field of that name.
				if (objRequest[objComponent.Name] != null) objComponent.Text = objRequest[objComponent.Name];
			}
			WebLookup objLookup = (WebLookup)objHttpContext.Items[typeof(WebLookup)];
			if (objLookup != null)
			{
				objLookup.Text = objRequest[WebLookup.NAME] ?? "";
				// Both lookup values fall back to "" when absent from the request.
				objLookup.XWebOption.Text = objRequest[objLookup.XWebOption.Name] ?? "";
			}
			foreach (NameValueCollection objValues in new NameValueCollection[] { objRequest.QueryString, objRequest.Form })
			{
				foreach (string key in objValues.AllKeys)
				{
					// Keys prefixed ZZPanel: lose the 8-character prefix. Form values are read
					// after query-string values, so a key in both keeps the form value.
					if (key != null && key.StartsWith("ZZPanel:")) _Panels.Values[key.Substring(8)] = objValues[key];
				}
			}
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			string path = _Context.Request.Path;
			// Marks the next post as a postback; it is written out with the other status entries
			// below.
			WindowsStatus["IsPostBack"] = "1";
			objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Html.E(UID_CODE) + "</title></head><body><form method=\"post\" action=\"" + Html.E(path) + "\">");
			foreach (KeyValuePair<string, string> objStatus in WindowsStatus.Values)
			{
				// Event keys are not echoed, so an event fires only from the button or URL that
				// posted it, not on every later post.
				if (objStatus.Key != "ZZEventArgs" && objStatus.Key != "ZZEventOpts") objTextWriter.Write(Html.Input("hidden", objStatus.Key, objStatus.Value, ""));
			}
			foreach (KeyValuePair<string, string> objPanel in _Panels.Values)
			{
				// Panel values round-trip under their ZZPanel: name, which OnInit reads back.
				objTextWriter.Write(Html.Input("hidden", "ZZPanel:" + objPanel.Key, objPanel.Value, ""));
			}
			foreach (LogisticException objException in Exceptions)
			{
				objTextWriter.Write("<p class=\"ZZException\">" + Html.E(objException.Name + " " + objException.Logistic) + "</p>");
			}
			objTextWriter.Write("<table>");
			foreach (AComponent objComponent in _Form.Components) objComponent.Render(objTextWriter);
			objTextWriter.Write("</table><p>");
			foreach (VContexts objButton in _ToolBar)
			{
				// Each toolbar button submits ZZEventArgs with its BTN_CODE, which
				// BaseAction.Process routes to a hook.
				objTextWriter.Write(Html.Button("ZZEventArgs", objButton.getValue("BTN_CODE"), objButton.getValue("BTN_NAME"), ""));
			}
			objTextWriter.Write("</p>");
			WebCellsPanel objCells = (WebCellsPanel)_Context.Items[typeof(WebCellsPanel)];
			// The grid is drawn only if a WebCellsPanel registered itself in OnInit and IsRender
			// is set.
			if (objCells != null && objCells.IsRender) objCells.Render(objTextWriter, (WebLookup)_Context.Items[typeof(WebLookup)], path);
			objTextWriter.Write("</form></body></html>");
		}
	}

	public class WebCellsPanel
	{
		private List<string[]> _Clauses = new List<string[]>();
		private Wxf _Wxf = new Wxf();
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string ZZMUKI_EDITION = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public bool IsRender;
		public bool WxfLook_Up;
		public int PageSize;
		public StreamContext Trans;
		public VContexts VIEW_STATUS;

		public void OnInit(HttpContext objHttpContext)
		{
			objHttpContext.Items[typeof(WebCellsPanel)] = this;
		}

		public void AddSimpleWhereClause(string table, string column, string value)
		{
			_Clauses.Add(new string[] { "=", table + "." + column, value });
		}

		public void AddXWhereClause(string kind, string columns, string value)
		{
			_Clauses.Add(new string[] { kind, columns, value });
		}

		public void Process()
		{
			ZZSQLStatement oStatement = new ZZSQLStatement();
			oStatement.Trans = Trans;
			oStatement.UID_CODE = UID_CODE;
			// PageSize is passed as the statement's limit; QueryRows.Top stays 0, so all returned
			// rows are kept.
			oStatement.Restrict = PageSize;
			oStatement.Process(USQL_CODE);
			ZZQLite oZZQLite = oStatement.oZZQLite;
			// Clauses collected by AddSimpleWhereClause and AddXWhereClause are added in order
			// before Make is called and SQLStatement is read.
			foreach (string[] clause in _Clauses) oZZQLite.AddXWhereClause(clause[0], clause[1], clause[2]);
			oZZQLite.Make();
			QueryRows oRows = new QueryRows(Trans);
			oRows.CommandText = oZZQLite.SQLStatement;
			oRows.Open();
			ZZCOLUMN oCol = new ZZCOLUMN();
			oCol.Trans = Trans;
			_Wxf.XDeclareStart();
			_Wxf.Columns.AddRange(oZZQLite.AttributeMappings);
			for (; !oRows.EOF; oRows.MoveNext())
			{
				_Wxf.AddNew();
				List<string> lstKeys = new List<string>();
				for (int i = 0; i < _Wxf.Columns.Count; i++)
				{
					AttributeMapping m = _Wxf.Columns[i];
					// Values are matched to columns by position, so the query's column order must
					// match the AttributeMappings order.
					_Wxf[m.Name] = oRows[i];
					oCol.getDefault(m.TableName, m.ColumnName);
					// Each primary-key cell becomes Base64 of "COLUMN=value", and the parts are
					// joined with '|', the form a Spliter with DecodeBase64 set reads back.
					if (oCol.PK_COLUMN_BIT) lstKeys.Add(ZZGeneral.Base64Encoder(m.ColumnName + "=" + oRows[i]));
				}
				_Wxf.PK_DATA = String.Join("|", lstKeys);
				_Wxf.Update();
			}
			oRows.Close();
		}

		internal void Render(HtmlTextWriter objTextWriter, WebLookup objLookup, string path)
		{
			if (WxfLook_Up && objLookup != null)
			{
				WebOption objOption = objLookup.XWebOption;
				// A hidden lookup option posts the first option's value and needs at least one
				// option.
				if (objOption.STATUS_CODE == "HIDDEN") objTextWriter.Write(Html.Input("hidden", objOption.Name, objOption.Options[0][0], ""));
				else
				{
					objTextWriter.Write("<select name=\"" + Html.E(objOption.Name) + "\">");
					foreach (string[] option in objOption.Options)
					{
						objTextWriter.Write("<option value=\"" + Html.E(option[0]) + "\"" + (option[0] == objOption.Text ? " selected" : "") + ">" + Html.E(option[1]) + "</option>");
					}
					objTextWriter.Write("</select>");
				}
				// The LOOKUP button posts RETRIEVE:LOOKUP, which is routed to
				// OnRetrieve("LOOKUP").
				objTextWriter.Write(Html.Input("text", WebLookup.NAME, objLookup.Text, "") + Html.Button("ZZEventArgs", "RETRIEVE:LOOKUP", "LOOKUP", ""));
			}
			objTextWriter.Write("<table id=\"" + Html.E(Name) + "\"><tr><th></th>");
			foreach (AttributeMapping m in _Wxf.Columns) objTextWriter.Write("<th>" + Html.E(m.Name) + "</th>");
			objTextWriter.Write("<th></th></tr>");
			foreach (VContexts objRow in _Wxf.Rows)
			{
				string key = objRow.getValue("PK_DATA");
				// The row whose key equals Pointer_Value gets a '*' marker.
				objTextWriter.Write("<tr><td>" + (key == Pointer_Value ? "*" : "") + "</td>");
				foreach (AttributeMapping m in _Wxf.Columns) objTextWriter.Write("<td>" + Html.E(objRow.getValue(m.Name)) + "</td>");
				// formaction posts to the same path with RETRIEVE:PICKUP and the URL-encoded row
				// key as ZZEventOpts in the query string.
				objTextWriter.Write("<td>" + Html.Button("", "", "PICKUP", " formaction=\"" + Html.E(path + "?ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + HttpUtility.UrlEncode(key)) + "\"") + "</td></tr>");
			}
			objTextWriter.Write("</table>");
		}
	}
}
