/*
 * Business logic for a screen that browses, creates, re-passwords and deletes user rows of
 * ZNUSERTMEntity, keyed by LOGON_ID (INDEX1). Initialize must run after the base-class context
 * (ZZLiveBlock, Trans, ZZLOGON_ID) is set and before the other methods, because it hands that
 * context to the helper objects and loads the data-access rules. Search, Retrieves, AddNew, Update
 * and Delete first check a document right for UID_CODE. Problems are reported by adding
 * LogisticException entries to the entity passed in, not by throwing, and that same entity is
 * returned. Update accepts the old password against either of two stored hashes and then rewrites
 * both from the new one.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel {

	public class UID02210BM : BLogic {

		/// <summary>
		/// Used as the source name for the ZZTrace debug lines written in Retrieves.
		/// </summary>
		private const String ZFILE_NAME = "UID02210BM";

		/// <summary>
		/// Supplies the field defaults used by Default; it gets UID_CODE in the constructor and the
		/// rest of its context in Initialize.
		/// </summary>
		ZZDefault objDefault = new ZZDefault();

		/// <summary>
		/// Shared by Update and Delete, each of which replaces it with a fresh retrieve on every
		/// call.
		/// </summary>
		CriteriaRetrieve objRetrieveEntity;

		List<EntityObject> objEntityContainer;
		/// <summary>
		/// Shared by Retrieves, Update and Delete; each call overwrites it with a new condition, so
		/// it carries nothing from one call to the next.
		/// </summary>
		Condition objCondition;
		/// <summary>
		/// Narrows retrieve, update and delete conditions by the user's data-access rules and
		/// supplies the security codes stamped on new rows.
		/// </summary>
		ZZDataPermission _DataPermission = new ZZDataPermission();
		ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		ZZSetting _Setting = new ZZSetting();
		XConvert _Convert = new XConvert();

        const String IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Only UID_CODE is copied here; the transaction, live block and logon id are copied later,
		/// in Initialize.
		/// </summary>
		public UID02210BM() {
			objDefault.UID_CODE = UID_CODE;
		}

		public void Initialize() {
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = ZZLOGON_ID;

			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;

			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			_DataPermission.TABLE_NAME = ZNUSERTMEntity.TABLE_NAME;
			_DataPermission.ZZLOGON_ID = ZZLOGON_ID;
			// Loads the access rules for the user table once; AddNew reloads them before reading
			// ACCESS_AUTH.
			_DataPermission.DataAccessRight();

			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;
			
			_Setting.ZZLOGON_ID = ZZLOGON_ID;
			_Setting.Trans = Trans;
		}

		/// <summary>
		/// LOGON_ID must not be null, because it is trimmed. Each of the three blank password
		/// fields gets its own DataMiss entry, so all three can be reported at once. Whether the
		/// new password and its confirmation match is checked later, in Update.
		/// </summary>
		public UID02210BE Verify(UID02210BE _Entity) {
			_Entity.LOGON_ID = _Entity.LOGON_ID.Trim();
			if(Util.IsNullOrEmpty(_Entity.PWD_DATA_OLD)) {
				_Entity.Exceptions.Add(new LogisticException("PWD_DATA_OLD", "DataMiss", ""));
			}
			if(Util.IsNullOrEmpty(_Entity.PWD_DATA_NEW)) {
				_Entity.Exceptions.Add(new LogisticException("PWD_DATA_NEW", "DataMiss", ""));
			}
			if(Util.IsNullOrEmpty(_Entity.CONF_PWD_DATA)) {
				_Entity.Exceptions.Add(new LogisticException("CONF_PWD_DATA", "DataMiss", ""));
			}
			return _Entity;
		}

		/// <summary>
		/// The same entity objects are changed in place and returned in input order.
		/// </summary>
		public List<UID02210BE> Verify(List<UID02210BE> _Entitys) {
			List<UID02210BE> lstResults = new List<UID02210BE>();
			foreach(UID02210BE o in _Entitys) {
				lstResults.Add(Verify(o));
			}
			return lstResults;
		}

		/// <summary>
		/// Each field's name and current value are passed to objDefault.getDefault, and whatever it
		/// returns is stored back.
		/// </summary>
		public UID02210BE Default(UID02210BE _Entity) {
			_Entity.USER_NAME01 = objDefault.getDefault("USER_NAME01", _Entity.USER_NAME01);
			_Entity.PWD_DATA_OLD = objDefault.getDefault("PWD_DATA_OLD", _Entity.PWD_DATA_OLD);
			_Entity.PWD_DATA_NEW = objDefault.getDefault("PWD_DATA_NEW", _Entity.PWD_DATA_NEW);
			_Entity.CONF_PWD_DATA = objDefault.getDefault("CONF_PWD_DATA", _Entity.CONF_PWD_DATA);
			return _Entity;
		}

		public List<UID02210BE> Default(List<UID02210BE> _Entitys) {
			List<UID02210BE> lstResults = new List<UID02210BE>();
			foreach(UID02210BE o in _Entitys) {
				lstResults.Add(Default(o));
			}
			return lstResults;
		}

		/// <summary>
		/// Builds a grid (Wxf) from the statement QID02210B, filtered by up to three column/value
		/// pairs taken from the event data keys T1/V1, T2/V2 and T3/V3.
		/// </summary>
		public UID02210BE Search(XEventArgs objEventArgs, UID02210BE _Entity) { 
			if(!_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException(UID_CODE, "NotAccessRight", ""));
				return _Entity;
			}

            ZZSQLStatement oStatement = new ZZSQLStatement();
            oStatement.Trans = Trans;
            oStatement.UID_CODE = UID_CODE;
            oStatement.ZZLiveBlock = ZZLiveBlock;
			// One more than Top is requested, so a Top of 20 asks the statement for 21 rows.
			oStatement.Restrict = objEventArgs.Top + 1;
				oStatement.Process("QID02210B");
				ZZQLite oZZQLite = oStatement.oZZQLite;
				oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
				oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
				oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			oZZQLite.Make();

			QueryRows oRows = new QueryRows(Trans);
            oRows.CommandText = oZZQLite.SQLStatement;
            // The row reader's own limit is set to 10, whatever objEventArgs.Top holds.
            oRows.Top = 10;
            oRows.Open();

			Wxf oWxf = new Wxf();
			// Columns are declared in AttributeMappings order, which is also the order used below
			// to read row values by index.
			oWxf.XDeclareStart();
				foreach(AttributeMapping oAttribMapping in oZZQLite.AttributeMappings) {
				oWxf.XDeclare(oAttribMapping);
			}
			oWxf.XDeclareFinal();
			ZZCOLUMN oCol = new ZZCOLUMN();

			oCol.Trans = Trans;
			String sPK_DATA = "";
			// For each row, the loop body adds a grid row and fills it; the loop header then
			// stores the row's key string, calls Update and moves to the next row.
			for(; !oRows.EOF; oWxf.PK_DATA = sPK_DATA, oWxf.Update(), oRows.MoveNext()) {
					sPK_DATA = "";
					oWxf.AddNew();
					int iIndex = 0;
					foreach(AttributeMapping oAttribMapping in oZZQLite.AttributeMappings) {
					    Object oValue = oRows[iIndex];
					    oWxf[oAttribMapping.Name] = oValue;
					    // Loads the column's metadata so that PK_COLUMN_BIT tells whether it is
					    // part of the primary key.
					    oCol.getDefault(oAttribMapping.TableName, oAttribMapping.ColumnName);
					    if(oCol.PK_COLUMN_BIT) {
					        if(sPK_DATA != "") {
					            sPK_DATA += "|";
					        }
					        // Each key column adds Base64 of "COLUMN=value", and the parts are
					        // joined with "|". For example, two key columns A=1 and B=2 give
					        // Base64("A=1") + "|" + Base64("B=2").
					        sPK_DATA += ZZGeneral.Base64Encoder(oAttribMapping.ColumnName + "=" + oValue);
					    }
					    iIndex++;
                    }
            }
            oRows.Close();

			_Entity.Wxf = oWxf;
			return _Entity;
		}

		/// <summary>
		/// Fetches one user row for record navigation, with UDEF_CODE choosing the filter and the
		/// sort. Only the first row of the result is used, so each case sorts so that the wanted
		/// neighbour comes first.
		/// </summary>
		public UID02210BE Retrieves(XEventArgs objEventArgs, UID02210BE _Entity) { 
			if(!_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "ACCESS")) {
				_Entity.Exceptions.Add(new LogisticException(UID_CODE, "NotAccessRight", ""));
				return _Entity;
			}

			List<UID02210BE> lstEntity = new List<UID02210BE>();
			CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
			objRetrieve.Top = objEventArgs.Top;
			objCondition = objRetrieve.NewCondition();

			Boolean OrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
			switch(objEventArgs.UDEF_CODE) {
				case "FIRST" :
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc); // LOGON_ID
					break;
				// Sorts in reverse so that the last record is the first row returned.
				case "LAST" :
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, !OrderByAsc); // LOGON_ID
					break;
				// The anchor is P_DATA when it is set, otherwise LOGON_ID. Example, ascending
				// order with anchor "bob": rows above "bob" are sorted ascending, so the first one
				// is the next record.
				case "NEXT" :
					if(_Entity.P_DATA == "") {
						if(OrderByAsc) {  
							objCondition.GreaterThan(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
						} else {
							objCondition.LessThan(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
						}
					} else {
						if(OrderByAsc) {  
							objCondition.GreaterThan(ZNUSERTMEntity.INDEX1, _Entity.P_DATA);
						} else {
							objCondition.LessThan(ZNUSERTMEntity.INDEX1, _Entity.P_DATA);
						}
					}
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc); // LOGON_ID
					break;
				// Takes rows on the other side of LOGON_ID and sorts them the opposite way, so the
				// first row is the one just before the current record.
				case "PREV" :
					if(OrderByAsc) {  
						objCondition.LessThan(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
					} else {
						objCondition.GreaterThan(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
					}
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, !OrderByAsc); // LOGON_ID
					break;
				case "CANCEL" :
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc);
					break;
				case "LOOKUP" :
					Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

					String sLOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					String sLOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
					// Appending ";" before splitting always leaves a trailing empty element. For
					// example, "A;B" becomes "A;B;", which splits to "A", "B" and "", so the loop
					// runs three times.
					sLOOKUP_COLUMN_NAME += ";";
					String[] lstLOOKUP_COLUMN_NAME = sLOOKUP_COLUMN_NAME.Split(';');

					for(int i = 0; i < lstLOOKUP_COLUMN_NAME.Length; i++) {
						String sColumnName = lstLOOKUP_COLUMN_NAME[i];

						// When the event data holds more than one entry, each column's expression
						// goes into its own nested condition; otherwise it is added straight onto
						// the top condition.
						if(objEventArgs.Data.Count > 1) {
							Condition nCondition = objCondition.NewCondition();
							nCondition.Expression(sColumnName, sLOOKUP_DATA);
						} else {
							objCondition.Expression(sColumnName, sLOOKUP_DATA);
						}

					}
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc);
					break;
				case "ACTIVETAB" :
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc);
					break;
				// An empty LOGON_ID leaves the retrieve unfiltered here, apart from the permission
				// rules added below.
				default :
					if(_Entity.LOGON_ID != "") {
					    objCondition.Equals(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
					}
					objRetrieve.OrderBy(ZNUSERTMEntity.INDEX1, OrderByAsc);
					break;
			}
			// A set logon id restricts INDEX1 to the current user. Only that Equals is governed by
			// the if; AccessCondition adds the data-permission rules in every case.
			if(!String.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals(ZNUSERTMEntity.INDEX1, ZZLOGON_ID); _DataPermission.AccessCondition(objCondition);
			// A non-empty LOGON_ID in the entity adds an equality as well, on top of any range
			// that the case above set.
			if(!Util.IsNullOrEmpty(_Entity.LOGON_ID)) {
				objCondition.Equals(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
			}

			List<ZNUSERTMEntity> objEntityContainer = Trans.RetrieveEntitys<ZNUSERTMEntity>(objRetrieve);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntityContainer.Count);
			// An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
			// LAST, and the entity is returned with no fields changed.
			if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "NEXT") {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataEOF", "DataEOF"));
				return _Entity;
			} else if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "PREV") {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataBOF", "DataBOF"));
				return _Entity;
			} else if(objEntityContainer.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST")) {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataBlank", "DataBlank"));
				return _Entity;
			} else {
				// An empty LOOKUP or ACTIVETAB result returns the entity unchanged. For other
				// empty results, only CANCEL marks the entity Verified.
				if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP") {
				} else if(objEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB") {
				} else if(objEntityContainer.Count == 0) {
					if(objEventArgs.UDEF_CODE == "CANCEL") { _Entity.DATA_STATUS_CODE = "Verified"; }
				} else {
					ZNUSERTMEntity oEntity = objEntityContainer[0];

                    // Turns on the trace flag through the type, so it stays on for later calls as
                    // well.
                    ZZTrace.IXLELIN_DEBUG_LOG = true;
					_Entity.LOGON_ID = oEntity.LOGON_ID;
					_Entity.USER_NAME01 = oEntity.USER_NAME01;
					// Audit dates are turned into display strings through _Convert; the user and
					// security fields are copied as they are.
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(oEntity.ZADD_DATE);
					_Entity.UZADD_USER = oEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = oEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = oEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = oEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = oEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = oEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = oEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = oEntity.ZSECURITY_CODE6;

					_Entity.DATA_STATUS_CODE = "Verified";

				}
				return _Entity;
			}
		}
//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------
		public UID02210BE AddNew(UID02210BE _Entity) {
			// Needs the ADDNEW right and a Verify pass. A LOGON_ID that already exists is rejected
			// with DataExist, since RetrieveEntity sets Verified when it finds the row.
			if(!_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "ADDNEW")) {
				_Entity.Exceptions.Add(new LogisticException(UID_CODE, "NotAddnewRight", ""));
				return _Entity;
			}
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = Verify(_Entity);
			if(_Entity.Exceptions.Count > 0) {
				return _Entity;
			}
			ZNUSERTMEntity oEntity = new ZNUSERTMEntity();
			ZZHDKeyLib hdLib = new ZZHDKeyLib();
			hdLib.Trans = Trans;

			oEntity.LOGON_ID = _Entity.LOGON_ID;
		    Trans.RetrieveEntity(oEntity);
			if(oEntity.Verified) {
				_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataExist", _Entity.LOGON_ID));
				return _Entity;
			}

							oEntity.ZADD_DATE = DateTime.Now; // ZADD_DATE
 							oEntity.ZADD_USER = ZZLOGON_ID; // ZADD_USER
			// The access rules are reloaded for the user table, so that the security codes and
			// SECURITY_RIGHT stamped on the new row come from the current ACCESS_AUTH.
			_DataPermission.TABLE_NAME = ZNUSERTMEntity.TABLE_NAME;
			_DataPermission.DataAccessRight();
			oEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			oEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			oEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			oEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			oEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			oEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			oEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

			_Entity.UZADD_DATE = _Convert.ToDateTimeString(oEntity.ZADD_DATE);
			_Entity.UZADD_USER = oEntity.ZADD_USER;
			_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oEntity.ZCHG_DATE);
			_Entity.UZCHG_USER = oEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1 = oEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2 = oEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3 = oEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4 = oEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5 = oEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6 = oEntity.ZSECURITY_CODE6;

			// Only LOGON_ID and USER_NAME01 come from the screen; this method does not set
			// PASS_CODE or LOGON_MD5 on the new row.
			oEntity.LOGON_ID = _Entity.LOGON_ID;
			oEntity.USER_NAME01 = _Entity.USER_NAME01;
			Trans.SaveChanges(oEntity);

			_Entity.DATA_STATUS_CODE = "Verified";

		return _Entity;
		}
//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------
		public UID02210BE Update(UID02210BE _Entity) {
			// Needs the UPDATE right. A blank LOGON_ID is recorded, but Verify still runs, so
			// every missing field is reported together before returning.
			if(!_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "UPDATE")) {
				_Entity.Exceptions.Add(new LogisticException(UID_CODE, "NotUpdateRight", ""));
				return _Entity;
			}
			_Entity.ATVT_CODE = "UPDATE";
	        if(_Entity.LOGON_ID == "") {
	            _Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss", ""));
	        }
			_Entity = Verify(_Entity);
			if(_Entity.Exceptions.Count > 0) {
				return _Entity;
			}
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
			// Same filtering as in Retrieves, but the rules come from UpdateCondition.
			if(!String.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals(ZNUSERTMEntity.INDEX1, ZZLOGON_ID); _DataPermission.UpdateCondition(objCondition);
			EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
			if(objEntity != null) {
				ZNUSERTMEntity oEntity = (ZNUSERTMEntity)objEntity;
				if(oEntity.Verified) {
							oEntity.ZCHG_DATE = DateTime.Now; // ZCHG_DATE
 							oEntity.ZCHG_USER = ZZLOGON_ID; // ZCHG_USER
					oEntity.LOGON_ID = _Entity.LOGON_ID;
					oEntity.USER_NAME01 = _Entity.USER_NAME01;

					// A mismatch is only recorded here; the old-password check still runs, so both
					// errors can come back together.
					if(_Entity.CONF_PWD_DATA != _Entity.PWD_DATA_NEW) {
						_Entity.Exceptions.Add(new LogisticException("PASS_CODE", "NotMatch", ""));
					}

					// The old password is accepted if it matches either stored form: PASS_CODE
					// against ZString.MD5(old + "|" + LOGON_ID), or LOGON_MD5 against a double
					// ComputeHash that uses the lower-cased id. Example: for id "Amy" and old
					// password "pw", the inputs are "pw|Amy" and ComputeHash("pw") + "-amy". The
					// error is added only when both comparisons fail.
					if(oEntity.PASS_CODE != ZString.MD5(_Entity.PWD_DATA_OLD +"|"+ oEntity.LOGON_ID)) {
						if(oEntity.LOGON_MD5 != ZString.ComputeHash(ZString.ComputeHash(_Entity.PWD_DATA_OLD) +"-"+ oEntity.LOGON_ID.ToLower())) {
							_Entity.Exceptions.Add(new LogisticException("PASS_CODE", "Invalid", ""));
						}
					}
					// On any error, nothing is saved, even though the change fields were already
					// set on oEntity in memory.
					if(_Entity.Exceptions.Count > 0) {
						return _Entity;
					}
 					oEntity.PASS_CODE = ZString.MD5(_Entity.PWD_DATA_NEW +"|"+ oEntity.LOGON_ID);
 					oEntity.LOGON_MD5 = ZString.ComputeHash(ZString.ComputeHash(_Entity.PWD_DATA_NEW) +"-"+ oEntity.LOGON_ID.ToLower());
					Trans.SaveChanges(oEntity);
					_Entity.UZADD_DATE = _Convert.ToDateTimeString(oEntity.ZADD_DATE);
					_Entity.UZADD_USER = oEntity.ZADD_USER;
					_Entity.UZCHG_DATE = _Convert.ToDateTimeString(oEntity.ZCHG_DATE);
					_Entity.UZCHG_USER = oEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1 = oEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2 = oEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3 = oEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4 = oEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5 = oEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6 = oEntity.ZSECURITY_CODE6;

					_Entity.DATA_STATUS_CODE = "Verified";
				} else {
					_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", ""));
				}
			} else {
					_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", ""));
			}
			return _Entity;
		}
//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------//-----------
		public UID02210BE Delete(UID02210BE _Entity) {
			// Needs the DELETE right. A blank LOGON_ID returns at once without querying, and the
			// filter below also goes through DeleteCondition.
			if(!_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "DELETE")) {
				_Entity.Exceptions.Add(new LogisticException(UID_CODE, "NotDeleteRight", ""));
				return _Entity;
			}
			_Entity.ATVT_CODE = "DELETE";
	        if(_Entity.LOGON_ID == "") {
	            _Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataMiss", ""));
		        return _Entity;
	        }
			objRetrieveEntity = new CriteriaRetrieve(typeof(ZNUSERTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals(ZNUSERTMEntity.INDEX1, _Entity.LOGON_ID);
			if(!String.IsNullOrEmpty(ZZLOGON_ID)) objCondition.Equals(ZNUSERTMEntity.INDEX1, ZZLOGON_ID); _DataPermission.DeleteCondition(objCondition);
			EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
			// A missing row and an unverified row both report DataNotFd, and nothing is deleted.
			if(objEntity != null) {
				if(objEntity.Verified) {
					Trans.DeleteEntity(objEntity);
				} else {
					_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", ""));
					return _Entity;
				}
			} else {
					_Entity.Exceptions.Add(new LogisticException("LOGON_ID", "DataNotFd", ""));
			}
			return _Entity;
		}

		/// <summary>
		/// Returns the entity unchanged and ignores cMethod.
		/// </summary>
		public UID02210BE UserDefine(XEventArgs cMethod, UID02210BE _Entity) {
			return _Entity;
		}
	}
}
