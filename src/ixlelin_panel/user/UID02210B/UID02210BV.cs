/*
 * Builds and renders a screen for one user record: logon id and user name boxes, three password
 * boxes, optional custom (CDF) fields, a security and history block, and a paged list beneath.
 * OnInit must run first. It reads the shared status data, opens the one StreamContext Trans that
 * every helper uses, loads captions, builds the lookup options and every form control, and
 * attaches them to oWindow. setValue copies the text boxes into the UID02210BE entity, and
 * getValue copies the entity back into the controls. Render then builds toolbars from the entity's
 * status, adds the list filters and writes the window.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Web.UI;

using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
	public class UID02210BV
	{
		#region Property , Variable ........
		/// <summary>
		/// Used as the tag for every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02210BV";

		//제공버전
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// OnInit replaces this with the panels built by dbTab. Render sets its stage and reads the
		/// UID02210A XLOGON_ID value to filter the list.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		/// <summary>
		/// Created in OnInit, which adds every form control to it before it is attached to oWindow.
		/// </summary>
		private XForm oXForm;
		/// <summary>
		/// A single StreamContext created in OnInit from DbName. It is handed to the converter,
		/// permissions, tab, window, settings, options, lookup, depends, CDF loader, toolbars and
		/// list panel, so all of them share it.
		/// </summary>
		private StreamContext Trans;
		private XEventArgs objXEventArgs = new XEventArgs();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		/// <summary>
		/// A string-keyed status store. OnInit fills and reads it, Render writes the view codes
		/// back into it, and it is then handed to oWindow as WindowsStatus.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();

		#region TextBox
		private WebTextBox objZNUSERTM_LOGON_ID = new WebTextBox();

		private WebTextBox objZNUSERTM_USER_NAME01 = new WebTextBox();

		private WebTextBox objVARIABLE_PWD_DATA_OLD = new WebTextBox();

		private WebTextBox objVARIABLE_PWD_DATA_NEW = new WebTextBox();

		//암호2
		private WebTextBox objVARIABLE_CONF_PWD_DATA = new WebTextBox();
		#endregion

		#region DataTextBox
		//보안조건1
		private WebCaption objZNUSERTM_USECURITY_CODE1 = new WebCaption();

		//보안조건2
		private WebCaption objZNUSERTM_USECURITY_CODE2 = new WebCaption();

		//보안조건3
		private WebCaption objZNUSERTM_USECURITY_CODE3 = new WebCaption();

		//보안조건4
		private WebCaption objZNUSERTM_USECURITY_CODE4 = new WebCaption();

		//보안조건5
		private WebCaption objZNUSERTM_USECURITY_CODE5 = new WebCaption();

		//보안조건6
		private WebCaption objZNUSERTM_USECURITY_CODE6 = new WebCaption();

		//등록일자
		private WebCaption objZNUSERTM_UZADD_DATE = new WebCaption();

		//등록자
		private WebCaption objZNUSERTM_UZADD_USER = new WebCaption();

		//변경일자
		private WebCaption objZNUSERTM_UZCHG_DATE = new WebCaption();

		//변경자
		private WebCaption objZNUSERTM_UZCHG_USER = new WebCaption();

		//권한점검
		private WebCaption objZNUSERTM_USECURITY_RIGHT = new WebCaption();

		//작성단계
		private WebCaption objZNUSERTM_USTAGE_CODE = new WebCaption();

		/// <summary>
		/// Hidden control that OnInit adds to the form whether or not the security block is
		/// granted.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();

		//시스템 화면 코드
		private WebCaption objZNUSERTM_XUID_CODE = new WebCaption();
		#endregion

		/// <summary>
		/// Its Text is the lookup search value that Render uses for list filtering; the ZZLookup
		/// property exposes it.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		/// <summary>
		/// Its Text is the selected lookup column or columns; the ZZWebOption property exposes it.
		/// </summary>
		private WebOption _WebOption = new WebOption();

		private WebBTNS objWebBTNS = new WebBTNS();
		private Window oWindow = new Window();
		/// <summary>
		/// The paged list rendered below the form. It is configured in OnInit and filtered and
		/// processed in Render.
		/// </summary>
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

		/// <summary>
		/// Collects every control created from CDF definitions; each one is also added to oXForm.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Passed to oWindow just before rendering.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string _ATVT_CODE = "";

		private string UID_CODE = "UID02210B";
		private string _DbName = "";
		/// <summary>
		/// Backs the DATA_STATUS_CODE property only; the toolbars in Render read the entity's
		/// DATA_STATUS_CODE instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";

		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";

		
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// The entity that setValue fills, getValue reads, and Render uses for button status and
		/// the list pointer.
		/// </summary>
		private UID02210BE _UID02210BEntity = new UID02210BE();
		#endregion

		#region .......... 생성자 / 소멸자 ..........
		public UID02210BV()
		{
		}
		#endregion

		#region .......... Event .........
		/// <summary>
		/// Screen에서 Event가 발생했을 경우.
		/// </summary>
		public void setValue()
		{		
			// The typed logon id is copied first so that the request value below can still replace
			// it.
			_UID02210BEntity.LOGON_ID = _Convert.ToString(objZNUSERTM_LOGON_ID.Text);
			// Only when the IsPostBack status entry is empty does a non-empty
			// lnk_ZNUSERTM_LOGON_ID request value replace the typed id. An empty request value
			// keeps the text box value.
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				if (ZZGeneral.XRequest("lnk_ZNUSERTM_LOGON_ID") != "") {
					_UID02210BEntity.LOGON_ID = ZZGeneral.XRequest("lnk_ZNUSERTM_LOGON_ID");
				}
			}

			// These values pass through _Convert.ToString, which gets its live block and Trans in
			// OnInit.
			_UID02210BEntity.USER_NAME01 = _Convert.ToString(objZNUSERTM_USER_NAME01.Text);
			_UID02210BEntity.PWD_DATA_OLD = _Convert.ToString(objVARIABLE_PWD_DATA_OLD.Text);
			_UID02210BEntity.PWD_DATA_NEW = _Convert.ToString(objVARIABLE_PWD_DATA_NEW.Text);
			_UID02210BEntity.CONF_PWD_DATA = _Convert.ToString(objVARIABLE_CONF_PWD_DATA.Text);
		}

		public void getValue()
		{
			objZNUSERTM_LOGON_ID.Text = _Convert.ToString(_UID02210BEntity.LOGON_ID);
			objZNUSERTM_USER_NAME01.Text = _Convert.ToString(_UID02210BEntity.USER_NAME01);
			objVARIABLE_PWD_DATA_OLD.Text = _Convert.ToString(_UID02210BEntity.PWD_DATA_OLD);
			objVARIABLE_PWD_DATA_NEW.Text = _Convert.ToString(_UID02210BEntity.PWD_DATA_NEW);
			objVARIABLE_CONF_PWD_DATA.Text = _Convert.ToString(_UID02210BEntity.CONF_PWD_DATA);			
			// The security, right and history captions are display-only, so getValue sets them but
			// setValue never reads them back.
			objZNUSERTM_USECURITY_CODE1.Text = _UID02210BEntity.USECURITY_CODE1;
			objZNUSERTM_USECURITY_CODE2.Text = _UID02210BEntity.USECURITY_CODE2;
			objZNUSERTM_USECURITY_CODE3.Text = _UID02210BEntity.USECURITY_CODE3;
			objZNUSERTM_USECURITY_CODE4.Text = _UID02210BEntity.USECURITY_CODE4;
			objZNUSERTM_USECURITY_CODE5.Text = _UID02210BEntity.USECURITY_CODE5;
			objZNUSERTM_USECURITY_CODE6.Text = _UID02210BEntity.USECURITY_CODE6;
			// USECURITY_RIGHT is converted with ToString instead of _Convert, unlike the text
			// fields above.
			objZNUSERTM_USECURITY_RIGHT.Text = _UID02210BEntity.USECURITY_RIGHT.ToString();
			objZNUSERTM_UZADD_DATE.Text = _UID02210BEntity.UZADD_DATE;
			objZNUSERTM_UZADD_USER.Text = _UID02210BEntity.UZADD_USER;
			objZNUSERTM_UZCHG_DATE.Text = _UID02210BEntity.UZCHG_DATE;
			objZNUSERTM_UZCHG_USER.Text = _UID02210BEntity.UZCHG_USER;
		}

		/// <summary>
		/// UserControlXSystem 구현부(init)
		/// </summary>
		/// <param name="objHttpContext"></param>
		public void OnInit(HttpContext objHttpContext)
		{
			//시스템화면코드(UID_CODE) 태그
			UID_CODE = "UID02210B";
			// DbName must be set before Trans, the live manager, captions, the form and the list
			// panel, because each of them takes it below.
			DbName = ZZGeneral.DbName();

			//Hashtable Put...
			_STATUS_DATA.OnInit(objHttpContext);
			// The screen and SQL codes are stored in the status data, which oWindow receives later
			// as WindowsStatus.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02210B";
						
			// The event and view values come from the status data; Render writes the two view
			// codes back after any change.
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];

			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

			//DBWork DB...
			Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);


			//ZZGeneral 생성및 Key값 설정...
			XLiveManagement objXLiveManagement = XLiveManagement.getInstance();
			objXLiveManagement.DbName = DbName;
			// ZZLiveBlock, read from the status data above, selects the live block that supplies
			// the logon id used for the permission check.
			ZZLOGON_ID = objXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");

			//로그인 언어
			if (LOGON_LANG == "")
			{
				 // The language comes from the status data first and falls back to the live block
				 // only when empty.
				 LOGON_LANG = objXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
			}
			

			//XConvert 생성 - AComponent 소속_
			_Convert.ZZLiveBlock = ZZLiveBlock;
			// The converter needs the live block and Trans before setValue or getValue call it.
			_Convert.Trans = Trans;

			//Captions DB...
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;

			//ZZDocsPermission 생성...
			_DocsPermission.Trans = Trans;
			
			//Panels UserID, User Name처리...
			dbTab objTab = new dbTab();
			objTab.UID_CODE = UID_CODE;
			objTab.Trans = Trans;
			// Create builds the panels for UID_CODE, and they replace the field's initial empty
			// WebPanels.
			objTab.Create();
			objWebPanels = objTab.Panels;

			//Window - Panels ADD 처리...
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			
			ZZSetting objSetting = new ZZSetting();
			objSetting.Trans = Trans;

			// Captions are loaded here, before every Caption call below.
			_Captions.LoadCaption();
			
			//테두리 처리...
			_WebOption.Name = "Txt_Quick_Field";
			// The option list defaults to VIEW. It becomes HIDDEN only in the any-column branch
			// below.
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";

			//XOption 생성...
			XOption objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans = Trans;

			//OPtion QueryData...
			if (objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES"))
			{
			    _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));

			    _WebOption.STATUS_CODE = "HIDDEN";
			    _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}

			// The two column options are added after the any-column entry, so that entry comes
			// first when present.
			_WebOption.Add("ZNUSERTM.LOGON_ID", _Captions.Caption(UID_CODE, "lbl_LOGON_ID"));
			_WebOption.Add("ZNUSERTM.USER_NAME01", _Captions.Caption(UID_CODE, "lbl_USER_NAME01"));

			// The lookup takes the option list, so Render can pair the selected option with the
			// lookup text.
			_WebLookup.UGET_CODE = "QDD02210B";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;

			//XForm 생성...
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;

			//Depend 객체 생성
			XDepend objXDepend = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;

			//CDF Process...
			ZZCDF objCDF = new ZZCDF();
			objCDF.UID_CODE = UID_CODE;
			objCDF.Trans = Trans;

			//Form관련 Component ********************************
			
			//objZNUSERTM_LOGON_ID
			objZNUSERTM_LOGON_ID.Name = "Txt_ZNUSERTM_LOGON_ID";
			// Logon id box: 10 characters, not compulsory, and an empty STATUS_CODE, unlike the
			// password boxes.
			objZNUSERTM_LOGON_ID.OnBlurEvents = "";
			objZNUSERTM_LOGON_ID.Length = 10;
			objZNUSERTM_LOGON_ID.Height = 0;
			objZNUSERTM_LOGON_ID.Decimal_Point = 0;
			objZNUSERTM_LOGON_ID.STATUS_CODE = "";
			objZNUSERTM_LOGON_ID.Compulsory = false;
			objZNUSERTM_LOGON_ID.Caption = _Captions.Caption(UID_CODE, "lbl_LOGON_ID");
			objZNUSERTM_LOGON_ID.COLSPAN = 1;
			objZNUSERTM_LOGON_ID.ROWSPAN = 1;
			// Index values step by 1000 from 102000 to 106000. The hidden box uses 102002, which
			// sorts just after this one and before the user name at 103000.
			objZNUSERTM_LOGON_ID.Index = 102000;
			objZNUSERTM_LOGON_ID.NEW_LINE = true;
			objZNUSERTM_LOGON_ID.NEW_CELL = true;
			objZNUSERTM_LOGON_ID.LINE_REVEAL = false;
			oXForm.AddObject(objZNUSERTM_LOGON_ID);

            //objZNUSERTM_USER_NAME01
			objZNUSERTM_USER_NAME01.Name = "Txt_ZNUSERTM_USER_NAME01";
			objZNUSERTM_USER_NAME01.OnBlurEvents = "";
			objZNUSERTM_USER_NAME01.Length = 30;
			objZNUSERTM_USER_NAME01.Height = 0;
			objZNUSERTM_USER_NAME01.Decimal_Point = 0;
			objZNUSERTM_USER_NAME01.STATUS_CODE = "";
			objZNUSERTM_USER_NAME01.Compulsory = false;
			objZNUSERTM_USER_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_USER_NAME01");
			objZNUSERTM_USER_NAME01.COLSPAN = 1;
			objZNUSERTM_USER_NAME01.ROWSPAN = 1;
			objZNUSERTM_USER_NAME01.Index = 103000;
			objZNUSERTM_USER_NAME01.NEW_LINE = true;
			objZNUSERTM_USER_NAME01.NEW_CELL = true;
			objZNUSERTM_USER_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objZNUSERTM_USER_NAME01);

            //objVARIABLE_PWD_DATA_OLD
			objVARIABLE_PWD_DATA_OLD.Name = "Txt_VARIABLE_PWD_DATA_OLD";
            objVARIABLE_PWD_DATA_OLD.OnBlurEvents = "";
			objVARIABLE_PWD_DATA_OLD.Length = 32;
			objVARIABLE_PWD_DATA_OLD.Height = 0;
			objVARIABLE_PWD_DATA_OLD.Decimal_Point = 0;
			// All three password boxes are compulsory, hold 32 characters and carry the status
			// list "ADDNEW,UPDATE".
			objVARIABLE_PWD_DATA_OLD.STATUS_CODE = "ADDNEW,UPDATE";
			objVARIABLE_PWD_DATA_OLD.Compulsory = true;
			objVARIABLE_PWD_DATA_OLD.Caption = _Captions.Caption(UID_CODE, "lbl_PWD_DATA_OLD");
			objVARIABLE_PWD_DATA_OLD.COLSPAN = 1;
			objVARIABLE_PWD_DATA_OLD.ROWSPAN = 1;
			objVARIABLE_PWD_DATA_OLD.Index = 104000;
			objVARIABLE_PWD_DATA_OLD.NEW_LINE = true;
			objVARIABLE_PWD_DATA_OLD.NEW_CELL = true;
			objVARIABLE_PWD_DATA_OLD.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_PWD_DATA_OLD);

            //objVARIABLE_PWD_DATA_NEW
			objVARIABLE_PWD_DATA_NEW.Name = "Txt_VARIABLE_PWD_DATA_NEW";
			objVARIABLE_PWD_DATA_NEW.OnBlurEvents = "";
			objVARIABLE_PWD_DATA_NEW.Length = 32;
			objVARIABLE_PWD_DATA_NEW.Height = 0;
			objVARIABLE_PWD_DATA_NEW.Decimal_Point = 0;
			objVARIABLE_PWD_DATA_NEW.STATUS_CODE = "ADDNEW,UPDATE";
			objVARIABLE_PWD_DATA_NEW.Compulsory = true;
			objVARIABLE_PWD_DATA_NEW.Caption = _Captions.Caption(UID_CODE, "lbl_PWD_DATA_NEW");
			objVARIABLE_PWD_DATA_NEW.COLSPAN = 1;
			objVARIABLE_PWD_DATA_NEW.ROWSPAN = 1;
			objVARIABLE_PWD_DATA_NEW.Index = 105000;
			objVARIABLE_PWD_DATA_NEW.NEW_LINE = true;
			objVARIABLE_PWD_DATA_NEW.NEW_CELL = true;
			objVARIABLE_PWD_DATA_NEW.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_PWD_DATA_NEW);

            //objVARIABLE_CONF_PWD_DATA
			objVARIABLE_CONF_PWD_DATA.Name = "Txt_VARIABLE_CONF_PWD_DATA";
			objVARIABLE_CONF_PWD_DATA.OnBlurEvents = "";
			objVARIABLE_CONF_PWD_DATA.Length = 32;
			objVARIABLE_CONF_PWD_DATA.Height = 0;
			objVARIABLE_CONF_PWD_DATA.Decimal_Point = 0;
			objVARIABLE_CONF_PWD_DATA.STATUS_CODE = "ADDNEW,UPDATE";
			objVARIABLE_CONF_PWD_DATA.Compulsory = true;
			objVARIABLE_CONF_PWD_DATA.Caption = _Captions.Caption(UID_CODE, "lbl_CONF_PWD_DATA");
			objVARIABLE_CONF_PWD_DATA.COLSPAN = 1;
			objVARIABLE_CONF_PWD_DATA.ROWSPAN = 1;
			objVARIABLE_CONF_PWD_DATA.Index = 106000;
			objVARIABLE_CONF_PWD_DATA.NEW_LINE = true;
			objVARIABLE_CONF_PWD_DATA.NEW_CELL = true;
			objVARIABLE_CONF_PWD_DATA.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_CONF_PWD_DATA);

			//Add CDF...
			objCDF.Process();
			AComponent item;
			foreach (VContexts objVContexts in objCDF.ZZCDFS)
			{
				// CDF_TP_CODE picks the control type: D gives a date box, L a check box, N a float
				// box, and any other value a text box.
				if (objVContexts.getValue("CDF_TP_CODE") == "D")
				{
				    item = new WebDateBox();
				}
				else if (objVContexts.getValue("CDF_TP_CODE") == "L")
				{
				    item = new WebCheckBox();
				}
				else if (objVContexts.getValue("CDF_TP_CODE") == "N")
				{
				    item = new WebFloatBox();
				}
				else
				{
				    item = new WebTextBox();
				}
				// For example, CDF_CODE "X1" yields the name "Txt_CDF_X1". Length, decimals,
				// status and order come from the definition.
				item.Name = "Txt_CDF_" + objVContexts.getValue("CDF_CODE");
				item.Length = objVContexts.getInteger("CDF_LENGTH");
				item.Height = 1;
				item.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
				item.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
			    // A field is compulsory exactly when its definition says the column is not
			    // nullable.
			    item.Compulsory = !objVContexts.getBoolean("COLUMN_NULLABLE");
			    // A non-empty LABEL_ID is looked up as a caption. Otherwise the definition's
			    // CDF_NAME01 text is shown as is.
			    if (objVContexts.getValue("LABEL_ID") != "") {
			        item.Caption = _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
			    }
			    else {
			        item.Caption = objVContexts.getValue("CDF_NAME01");
			    }
			    item.COLSPAN = 1;
			    item.ROWSPAN = 1;
			    // ORDINAL from the definition sets the position, in place of the fixed Index
			    // values used above.
			    item.Index = objVContexts.getInteger("ORDINAL");
				item.NEW_LINE = true;
				item.NEW_CELL = true;
				item.LINE_REVEAL = false;
				
				// Each CDF control is kept in _ZZCDFElect and also added to the form.
				_ZZCDFElect.Add(item);
				oXForm.AddObject(item);
			}

			//보안 권한이 있을 경우 보안/이력 항목 표시...
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
			{
				//objZNUSERTM_USECURITY_CODE1
				objZNUSERTM_USECURITY_CODE1.NEW_LINE = true;
				// NEW_LINE is set on codes 1, 3 and 5, the right, and both dates. The next item in
				// each pair leaves it at its default.
				objZNUSERTM_USECURITY_CODE1.Name = "Txt_ZNUSERTM_USECURITY_CODE1";
				objZNUSERTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE1);

				//objZNUSERTM_USECURITY_CODE2
				objZNUSERTM_USECURITY_CODE2.Name = "Txt_ZNUSERTM_USECURITY_CODE2";
				objZNUSERTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE2);

				//objZNUSERTM_USECURITY_CODE3
				objZNUSERTM_USECURITY_CODE3.NEW_LINE = true;
				objZNUSERTM_USECURITY_CODE3.Name = "Txt_ZNUSERTM_USECURITY_CODE3";
				objZNUSERTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE3);

				//objZNUSERTM_USECURITY_CODE4
				objZNUSERTM_USECURITY_CODE4.Name = "Txt_ZNUSERTM_USECURITY_CODE4";
				objZNUSERTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE4);

				//objZNUSERTM_USECURITY_CODE5
				objZNUSERTM_USECURITY_CODE5.NEW_LINE = true;
				objZNUSERTM_USECURITY_CODE5.Name = "Txt_ZNUSERTM_USECURITY_CODE5";
				objZNUSERTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE5);

				//objZNUSERTM_USECURITY_CODE6
				objZNUSERTM_USECURITY_CODE6.Name = "Txt_ZNUSERTM_USECURITY_CODE6";
				objZNUSERTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objZNUSERTM_USECURITY_CODE6);

				//objZNUSERTM_USECURITY_RIGHT
				objZNUSERTM_USECURITY_RIGHT.NEW_LINE = true;
				objZNUSERTM_USECURITY_RIGHT.Name = "Txt_ZNUSERTM_USECURITY_RIGHT";
				objZNUSERTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objZNUSERTM_USECURITY_RIGHT);

				//objZNUSERTM_USTAGE_CODE
				objZNUSERTM_USTAGE_CODE.NEW_LINE = false;
				objZNUSERTM_USTAGE_CODE.Name = "Txt_ZNUSERTM_USTAGE_CODE";
				objZNUSERTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objZNUSERTM_USTAGE_CODE);

				//objZNUSERTM_UZADD_DATE
				objZNUSERTM_UZADD_DATE.NEW_LINE = true;
				objZNUSERTM_UZADD_DATE.Name = "Txt_ZNUSERTM_UZADD_DATE";
				objZNUSERTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objZNUSERTM_UZADD_DATE);

				//objZNUSERTM_UZADD_USER
				objZNUSERTM_UZADD_USER.Name = "Txt_ZNUSERTM_UZADD_USER";
				objZNUSERTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objZNUSERTM_UZADD_USER);

				//objZNUSERTM_UZCHG_DATE
				objZNUSERTM_UZCHG_DATE.NEW_LINE = true;
				objZNUSERTM_UZCHG_DATE.Name = "Txt_ZNUSERTM_UZCHG_DATE";
				objZNUSERTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objZNUSERTM_UZCHG_DATE);

				//objZNUSERTM_UZCHG_USER
				objZNUSERTM_UZCHG_USER.Name = "Txt_ZNUSERTM_UZCHG_USER";
				objZNUSERTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objZNUSERTM_UZCHG_USER);
			}
			
			//hidden objDATA_VFS_UXDIR_CODE
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			
            //objZNUSERTM_XUID_CODE
			objZNUSERTM_XUID_CODE.NEW_LINE = true;
			objZNUSERTM_XUID_CODE.Name = "Txt_ZNUSERTM_XUID_CODE";
			objZNUSERTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			// The screen code caption is always added, and its text is preset to UID_CODE.
			objZNUSERTM_XUID_CODE.Text = UID_CODE;
			oXForm.AuthObject(objZNUSERTM_XUID_CODE);
			
			//Window Panel관련...
			objXDepend.Process();
			oXForm.AddXDepend(objXDepend.Depends);
			oWindow.AddWebForm(oXForm);
			//Form관련 Component ********************************

			//데이타 리스트 관련 ********************************
			//제공버전
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02210B";
			
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
			_WebCellsPanel.PageSize = 15;
			// The list panel's OnInit runs after its name, codes, status and DbName are set.
			// WxfLook_Up is set afterwards.
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			oWindow.DbName = DbName;
			// DbName is given to the window just before its OnInit, which follows the form and
			// list setup.
			oWindow.OnInit(objHttpContext);
			//데이타 리스트 관련 ********************************

			//반듯이 맨 마지막에 있어야 함...
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			//탭처리
			objWebPanels["UID02210B", "stage"] = ZZVIEW_STAGEU_CODE;
			
			//기본 버튼 처리...
			//SAX 기본 버튼 출력...
			dbToolbar objBasicSPOut1 = new dbToolbar();
			// The UPDATE_ONE button set is resolved against the entity's current DATA_STATUS_CODE.
			objBasicSPOut1.BTNS_CODE = "UPDATE_ONE;";
			objBasicSPOut1.UID_CODE  = UID_CODE;
			objBasicSPOut1.Trans = Trans;
			objBasicSPOut1.DATA_STATUS_CODE = _UID02210BEntity.DATA_STATUS_CODE;
			objBasicSPOut1.Process();
			// The button set from this toolbar is the one passed to oWindow.AddToolBar below.
			objWebBTNS = objBasicSPOut1.XWebBTNS;
			
			//FUNS버튼 처리...
			ZZBTNS FUNS = new ZZBTNS();
			// The FUNS button codes become "UID02210B_FUNS;Basic_VFS".
			FUNS.BTNS_CODE = UID_CODE + "_FUNS;Basic_VFS";
			FUNS.UID_CODE = UID_CODE;
			FUNS.BTN_CLASS_CODE = "FUNS";
			FUNS.Trans = Trans;
			FUNS.DATA_STATUS_CODE = _UID02210BEntity.DATA_STATUS_CODE;
			FUNS.Process();
			
			//PRINT버튼 처리...
			ZZBTNS PRINT = new ZZBTNS();
			// The PRINT buttons also receive the current view stage, which the other two button
			// builders do not.
			PRINT.BTNS_CODE = "ADVANCE;" + UID_CODE;
			PRINT.UID_CODE = UID_CODE;
			PRINT.BTN_CLASS_CODE = "PRINT";
			
			PRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			PRINT.Trans = Trans;
			PRINT.DATA_STATUS_CODE = _UID02210BEntity.DATA_STATUS_CODE;
			PRINT.Process();
			
			oWindow.AddToolBar(objWebBTNS);
			// The stage caption shows the current view stage code.
			objZNUSERTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			
			// The view codes are written back to the status data so that oWindow gets them through
			// WindowsStatus.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;

			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			
			//Depend write...
			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			
			// The entity's PK_DATA is passed as the list panel's Pointer_Value.
			_WebCellsPanel.Pointer_Value = _UID02210BEntity.PK_DATA;

			//ListBox Where 절 추가...
			if (_WebCellsPanel.USQL_CODE != "")
			{
			    // Whenever a list SQL code is set, the list is filtered to the LOGON_ID held in
			    // the UID02210A panel value XLOGON_ID.
			    _WebCellsPanel.AddSimpleWhereClause("ZNUSERTM", "LOGON_ID", objWebPanels["UID02210A", "XLOGON_ID"]);
			    // A lookup filter is added only when both an option and a search text are present.
			    if (_WebOption.Text != "" && _WebLookup.Text != "")
			    {
					string colnames = "";
					// This builds ";ZNUSERTM.LOGON_ID;ZNUSERTM.USER_NAME01", the fixed column list
					// used for any-column search.
					colnames +=";ZNUSERTM.LOGON_ID";
					colnames +=";ZNUSERTM.USER_NAME01";
					
					ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// Option text that contains ";" is passed as a column list. Exactly
					// "ZZLOOKUP_ANY_COLUMN" uses the fixed list above. Anything else is a single
					// column, so the option "ZNUSERTM.USER_NAME01" with the text "abc" calls
					// AddXWhereClause("", "ZNUSERTM.USER_NAME01", "abc").
					if (_WebOption.Text.IndexOf(";") >= 0)
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
					else

			        if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
			        {
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", colnames, _WebLookup.Text);
			        }
			        else
			        {
			            _WebCellsPanel.AddXWhereClause( "", _WebOption.Text, _WebLookup.Text);
			        }
			    }
			}

			// Process runs only after every where clause above has been added.
			_WebCellsPanel.Process();

			//Window - ALL
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = UID_CODE;
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
		}
		#endregion

		#region .......... Property .........
		/// <summary>
		/// Entity Class
		/// </summary>
		public UID02210BE Entity
		{
			// Replacing the entity changes what setValue fills, what getValue shows and what
			// Render uses for buttons and the list pointer.
			get { return _UID02210BEntity; }
			set { _UID02210BEntity = value; }
		}

		//ZZ준비
		public string ZZLookup
		{
			// Search text that Render applies as a list filter when an option is also selected.
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }
		}

		//현재 Option값
		public string ZZWebOption
		{
			// The selected lookup column, a ";" column list, or ZZLOOKUP_ANY_COLUMN; see the
			// branches in Render.
			get { return _WebOption.Text; }
			set { _WebOption.Text = value; }
		}
		
		//Panels...
		public WebPanels ZZPanels
		{
			// OnInit overwrites this with dbTab's panels, so a value set before OnInit is
			// replaced.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}

		public string DbName
		{
			// OnInit overwrites this with ZZGeneral.DbName(), so a value set earlier is replaced.
			get { return _DbName; }
			set { _DbName = value; }
		}

		public string ZZLiveBlock
		{
			// OnInit sets this from the status data. It selects the live block used for the logon
			// id and language.
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}

		public string ZZLOGON_ID
		{
			// OnInit fills this from the live block. It is the user checked for the security
			// block.
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}

		public string ZZEventOpts
		{
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}

		public string ZZVIEW_STATUS_CODE
		{
			// Values set between OnInit and Render are what Render writes to the status data,
			// window and list.
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}

		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}
		
		public string ZZEventStatus
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}

		public string ZZEventStage
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}

		public string ZZEventArgs
		{
			// OnInit reads this from the status data, and Render passes it to the list panel.
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}

		public string LOGON_LANG
		{
			// OnInit takes this from the status data and falls back to the live block when it is
			// empty.
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		public string DATA_STATUS_CODE
		{
			// This value is separate from the entity's DATA_STATUS_CODE, which is the one the
			// toolbars use.
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}

		#endregion
	}
}
