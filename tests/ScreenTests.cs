/*
 * Runs end-to-end tests of a user-maintenance screen by hosting the tests folder as an ASP.NET
 * application in a separate app domain and sending requests into it. Host lives in that domain,
 * and ScreenTests.Web creates it once. Both test classes send query strings through Page, which
 * renders the handler's HTML into a string, and run SQL through Sql using the connection string
 * configured there. Each test class constructor calls Reset to reload the seed script, and test
 * parallelization is turned off so tests sharing one database and one host never interleave.
 * Assertions read the HTML with regexes: Field takes a named input's value, and Errors joins the
 * ZZException texts.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Hosts tests/ as an ASP.NET application (its Web.config registers the handler and names the test database).
public class Host : MarshalByRefObject
{
	/// <summary>
	/// Builds a request for UserPanel.axd with the given query string and a StringWriter as its
	/// output. After ProcessRequest returns, the writer holds the rendered page.
	/// </summary>
	public string Page(string query)
	{
		StringWriter w = new StringWriter();
		HttpRuntime.ProcessRequest(new SimpleWorkerRequest("UserPanel.axd", query, w));
		return w.ToString();
	}

	public string Sql(string sql)
	{
		// Reads the connection string named Ixlelin from the hosting domain's configuration.
		// ExecuteScalar yields the first column of the first row, and Convert.ToString turns a
		// null or DBNull result into "". Booleans come back as "True" or "False", which is why
		// tests compare against "True".
		using (NpgsqlConnection c = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Ixlelin"].ConnectionString))
		{
			c.Open();
			return Convert.ToString(new NpgsqlCommand(sql, c).ExecuteScalar());
		}
	}

	/// <summary>
	/// The delegate crosses into the host's domain and is invoked there, where the web
	/// configuration and the application's types are loaded.
	/// </summary>
	public string Run(Func<string> f)
	{
		return f();
	}

	/// <summary>
	/// A null lease makes the remoting proxy live indefinitely, so the static Web proxy stays
	/// usable across the whole test run.
	/// </summary>
	public override object InitializeLifetimeService()
	{
		return null;
	}
}

public class ScreenTests
{
	/// <summary>
	/// Static readonly, so a single host serves every test. The physical root is the parent of the
	/// test binaries' directory, mapped to the virtual root "/".
	/// </summary>
	internal static readonly Host Web = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")));

	/// <summary>
	/// A post-back for USER01 named "Demo User", where "+" decodes to a space. The trailing "&amp;"
	/// lets callers append event fields directly.
	/// </summary>
	const string Form = "ZZLiveBlock=DEMO-BLOCK-01&IsPostBack=1&Txt_ZNUSERTM_LOGON_ID=USER01&Txt_ZNUSERTM_USER_NAME01=Demo+User&";

	public ScreenTests()
	{
		Reset();
	}

	/// <summary>
	/// Runs the whole seed script as one command, so every test starts from the same rows and
	/// permissions.
	/// </summary>
	internal static void Reset()
	{
		Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../sql/data.sql")));
	}

	internal static string Sql(string sql)
	{
		return Web.Sql(sql);
	}

	internal static string Page(string query)
	{
		return Web.Page(query);
	}

	static string Post(string fields)
	{
		return Page(Form + fields);
	}

	/// <summary>
	/// Values are concatenated without URL-encoding, so callers pass plain tokens only.
	/// </summary>
	static string Password(string old, string pwd, string conf)
	{
		return Post("ZZEventArgs=UPDATE&Txt_VARIABLE_PWD_DATA_OLD=" + old + "&Txt_VARIABLE_PWD_DATA_NEW=" + pwd + "&Txt_VARIABLE_CONF_PWD_DATA=" + conf);
	}

	/// <summary>
	/// Expects the name attribute immediately followed by value. A failed match yields "", so tests
	/// also use "" to assert that a field is absent or empty.
	/// </summary>
	internal static string Field(string html, string name)
	{
		return Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
	}

	internal static string Errors(string html)
	{
		// Returns the error texts comma-joined in page order, or "" when the page shows none.
		return String.Join(",", Regex.Matches(html, "ZZException\">([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void FirstLoadShowsTheUserFormToolbarLookupAndList()
	{
		// Without IsPostBack this is a first load. The list marks the current row (USER01) with
		// "*" in its first cell.
		string html = Page("ZZLiveBlock=DEMO-BLOCK-01");
		Assert.Single(Regex.Matches(html, "<form ").Cast<Match>());
		Assert.Equal("USER01", Field(html, "Txt_ZNUSERTM_LOGON_ID"));
		Assert.Equal("Demo User", Field(html, "Txt_ZNUSERTM_USER_NAME01"));
		foreach (string f in new[] { "Txt_VARIABLE_PWD_DATA_OLD", "Txt_VARIABLE_PWD_DATA_NEW", "Txt_VARIABLE_CONF_PWD_DATA" }) Assert.Contains("name=\"" + f + "\"", html);
		foreach (string c in new[] { "User ID", "Old Password *", "Confirm Password *", "Security Code 6", "Changed By" }) Assert.Contains("<td>" + c + "</td>", html);
		Assert.Contains("<input type=\"hidden\" name=\"Txt_DATA_VFS_UXDIR_CODE\"", html);
		Assert.Contains("name=\"ZZEventArgs\" value=\"UPDATE\">Update<", html);
		Assert.Equal("ZZLOOKUP_ANY_COLUMN", Field(html, "Txt_Quick_Field"));
		Assert.Contains("name=\"Txt_Quick_Data\"", html);
		Assert.Contains("<td>*</td><td>USER01</td><td>Demo User</td>", html);
		Assert.Contains("<td></td><td>USER02</td><td>Second User</td>", html);
		Assert.Equal("DEMO-BLOCK-01", Field(html, "ZZLiveBlock"));
		Assert.Equal("1", Field(html, "IsPostBack"));
		Assert.Equal("", Errors(html));
	}

	[Fact]
	public void UnknownLiveBlockShowsNotAccessRight()
	{
		string html = Page("ZZLiveBlock=NO-SUCH-BLOCK");
		// An unknown block is refused, and no record is loaded.
		Assert.Equal("UID02210B NotAccessRight", Errors(html));
		Assert.Equal("", Field(html, "Txt_ZNUSERTM_LOGON_ID"));
	}

	[Fact]
	public void ChangePasswordStoresTheNewHashes()
	{
		string html = Password("demo1234", "new5678", "new5678");
		Assert.Equal("", Errors(html));
		Assert.Equal("USER01", Field(html, "Txt_ZNUSERTM_LOGON_ID"));
		// Checks both stored hashes: an md5 of "password|LOGON_ID", and a sha256 of the password's
		// hex sha256 joined with "-" and the lower-cased logon id. It also checks that the change
		// user and change date were stamped.
		Assert.Equal("True", Sql("SELECT pass_code = md5('new5678|USER01') AND logon_md5 = encode(sha256(convert_to(encode(sha256('new5678'::bytea), 'hex') || '-user01', 'UTF8')), 'hex') AND zchg_user = 'USER01' AND zchg_date IS NOT NULL FROM znusertm WHERE logon_id = 'USER01'"));
		// The old password is now "new5678", so "demo1234" is refused. The next call succeeds with
		// the new one.
		Assert.Equal("PASS_CODE Invalid", Errors(Password("demo1234", "a", "a")));
		Assert.Equal("", Errors(Password("new5678", "b", "b")));
	}

	[Fact]
	public void ChangePasswordRefusalsSaveNothing()
	{
		Assert.Equal("PWD_DATA_NEW DataMiss", Errors(Password("demo1234", "", "x")));
		Assert.Equal("PASS_CODE NotMatch", Errors(Password("demo1234", "x", "y")));
		Assert.Equal("PASS_CODE Invalid", Errors(Password("wrong", "x", "x")));
		// Posting the same update as USER02 is reported as not found.
		Assert.Equal("LOGON_ID DataNotFd", Errors(Page(Form.Replace("USER01", "USER02") + "ZZEventArgs=UPDATE&Txt_VARIABLE_PWD_DATA_OLD=demo1234&Txt_VARIABLE_PWD_DATA_NEW=x&Txt_VARIABLE_CONF_PWD_DATA=x")));
		Sql("DELETE FROM zzdocspermission WHERE right_code = 'UPDATE'");
		// Removing the UPDATE document right refuses the change before anything else.
		Assert.Equal("UID02210B NotUpdateRight", Errors(Password("demo1234", "x", "x")));
		// Confirms that none of the refused attempts touched USER01's row.
		Assert.Equal("True", Sql("SELECT pass_code = md5('demo1234|USER01') AND zchg_date IS NULL FROM znusertm WHERE logon_id = 'USER01'"));
	}

	[Fact]
	public void AddNewInsertsTheUserWithTheDataRights()
	{
		Sql("UPDATE zzdatapermission SET security_code2 = 'B', security_right = 70");
		string html = Page(Form.Replace("USER01", "USER09") + "ZZEventArgs=ADDNEW&Txt_VARIABLE_PWD_DATA_OLD=a&Txt_VARIABLE_PWD_DATA_NEW=b&Txt_VARIABLE_CONF_PWD_DATA=b");
		Assert.Equal("", Errors(html));
		// The new record is USER09, but the adding user is stored as USER01.
		Assert.Equal("Demo User|USER01|B|70|t", Sql("SELECT concat_ws('|', user_name01, zadd_user, zsecurity_code2, zsecurity_right, zadd_date IS NOT NULL) FROM znusertm WHERE logon_id = 'USER09'"));
		// Post still carries USER01, which already exists.
		Assert.Equal("LOGON_ID DataExist", Errors(Post("ZZEventArgs=ADDNEW&Txt_VARIABLE_PWD_DATA_OLD=a&Txt_VARIABLE_PWD_DATA_NEW=b&Txt_VARIABLE_CONF_PWD_DATA=b")));
		Sql("DELETE FROM zzdocspermission WHERE right_code = 'ADDNEW'");
		Assert.Equal("UID02210B NotAddnewRight", Errors(Post("ZZEventArgs=ADDNEW")));
	}

	[Fact]
	public void DeleteRemovesOnlyWhatTheConditionAllows()
	{
		// A missing key reports DataMiss, and a USER02 key reports DataNotFd. Deleting USER01
		// itself succeeds, and then reports DataEOF, with USER02 as the only row left.
		Assert.Equal("LOGON_ID DataMiss", Errors(Page("ZZLiveBlock=DEMO-BLOCK-01&ZZEventArgs=DELETE")));
		Assert.Equal("LOGON_ID DataNotFd", Errors(Page("ZZLiveBlock=DEMO-BLOCK-01&ZZEventArgs=DELETE&Txt_ZNUSERTM_LOGON_ID=USER02")));
		Assert.Equal("LOGON_ID DataEOF", Errors(Post("ZZEventArgs=DELETE")));
		Assert.Equal("USER02", Sql("SELECT string_agg(logon_id, ',') FROM znusertm"));
		Sql("DELETE FROM zzdocspermission WHERE right_code = 'DELETE'");
		Assert.Equal("UID02210B NotDeleteRight", Errors(Post("ZZEventArgs=DELETE")));
	}

	[Fact]
	public void DefaultFillsOnlyEmptyFields()
	{
		Sql("INSERT INTO zzdefault VALUES ('UID02210B', 'USER_NAME01', 'Dflt Name'), ('UID02210B', 'PWD_DATA_OLD', 'dold'), ('UID02210B', 'PWD_DATA_NEW', 'dnew')");
		// The old-password field is posted empty and takes its default. The new-password field is
		// typed, so it keeps "typed".
		string html = Page("ZZLiveBlock=DEMO-BLOCK-01&ZZEventArgs=DEFAULT&Txt_ZNUSERTM_LOGON_ID=USER01&Txt_VARIABLE_PWD_DATA_NEW=typed");
		Assert.Equal("Dflt Name", Field(html, "Txt_ZNUSERTM_USER_NAME01"));
		Assert.Equal("dold", Field(html, "Txt_VARIABLE_PWD_DATA_OLD"));
		Assert.Equal("typed", Field(html, "Txt_VARIABLE_PWD_DATA_NEW"));
	}

	[Fact]
	public void UserDefinedEventKeepsThePostedRecordAndTakesTheEventStatus()
	{
		// An event outside the built-in set keeps the posted name and echoes the posted status and
		// stage into the view fields.
		string html = Page(Form.Replace("Demo+User", "Posted") + "ZZEventArgs=APPROVE:X&ZZEventStatus=ST1&ZZEventStage=SG1");
		Assert.Equal("Posted", Field(html, "Txt_ZNUSERTM_USER_NAME01"));
		Assert.Equal("ST1", Field(html, "ZZVIEW_STATUS_CODE"));
		Assert.Equal("SG1", Field(html, "ZZVIEW_STAGEU_CODE"));
	}

	[Fact]
	public void DataRightsRestrictRetrieveUpdateAndDelete()
	{
		Sql("UPDATE zzdatapermission SET security_code1 = 'A'");
		Assert.Equal("", Field(Page("ZZLiveBlock=DEMO-BLOCK-01"), "Txt_ZNUSERTM_LOGON_ID"));
		Assert.Equal("LOGON_ID DataNotFd", Errors(Password("demo1234", "x", "x")));
		Assert.Equal("LOGON_ID DataNotFd", Errors(Post("ZZEventArgs=DELETE")));
		Sql("UPDATE znusertm SET zsecurity_code1 = 'A'");
		Assert.Equal("USER01", Field(Page("ZZLiveBlock=DEMO-BLOCK-01"), "Txt_ZNUSERTM_LOGON_ID"));
	}
}

public class RetrievalTests
{
	const string Block = "ZZLiveBlock=DEMO-BLOCK-01&IsPostBack=1&";

	public RetrievalTests()
	{
		ScreenTests.Reset();
	}

	static string Page(string query)
	{
		return ScreenTests.Page(Block + query);
	}

	static string Record(string html)
	{
		return ScreenTests.Field(html, "Txt_ZNUSERTM_LOGON_ID");
	}

	[Fact]
	public void RetrieveShowsTheRecordOrTheNotFoundCode()
	{
		// With no restriction in place, each of these codes lands on USER01.
		foreach (string code in new[] { "FIRST", "LAST", "NEXT", "CANCEL", "ACTIVETAB" })
		{
			Assert.Equal("USER01", Record(Page("ZZEventArgs=RETRIEVE:" + code)));
		}
		string outside = "ZZPanel:UID02210A:XLOGON_ID=USER02&ZZEventArgs=RETRIEVE:";
		Assert.Equal("LOGON_ID DataEOF", ScreenTests.Errors(Page(outside + "NEXT")));
		Assert.Equal("LOGON_ID DataBOF", ScreenTests.Errors(Page("ZZEventArgs=RETRIEVE:PREV")));
		Assert.Equal("LOGON_ID DataBlank", ScreenTests.Errors(Page(outside + "FIRST")));
		Assert.Equal("LOGON_ID DataBlank", ScreenTests.Errors(Page(outside + "LAST")));
		Assert.Equal("USER02", Record(Page(outside + "CANCEL")));
	}

	[Fact]
	public void LookupFiltersTheRecordAndTheListByItsKind()
	{
		string lookup = "ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=";
		// Any-column lookup matches "Demo" in the user name, so only USER01 is listed. The lookup
		// text is also kept in a hidden panel field.
		string html = Page(lookup + "ZZLOOKUP_ANY_COLUMN&Txt_Quick_Data=Demo");
		Assert.Equal("USER01", Record(html));
		Assert.DoesNotContain("USER02", html);
		Assert.Equal("Demo", ScreenTests.Field(html, "ZZPanel:UID02210B:lookup"));
		html = Page(lookup + "ZZLOOKUP_ANY_COLUMN&Txt_Quick_Data=Second");
		Assert.Equal("", Record(html));
		Assert.Contains("<td>USER02</td>", html);
		Assert.Equal("USER01", Record(Page(lookup + "ZNUSERTM.USER_NAME01&Txt_Quick_Data=Demo")));
		Assert.Equal("", Record(Page(lookup + "ZNUSERTM.LOGON_ID&Txt_Quick_Data=Demo")));
		// With no lookup field chosen, "USER0" finds a record, while "Demo" does not.
		Assert.Equal("USER01", Record(Page(lookup + "&Txt_Quick_Data=USER0")));
		Assert.Equal("", Record(Page(lookup + "&Txt_Quick_Data=Demo")));
		// The saved panel lookup value is restored into the quick-search box.
		Assert.Equal("Demo", ScreenTests.Field(Page("ZZEventArgs=RETRIEVE:ACTIVETAB&ZZPanel:UID02210B:lookup=Demo"), "Txt_Quick_Data"));
		// Turning the any-column setting off drops that option, leaving User ID as the first
		// choice.
		ScreenTests.Sql("INSERT INTO zzsetting VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
		html = Page("");
		Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"ZNUSERTM.LOGON_ID\">User ID</option>", html);
		Assert.DoesNotContain("ZZLOOKUP_ANY_COLUMN", html);
	}

	[Fact]
	public void PickupDecodesTheRowKeyOfTheList()
	{
		// The list links carry the row key as base64 of "LOGON_ID=USER01", URL-encoded, with "&"
		// rendered as "&amp;" in the HTML.
		string key = HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("LOGON_ID=USER01"));
		string html = Page("");
		Assert.Contains("?ZZEventArgs=RETRIEVE:PICKUP&amp;ZZEventOpts=" + key, html);
		html = Page("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + key);
		Assert.Equal("USER01", Record(html));
		Assert.Equal("", ScreenTests.Errors(html));
	}

	[Fact]
	public void ListShowsAPageOfTheQueryFilteredAndMarked()
	{
		// This adds U10 to U29, so 22 rows in total. Because "U1" sorts before "US", the first
		// page of 15 runs from U10 to U24, which is why U25 and both USER rows are off the page.
		ScreenTests.Sql("INSERT INTO znusertm (logon_id, user_name01) SELECT 'U' || i, 'Extra' FROM generate_series(10, 29) i");
		string html = Page("");
		Assert.Equal(15, Regex.Matches(html, ">PICKUP<").Count);
		Assert.Contains("<td>U24</td>", html);
		Assert.DoesNotContain("<td>U25</td>", html);
		html = Page("ZZPanel:UID02210A:XLOGON_ID=USER02");
		Assert.Single(Regex.Matches(html, ">PICKUP<").Cast<Match>());
		Assert.Contains("<td>USER02</td>", html);
	}

	[Fact]
	public void SearchFillsTheRowsOfTheQuery()
	{
		// With Top 5, both users match "User" in their names. With Top 0, only USER01 is returned.
		// Without the ACCESS right, only the exception code comes back.
		Assert.Equal("USER01 Demo User TE9HT05fSUQ9VVNFUjAx;USER02 Second User TE9HT05fSUQ9VVNFUjAy;", ScreenTests.Web.Run(() => Search(5)));
		Assert.Equal("USER01 Demo User TE9HT05fSUQ9VVNFUjAx;", ScreenTests.Web.Run(() => Search(0)));
		ScreenTests.Sql("DELETE FROM zzdocspermission WHERE right_code = 'ACCESS'");
		Assert.Equal("NotAccessRight", ScreenTests.Web.Run(() => Search(5)));
	}

	static string Search(int top)
	{
		// Runs inside the host domain through Run. Initialize must follow setting the context and
		// the logon. T1 names the filter column and V1 its value.
		UID02210BM logic = new UID02210BM();
		logic.Trans = new StreamContext(ZZGeneral.DbName());
		logic.ZZLOGON_ID = "USER01";
		logic.Initialize();
		XEventArgs args = new XEventArgs();
		args.Top = top;
		args.Data["T1"] = "ZNUSERTM.USER_NAME01";
		args.Data["V1"] = "User";
		UID02210BE result = logic.Search(args, new UID02210BE());
		string rows = "";
		foreach (Ixlelin.Framework.VContexts row in result.Wxf.Rows)
		{
			rows += row.getValue("LOGON_ID") + " " + row.getValue("USER_NAME01") + " " + row.getValue("PK_DATA") + ";";
		}
		// Each row becomes "logon name key;", prefixed by the first exception's Logistic when
		// there is one.
		return result.Exceptions.Count > 0 ? result.Exceptions[0].Logistic + rows : rows;
	}

	[Fact]
	public void CustomFieldsAppearOnTheForm()
	{
		// Four custom fields of types D, L, N and T. C2's label reference makes it appear under
		// "User ID *" instead of "Active", and C4's length of 5 becomes its maxlength.
		ScreenTests.Sql("INSERT INTO zzcdf VALUES ('UID02210B', 'C1', 'D', 'Birthday', '', 10, 0, '', 'YES', 1), ('UID02210B', 'C2', 'L', 'Active', 'lbl_LOGON_ID', 1, 0, '', 'NO', 2),"
			+ " ('UID02210B', 'C3', 'N', 'Points', '', 6, 2, '', 'YES', 3), ('UID02210B', 'C4', 'T', 'Note', '', 5, 0, '', 'YES', 4)");
		string html = Page("");
		Assert.Contains("<td>Birthday</td><td><input type=\"date\" name=\"Txt_CDF_C1\"", html);
		Assert.Contains("<td>User ID *</td><td><input type=\"checkbox\" name=\"Txt_CDF_C2\"", html);
		Assert.Contains("<td>Points</td><td><input type=\"number\" name=\"Txt_CDF_C3\"", html);
		Assert.Contains("<td>Note</td><td><input type=\"text\" name=\"Txt_CDF_C4\" value=\"\" maxlength=\"5\">", html);
	}
}
