/*
 * Renders form fields as HTML table rows and keeps request-scoped page state. Each component
 * subclass sets only InputType, which decides how AComponent.Render writes it, and Html encodes
 * text and attribute values. XStatus caches request values on first read so Window can echo them
 * back as hidden fields. WebPanels stores values under uid:key pairs.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Ixlelin.Framework.UI
{
	public class AComponent
	{
		protected string InputType = "text";
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public string OnBlurEvents = "";
		public int Length;
		public int Height;
		public int Decimal_Point;
		public int COLSPAN;
		public int ROWSPAN;
		public int Index;
		public bool Compulsory;
		public bool NEW_LINE;
		public bool NEW_CELL;
		public bool LINE_REVEAL;

		internal void Render(HtmlTextWriter objTextWriter)
		{
			// A hidden field writes no table row, so it takes no place in the layout.
			if (InputType == "hidden" || STATUS_CODE == "HIDDEN")
			{
				objTextWriter.Write(Html.Input("hidden", Name, Text, ""));
				return;
			}
			objTextWriter.Write("<tr><td>" + Html.E(Caption) + (Compulsory ? " *" : "") + "</td><td>");
			// A null InputType shows the encoded text only. A checkbox always submits "YES" and is
			// checked when Text is "YES". Other types add maxlength only when Length > 0.
			if (InputType == null) objTextWriter.Write(Html.E(Text));
			else if (InputType == "checkbox") objTextWriter.Write(Html.Input(InputType, Name, "YES", Text == "YES" ? " checked" : ""));
			else objTextWriter.Write(Html.Input(InputType, Name, Text, Length > 0 ? " maxlength=\"" + Length + "\"" : ""));
			objTextWriter.Write("</td></tr>");
		}
	}

	public class WebTextBox : AComponent
	{
	}

	public class WebCaption : AComponent
	{
		public WebCaption() { InputType = null; }
	}

	public class WebHideBox : AComponent
	{
		public WebHideBox() { InputType = "hidden"; }
	}

	public class WebDateBox : AComponent
	{
		public WebDateBox() { InputType = "date"; }
	}

	public class WebCheckBox : AComponent
	{
		public WebCheckBox() { InputType = "checkbox"; }
	}

	public class WebFloatBox : AComponent
	{
		public WebFloatBox() { InputType = "number"; }
	}

	internal static class Html
	{
		internal static string E(string text)
		{
			return HttpUtility.HtmlEncode(text ?? "");
		}

		internal static string Input(string type, string name, string value, string more)
		{
			// Name and value are encoded, but 'more' is written raw, so callers must pass finished
			// attribute text.
			return "<input type=\"" + type + "\" name=\"" + E(name) + "\" value=\"" + E(value) + "\"" + more + ">";
		}

		internal static string Button(string name, string value, string caption, string more)
		{
			return "<button type=\"submit\" name=\"" + E(name) + "\" value=\"" + E(value) + "\"" + more + ">" + E(caption) + "</button>";
		}
	}

	public class XForm
	{
		internal List<AComponent> Components = new List<AComponent>();
		public string UID_CODE = "";
		public string DbName = "";

		public void AddObject(AComponent objComponent)
		{
			Components.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			Components.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> lstDepends)
		{
		}
	}

	public class WebBTNS : List<VContexts>
	{
	}

	public class XStatus
	{
		private HttpRequest _Request;
		internal Dictionary<string, string> Values = new Dictionary<string, string>();

		public void OnInit(HttpContext objHttpContext)
		{
			_Request = objHttpContext.Request;
		}

		public string this[string name]
		{
			get
			{
				string v;
				// The first read copies the request value, or "" when absent, into Values; later
				// reads return the cached or assigned value.
				if (!Values.TryGetValue(name, out v)) Values[name] = v = _Request[name] ?? "";
				return v;
			}
			set { Values[name] = value ?? ""; }
		}
	}

	public class WebPanels
	{
		internal Dictionary<string, string> Values = new Dictionary<string, string>();

		public string this[string uid, string key]
		{
			// Missing keys read as ""; uid "A" with key "B" is stored as "A:B".
			get { string v; return Values.TryGetValue(uid + ":" + key, out v) ? v : ""; }
			set { Values[uid + ":" + key] = value ?? ""; }
		}

		public VContexts getVContexts(string uid, string key)
		{
			VContexts objVContexts = new VContexts();
			objVContexts.Add(key, this[uid, key]);
			return objVContexts;
		}
	}
}
