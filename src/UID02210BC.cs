/*
 * Drives one web panel for a ZNUSERTM user record keyed by LOGON_ID, with PWD_DATA_OLD,
 * PWD_DATA_NEW and CONF_PWD_DATA fields, by passing each request through a view (UID02210BV), a
 * model (UID02210BM) and a StreamContext transaction. OnInit copies request values out of the
 * view, and Process opens a writable StreamContext on that DbName, hands it to the model, runs the
 * base processing, rolls back on any caught exception and always closes the context. OnDefault,
 * OnUpdate, OnAddNew and OnDelete commit only when the model's result has no exceptions, while
 * OnRetrieve accepts a result only when it is marked Verified. Every handler ends by handing the
 * result's exception list to the view. Render lets the view write the HTML, and UID02210BE carries
 * the mapped columns, status and audit fields and the exception list between these steps.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using System.Data.Common;
using System.Data.OleDb;

namespace Ixlelin.UserPanel
{
      #region " UID02210B - Action - "

      /// <summary>
      /// Action for panel UID02210B, with one handler per event; the fields below live for the
      /// instance, so the same view, model and event arguments are shared by OnInit, Process, the
      /// handlers and Render.
      /// </summary>
      public class UID02210BUI : BaseAction
      {
             /// <summary>
             /// Tag passed as the source name on every ZZTrace call in this class.
             /// </summary>
             private const string ZFILE_NAME = "UID02210BC";
             private const string IXLELIN_EDITION = "MIN";
             
             /// <summary>
             /// Event arguments reused by OnRetrieve and OnUserDef; each sets UDEF_CODE before
             /// calling the model, so a value left in Data by one call stays visible to the next on
             /// this instance.
             /// </summary>
             private XEventArgs _XEventArgs = new XEventArgs();
             /// <summary>
             /// Model that does the data work; it gets ZZLOGON_ID in OnInit and Trans, ZZLiveBlock
             /// and Initialize in Process, so handlers run after Process has set it up.
             /// </summary>
             private UID02210BM _UID02210BM = new UID02210BM();
             private Ixlelin.Framework.UI.WebLookup objWebLookup = new Ixlelin.Framework.UI.WebLookup();
             private Ixlelin.Framework.UI.WebOption objWebOption = new Ixlelin.Framework.UI.WebOption();
             /// <summary>
             /// Only ACTIVETAB writes to this panel, restoring its VIEW_STATUS from the saved panel
             /// contexts.
             /// </summary>
             private Ixlelin.Framework.UI.WebCellsPanel oWebWxfPanel = new Ixlelin.Framework.UI.WebCellsPanel();
             private Ixlelin.Framework.ZZCaptions _Captions = new Ixlelin.Framework.ZZCaptions();
             /// <summary>
             /// View that reads the request, holds the current entity, status codes and exceptions,
             /// and writes the HTML.
             /// </summary>
             private UID02210BV _UID02210BV = new UID02210BV();
             
             public UID02210BUI()
             {
             }

             /// <summary>
             /// Loads the record for the view: the UDEF code picks how lookup settings are
             /// prepared, the model's Retrieves does the read, and a result replaces the view
             /// entity only when it comes back as Verified.
             /// </summary>
             public override void OnRetrieve(string cDefined_Code)
             {
                    // Lets the model's Retrieves see which code started this retrieval, for
                    // example LOOKUP or NEXT from OnDelete.
                    _XEventArgs.UDEF_CODE = cDefined_Code;
                    // objValue starts as the view's entity, and its LOGON_ID is what Retrieves
                    // gets as the key.
                    UID02210BE objValue = _UID02210BV.Entity;
                                        
                   if (cDefined_Code == "LOOKUP")
                   {
                            // Three LOOKUP cases: a named column is searched on that column,
                            // ZZLOOKUP_ANY_COLUMN searches a fixed column list, and an empty
                            // option falls back to LOGON_ID.
                            if (_UID02210BV.ZZWebOption != "")
                            {
                                   if (_UID02210BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                                   {
                                            _XEventArgs.Data[ "LOOKUP_DATA" ] = _UID02210BV.ZZLookup;
                                            _XEventArgs.Data[ "LOOKUP_COLUMN_NAME" ] = _UID02210BV.ZZWebOption;
                                            // Saving the lookup text and column under panel
                                            // UID02210B lets a later ACTIVETAB event put them back
                                            // into the view.
                                            _UID02210BV.ZZPanels[ "UID02210B" , "lookup" ] = _UID02210BV.ZZLookup;
                                            _UID02210BV.ZZPanels[ "UID02210B" , "column" ] = _UID02210BV.ZZWebOption;
                                   }
                                   else
                                   {
                                          // The resulting list is
                                          // ";ZNUSERTM.LOGON_ID;ZNUSERTM.USER_NAME01",
                                          // table-qualified and with a leading semicolon; the
                                          // panel keeps the marker ZZLOOKUP_ANY_COLUMN instead of
                                          // this list.
                                          string colnames = "";
                                          colnames += ";ZNUSERTM.LOGON_ID";
                                          colnames += ";ZNUSERTM.USER_NAME01";
                                          
                                          _XEventArgs.Data[ "LOOKUP_DATA" ] = _UID02210BV.ZZLookup;
                                          _XEventArgs.Data[ "LOOKUP_COLUMN_NAME" ] = colnames;
                                          _UID02210BV.ZZPanels[ "UID02210B" , "lookup" ] = _UID02210BV.ZZLookup;
                                          _UID02210BV.ZZPanels[ "UID02210B" , "column" ] = "ZZLOOKUP_ANY_COLUMN";
                                   }
                            }
                            else
                            {
                                   // With no option chosen the model is asked to match the lookup
                                   // text against LOGON_ID; the panel's column entry is given the
                                   // lookup text here.
                                   _XEventArgs.Data[ "LOOKUP_DATA" ] = _UID02210BV.ZZLookup;
                                   _XEventArgs.Data[ "LOOKUP_COLUMN_NAME" ] = "LOGON_ID";
                                   _UID02210BV.ZZPanels[ "UID02210B" , "lookup" ] = _UID02210BV.ZZLookup;
                                   _UID02210BV.ZZPanels[ "UID02210B" , "column" ] = _UID02210BV.ZZLookup;
                            }
                   }
                   else if (cDefined_Code == "PICKUP")
                   {
                            // PICKUP reads the chosen key from ZZEventOpts, split on '|' between
                            // entries and '=' inside each, with Base64 decoding turned on, then
                            // takes the LOGON_ID entry.
                            Spliter objSpliter = new Spliter(_UID02210BV.ZZEventOpts);
                            objSpliter.Separator = '|';
                            objSpliter.Separatorb = '=';
                            objSpliter.DecodeBase64 = true;
                            objSpliter.Split();
                            objValue.LOGON_ID = objSpliter["LOGON_ID"];
                   }
                   else if (cDefined_Code == "ACTIVETAB")
                   {
                            // ACTIVETAB restores the lookup, column and stage saved under
                            // UID02210B, plus the view status, so a tab switch comes back with the
                            // same settings.
                            _UID02210BV.ZZLookup    = _UID02210BV.ZZPanels["UID02210B" , "lookup"];
                            _UID02210BV.ZZWebOption = _UID02210BV.ZZPanels["UID02210B" , "column"];
                            _UID02210BV.ZZEventStage = _UID02210BV.ZZPanels["UID02210B" , "stage"];
                            oWebWxfPanel.VIEW_STATUS = _UID02210BV.ZZPanels.getVContexts("UID02210B" , "view_status");
                            objValue.LOGON_ID = _UID02210BV.ZZPanels["UID02210A" , "XLOGON_ID"];
                   }

                    // This runs for every code, so the key sent to Retrieves is always the panel
                    // value UID02210A/XLOGON_ID, replacing whatever a branch above set.
                    objValue.LOGON_ID = _UID02210BV.ZZPanels["UID02210A" , "XLOGON_ID"];
                    
                    ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );
                    
                    // Retrieves gets both the event arguments, which carry the code and any lookup
                    // data, and objValue; the result carries DATA_STATUS_CODE and its own
                    // exception list.
                    UID02210BE objResult = _UID02210BM.Retrieves(_XEventArgs, objValue);
                    ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResult.DATA_STATUS_CODE );
                    // Writes each exception's Name, Logistic and Refx to the debug trace; the view
                    // is not changed by this loop.
                    foreach( LogisticException objerr in objResult.Exceptions)
                    {
                           ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + objerr.Name + " - " + objerr.Logistic + " - " + objerr.Refx );
                    }
                    ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + objResult.Exceptions.Count );
                    
                    ZZTrace.Debug( ZFILE_NAME, objResult.LOGON_ID );
 
                   // Both branches use the same rule: only a Verified result replaces the view
                   // entity and moves the event status and stage into the view codes, while any
                   // other status keeps the previous entity on screen.
                   if (cDefined_Code == "LOOKUP")
                   {
                          if (objResult.DATA_STATUS_CODE == "Verified")
                          {
                              _UID02210BV.Entity = objResult;
                              _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                              _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;  
                          }
                   }
                    else
                    {
                          if (objResult.DATA_STATUS_CODE == "Verified")
                          {
                              _UID02210BV.Entity = objResult;
                              _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                              _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                          }
                    }
                   // Exceptions are handed over even when the result was not accepted, so the view
                   // can show why the read failed.
                   _UID02210BV.Exceptions = objResult.Exceptions;             
             }

             /// <summary>
             /// Asks the model for default values for the current entity; with no exceptions the
             /// transaction is committed and the defaults become the view's entity.
             /// </summary>
             public override void OnDefault()
             {
                    UID02210BE objResult = _UID02210BM.Default(_UID02210BV.Entity);
                    if (objResult.Exceptions.Count == 0)
                    {
                           // The commit runs before the view is updated, so the view only shows a
                           // committed result; with exceptions nothing is committed here and
                           // Process closes the context.
                           Trans.Commit();
                           
                           _UID02210BV.Entity = objResult;
                           _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                           _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                    }
                   _UID02210BV.Exceptions = objResult.Exceptions;                    
             }
             
             /// <summary>
             /// Saves the view's entity through the model's Update and, only if no exceptions come
             /// back, commits and shows the returned entity.
             /// </summary>
             public override void OnUpdate()
             {
                    UID02210BE objResult = _UID02210BM.Update(_UID02210BV.Entity);

                    // The status and each exception are traced before the success check, so a
                    // failed update still leaves a record in the debug log.
                    ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResult.DATA_STATUS_CODE );
                    foreach( LogisticException objerr in objResult.Exceptions)
                    {
                           ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + objerr.Name + " - " + objerr.Logistic + " - " + objerr.Refx );
                    }
                    ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + objResult.Exceptions.Count );
                    if (objResult.Exceptions.Count == 0)
                    {
                           Trans.Commit();
                           
                           _UID02210BV.Entity = objResult;
                           _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                           _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                    }
                   _UID02210BV.Exceptions = objResult.Exceptions;
             }

             /// <summary>
             /// Inserts the view's entity through the model's AddNew, tracing the status and
             /// exceptions, then commits and shows the result only when the exception list is
             /// empty.
             /// </summary>
             public override void OnAddNew()
             {
                    UID02210BE objResult = _UID02210BM.AddNew(_UID02210BV.Entity);
                    ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objResult.DATA_STATUS_CODE );
                    
                    foreach( LogisticException objerr in objResult.Exceptions)
                    {
                           ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + objerr.Name + " - " + objerr.Logistic + " - " + objerr.Refx );
                    }
                    ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + objResult.Exceptions.Count );
                    
                    if (objResult.Exceptions.Count == 0)
                    {
                           Trans.Commit();
                           
                           _UID02210BV.Entity = objResult;
                           _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                           _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                           
                    }
                   _UID02210BV.Exceptions = objResult.Exceptions;
             }

             /// <summary>
             /// Deletes through the model and, on success, commits and then re-reads a record to
             /// show in place of the deleted one.
             /// </summary>
             public override void OnDelete()
             {
                    UID02210BE objResult = _UID02210BM.Delete(_UID02210BV.Entity);
                    if (objResult.Exceptions.Count == 0)
                    {
                           Trans.Commit();
                           
                           // OnRetrieve with NEXT replaces the view entity only if that read is
                           // Verified, and it sets the view's exceptions, which the assignment at
                           // the end of this method then replaces with the delete's list.
                           OnRetrieve("NEXT");
                           _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                           _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                    }
                   _UID02210BV.Exceptions = objResult.Exceptions;
             }

             /// <summary>
             /// Runs a named user-defined action through the model's UserDefine; a result without
             /// exceptions replaces the view entity, and, unlike the other write handlers, this
             /// method never commits.
             /// </summary>
             public override void OnUserDef(string cAction_Code, string cDefined_Code)
             {
                   _XEventArgs.UDEF_CODE = cDefined_Code;
                   _XEventArgs.Events = cAction_Code;
                   // The model gets the view's current status code and the sender name UID02210B
                   // along with the action and defined codes.
                   _XEventArgs.STATUS_CODE = _UID02210BV.ZZVIEW_STATUS_CODE;
                   _XEventArgs.Sender = "UID02210B";

                   UID02210BE objValue = _UID02210BM.UserDefine(_XEventArgs, _UID02210BV.Entity);
                   if (objValue.Exceptions.Count == 0)
                   {
                         _UID02210BV.Entity = objValue;
                         _UID02210BV.ZZVIEW_STATUS_CODE = _UID02210BV.ZZEventStatus;
                         _UID02210BV.ZZVIEW_STAGEU_CODE = _UID02210BV.ZZEventStage;
                          ZZTrace.Debug( ZFILE_NAME, cAction_Code + "," + cDefined_Code );
                   }
                   _UID02210BV.Exceptions = objValue.Exceptions;
             }
             
             /// <summary>
             /// Wraps one request in a writable transaction: the context is created and given to
             /// the model before base processing, so every handler and the model use the same
             /// Trans.
             /// </summary>
             public override void Process()
             {
                       try
                       {
                       	    // DbName comes from OnInit, so OnInit has to run before Process for
                       	    // this context to open on the right database.
                       	    Trans                 = new StreamContext( DbName );
                       	    Trans.Writeable       = true;

                       	    _UID02210BM.Trans  = Trans;
                       	    _UID02210BM.ZZLiveBlock = _UID02210BV.ZZLiveBlock;
                            // Initialize runs after Trans and ZZLiveBlock are set, so the model
                            // sees both.
                            _UID02210BM.Initialize();

                       	    base.Process();
                       	    ZZTrace.Debug( ZFILE_NAME, "Process" );
                       }
                       catch (LogisticException exc)
                       {
	                            // A LogisticException is added to the view's list so the page can
	                            // show it; the rollback is in its own try so a rollback error is
	                            // only traced.
	                            _UID02210BV.Exceptions.Add(exc);
	                            ZZTrace.Error(ZFILE_NAME, exc);
	                            try
	                            {
		                                Trans.RollBack();
	                            }
	                            catch (Exception e)
	                            {
		                                ZZTrace.Error(ZFILE_NAME, e );
	                            }
                       }
                       catch (Exception exc)
                       {
	                            // Any other exception is traced and rolled back but not added to
	                            // the view's exceptions; a failing rollback is swallowed.
	                            ZZTrace.Error(ZFILE_NAME, exc );
	                            try
	                            {
	                                Trans.RollBack();
	                            }
		                        catch (Exception)
		                        {
		                            //it's possible if there is no trans object
		                        }
                       }
                       finally
                       {
                         	    // Runs on success and after either catch, so the context is closed
                         	    // even after a commit or rollback.
                         	    Trans.Close();
                         	    ZZTrace.Debug( ZFILE_NAME, "Finally" );
                       }
              }

             /// <summary>
             /// OnInit - Extract the web message for parameters
             /// </summary>
             public override void OnInit(HttpContext objHttpContext)
             {
                     // The view reads the request first, since DbName, ZZEventArgs,
                     // ZZVIEW_STATUS_CODE and ZZLOGON_ID are copied from it afterwards; setValue
                     // runs last, after those copies.
                     _UID02210BV.OnInit(objHttpContext);
                     DbName                    = _UID02210BV.DbName;
                     ZZEventArgs               = _UID02210BV.ZZEventArgs;
                     ZZVIEW_STATUS_CODE        = _UID02210BV.ZZVIEW_STATUS_CODE;
                     _UID02210BM.ZZLOGON_ID    = _UID02210BV.ZZLOGON_ID;
                     _UID02210BV.setValue();
             }

             /// <summary>
             /// Render - Prepare HTML Dynamic (Rendering UI)
             /// </summary>
             public override void Render(  HtmlTextWriter objTextWriter  )
             {
               // getValue runs before Render so the view's values are gathered before the HTML is
               // written.
               _UID02210BV.getValue();
               _UID02210BV.Render( objTextWriter );
             }
      }

      #endregion

      #region " UID02210B - Entity - "
      /// <summary>
      /// Carries one ZNUSERTM row together with the working fields of this panel and the exceptions
      /// raised while handling it; every string starts empty, so no property begins as null.
      /// </summary>
      public class UID02210BE : EntityObject
      {
             private string _LOGON_ID = "";
             /// <summary>
             /// LOGON_ID is the record key: PICKUP, ACTIVETAB and the panel value
             /// UID02210A/XLOGON_ID all set it, and PK_DATA is built from it.
             /// </summary>
             [AttributeMapping( TableName = "ZNUSERTM" , ColumnName = "LOGON_ID" )]
             public string LOGON_ID
             {
               get { return this._LOGON_ID; }
               set { this._LOGON_ID = value; }
             }

             private string _USER_NAME01 = "";
             [AttributeMapping( TableName = "ZNUSERTM" , ColumnName = "USER_NAME01" )]
             public string USER_NAME01
             {
               get { return this._USER_NAME01; }
               set { this._USER_NAME01 = value; }
             }

             private string _PWD_DATA_OLD = "";
             /// <summary>
             /// The three PWD fields are mapped to table VARIABLE rather than ZNUSERTM.
             /// </summary>
             [AttributeMapping( TableName = "VARIABLE" , ColumnName = "PWD_DATA_OLD" )]
             public string PWD_DATA_OLD
             {
               get { return this._PWD_DATA_OLD; }
               set { this._PWD_DATA_OLD = value; }
             }

             private string _PWD_DATA_NEW = "";
             [AttributeMapping( TableName = "VARIABLE" , ColumnName = "PWD_DATA_NEW" )]
             public string PWD_DATA_NEW
             {
               get { return this._PWD_DATA_NEW; }
               set { this._PWD_DATA_NEW = value; }
             }

             private string _CONF_PWD_DATA = "";
             [AttributeMapping( TableName = "VARIABLE" , ColumnName = "CONF_PWD_DATA" )]
             public string CONF_PWD_DATA
             {
               get { return this._CONF_PWD_DATA; }
               set { this._CONF_PWD_DATA = value; }
             }

             //Exceptions
             public List<LogisticException> Exceptions = new List<LogisticException>();

             //Datas
             private string _DATA_ATVT_CODE = "";
             /// <summary>
             /// Starts as Unproven; OnRetrieve only accepts a result once the model has set this to
             /// Verified.
             /// </summary>
             private string _DATA_STATUS_CODE = "Unproven";
             public string DATA_STATUS_CODE
             {
                 get { return this._DATA_STATUS_CODE; }
                 set { this._DATA_STATUS_CODE = value; }
             }
             public string DATA_ATVT_CODE
             {
                 get { return this._DATA_ATVT_CODE; }
                 set { this._DATA_ATVT_CODE = value; }
             }

             private string _ATVT_CODE = "";
             public string ATVT_CODE
             {
               get { return this._ATVT_CODE; }
               set { this._ATVT_CODE = value; }
             }
             
             private string _P_DATA = "";
             public string P_DATA
             {
               get { return this._P_DATA; }
               set { this._P_DATA = value; }
             }
             
             private Wxf _Wxf = new Wxf();
             public Wxf Wxf
             {
             	   get { return this._Wxf; }
             	   set { this._Wxf = value; }
             }
             
             /// <summary>
             /// Read-only key token: LOGON_ID "abc" gives the Base64 encoding of "LOGON_ID=abc",
             /// the same name=value shape that PICKUP looks up by LOGON_ID.
             /// </summary>
             public string PK_DATA
             {
               get { return ZZGeneral.Base64Encoder("LOGON_ID=" + this.LOGON_ID ); }
             }

             private string _USECURITY_CODE1 = "";
             public string USECURITY_CODE1
             {
               get { return this._USECURITY_CODE1; }
               set { this._USECURITY_CODE1 = value; }
             }

             private string _USECURITY_CODE2 = "";
             public string USECURITY_CODE2
             {
               get { return this._USECURITY_CODE2; }
               set { this._USECURITY_CODE2 = value; }
             }

             private string _USECURITY_CODE3 = "";
             public string USECURITY_CODE3
             {
               get { return this._USECURITY_CODE3; }
               set { this._USECURITY_CODE3 = value; }
             }

             private string _USECURITY_CODE4 = "";
             public string USECURITY_CODE4
             {
               get { return this._USECURITY_CODE4; }
               set { this._USECURITY_CODE4 = value; }
             }

             private string _USECURITY_CODE5 = "";
             public string USECURITY_CODE5
             {
               get { return this._USECURITY_CODE5; }
               set { this._USECURITY_CODE5 = value; }
             }

             private string _USECURITY_CODE6 = "";
             public string USECURITY_CODE6
             {
               get { return this._USECURITY_CODE6; }
               set { this._USECURITY_CODE6 = value; }
             }

             /// <summary>
             /// Starts at 50; this class does not change the value.
             /// </summary>
             private int _USECURITY_RIGHT = 50;
             public int USECURITY_RIGHT
             {
               get { return this._USECURITY_RIGHT; }
               set { this._USECURITY_RIGHT = value; }
             }

             /// <summary>
             /// The add and change audit values are kept as plain strings, with no date parsing in
             /// this class.
             /// </summary>
             private string _UZADD_DATE = "";
             public string UZADD_DATE
             {
               get { return this._UZADD_DATE; }
               set { this._UZADD_DATE = value; }
             }

             private string _UZADD_USER = "";
             public string UZADD_USER
             {
               get { return this._UZADD_USER; }
               set { this._UZADD_USER = value; }
             }

             private string _UZCHG_DATE = "";
             public string UZCHG_DATE
             {
               get { return this._UZCHG_DATE; }
               set { this._UZCHG_DATE = value; }
             }

             private string _UZCHG_USER = "";
             public string UZCHG_USER
             {
               get { return this._UZCHG_USER; }
               set { this._UZCHG_USER = value; }
             }

      }
      #endregion
}
