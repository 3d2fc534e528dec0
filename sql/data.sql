TRUNCATE ZNUSERTM, ZZLIVEBLOCK, ZZDOCSPERMISSION, ZZDATAPERMISSION, ZZSETTING, ZZCAPTIONS, ZZDEFAULT, ZZSQLSTATEMENT, ZZBTNS, ZZCDF;
-- The demo user (password demo1234) and his live block stand in for the sign-in screen, which is not part of this project.
INSERT INTO ZNUSERTM VALUES
  ('USER01', 'Demo User', md5('demo1234|USER01'),
   encode(sha256(convert_to(encode(sha256(convert_to('demo1234', 'UTF8')), 'hex') || '-user01', 'UTF8')), 'hex'),
   now(), 'USER01', NULL, NULL, '', '', '', '', '', '', 50),
  ('USER02', 'Second User', NULL, NULL, now(), 'USER01', NULL, NULL, '', '', '', '', '', '', 50);
INSERT INTO ZZLIVEBLOCK VALUES ('DEMO-BLOCK-01', 'USER01', 'EN');
INSERT INTO ZZDOCSPERMISSION SELECT 'UID02210B', 'USER01', r FROM unnest(ARRAY['ACCESS', 'ADDNEW', 'UPDATE', 'DELETE', 'SECURITY_CODE']) r;
INSERT INTO ZZDATAPERMISSION VALUES ('USER01', 'ZNUSERTM', '', '', '', '', '', '', 50);
INSERT INTO ZZCAPTIONS VALUES
  ('UID02210B', 'lbl_LOGON_ID', 'User ID'), ('UID02210B', 'lbl_USER_NAME01', 'User Name'),
  ('UID02210B', 'lbl_PWD_DATA_OLD', 'Old Password'), ('UID02210B', 'lbl_PWD_DATA_NEW', 'New Password'),
  ('UID02210B', 'lbl_CONF_PWD_DATA', 'Confirm Password'), ('UID02210B', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any Column'),
  ('UID02210B', 'lbl_USECURITY_CODE1', 'Security Code 1'), ('UID02210B', 'lbl_USECURITY_CODE2', 'Security Code 2'),
  ('UID02210B', 'lbl_USECURITY_CODE3', 'Security Code 3'), ('UID02210B', 'lbl_USECURITY_CODE4', 'Security Code 4'),
  ('UID02210B', 'lbl_USECURITY_CODE5', 'Security Code 5'), ('UID02210B', 'lbl_USECURITY_CODE6', 'Security Code 6'),
  ('UID02210B', 'lbl_USECURITY_RIGHT', 'Security Right'), ('UID02210B', 'lbl_USTAGE_CODE', 'Stage'),
  ('UID02210B', 'lbl_UZADD_DATE', 'Added On'), ('UID02210B', 'lbl_UZADD_USER', 'Added By'),
  ('UID02210B', 'lbl_UZCHG_DATE', 'Changed On'), ('UID02210B', 'lbl_UZCHG_USER', 'Changed By'),
  ('UID02210B', 'lbl_UXDIR_CODE', 'Folder'), ('UID02210B', 'lbl_XUID_CODE', 'Screen');
INSERT INTO ZZSQLSTATEMENT VALUES ('QID02210B', 1, 'ZNUSERTM', 'LOGON_ID'), ('QID02210B', 2, 'ZNUSERTM', 'USER_NAME01');
INSERT INTO ZZBTNS VALUES ('UPDATE_ONE', 'UPDATE', 'Update', 1);
