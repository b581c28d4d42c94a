-- The program's database: schema and seed rows. Plain SQL (the SQL Server stand-in runs it on SQLite when the database is new).
CREATE TABLE WEBUSER (USERID VARCHAR(20) PRIMARY KEY, NAMA VARCHAR(60), PWD VARCHAR(60), GROUPID VARCHAR(10));
CREATE TABLE WEBSET (KDSET VARCHAR(20) PRIMARY KEY, VALSET VARCHAR(100));
CREATE TABLE WEBMENU (MENUID INT PRIMARY KEY, TITLE VARCHAR(60), URL VARCHAR(200), OBJECTS VARCHAR(2000), HELP VARCHAR(4000));
CREATE TABLE HINTS (CLASS VARCHAR(100), CTRLID VARCHAR(60), MENUID INT, HINT VARCHAR(200));
CREATE TABLE REKENING (KDREK VARCHAR(20) PRIMARY KEY, NMREK VARCHAR(100), TIPE INT);
CREATE TABLE UNIT (KDUNIT VARCHAR(20) PRIMARY KEY, NMUNIT VARCHAR(100), KDINDUK VARCHAR(20));
CREATE TABLE DANA (KDDANA VARCHAR(10) PRIMARY KEY, NMDANA VARCHAR(100));
CREATE TABLE ANGGARAN (KDREK VARCHAR(20), KDUNIT VARCHAR(20), NILAI DECIMAL(18,2), PRIMARY KEY (KDREK, KDUNIT));
CREATE TABLE ANGGARANDANA (KDREK VARCHAR(20), KDUNIT VARCHAR(20), KDDANA VARCHAR(10), NILAI DECIMAL(18,2), PRIMARY KEY (KDREK, KDUNIT, KDDANA));

-- Passwords are UtilityUI.Encode of admin and budi123. Group 93_ is the superuser group.
INSERT INTO WEBUSER VALUES ('admin', 'Administrator', 'D033E22AE348AEB5660FC2140AEC35850C4DA997', '93_');
INSERT INTO WEBUSER VALUES ('budi', 'Budi Santoso', '30A96CDBC1205B1ED4AE399350FE8F6D839F32CC', '01_');
INSERT INTO WEBSET VALUES ('typerpt', 'PDF');
INSERT INTO WEBSET VALUES ('oprpt', 'N');

-- OBJECTS: the session key (ConstantApp's, without SESSION_OBJECT_FOR_) and the class of each business object of the menu.
INSERT INTO WEBMENU VALUES (1, 'Rekening', 'pPageAA4.aspx',
 'LIST=Talteno.Valid49.BO.RekeningControl;LIST_DETIL=Talteno.Valid49.BO.AnggaranControl;LIST1=Talteno.Valid49.BO.RekeningControl;LIST2=Talteno.Valid49.BO.RekeningControl;LIST3=Talteno.Valid49.BO.RekeningControl;LIST4=Talteno.Valid49.BO.RekeningControl;LIST_DETIL1=Talteno.Valid49.BO.AnggaranControl;LIST_DETIL2=Talteno.Valid49.BO.AnggaranControl;LIST_DETIL3=Talteno.Valid49.BO.AnggaranControl;LIST_DETIL4=Talteno.Valid49.BO.AnggaranControl;LIST_DETIL_DETIL1a=Talteno.Valid49.BO.AnggaranDanaControl;LIST_DETIL_DETIL2a=Talteno.Valid49.BO.AnggaranDanaControl;LIST_DETIL_DETIL3a=Talteno.Valid49.BO.AnggaranDanaControl;LIST_DETIL_DETIL4a=Talteno.Valid49.BO.AnggaranDanaControl;REPORT=Talteno.Valid49.BO.ReportControl',
 'Daftar rekening per jenis. Pilih rekening untuk melihat anggaran unitnya, lalu pilih anggaran untuk melihat sumber dananya.');
INSERT INTO WEBMENU VALUES (2, 'Unit Organisasi', 'pPageAA4.aspx',
 'LIST=Talteno.Valid49.BO.UnitControl;LIST_DETIL=Talteno.Valid49.BO.UnitAnggaranControl;LIST1=Talteno.Valid49.BO.UnitControl;LIST_DETIL1=Talteno.Valid49.BO.UnitAnggaranControl;LIST_DETIL_DETIL1a=Talteno.Valid49.BO.UnitAnggaranDanaControl;LIST_DETIL_DETIL_LOOKUP1a=Talteno.Valid49.BO.DanaControl',
 'Data unit organisasi, anggaran per rekening dan sumber dananya.');
INSERT INTO WEBMENU VALUES (3, 'Sumber Dana', 'pPageAA4.aspx', 'LIST=Talteno.Valid49.BO.DanaControl;LIST1=Talteno.Valid49.BO.DanaControl', 'Daftar sumber dana. Tambah membuat baris baru yang dapat diubah.');
INSERT INTO WEBMENU VALUES (10, 'Laporan Rekening', 'pPageReport1x.aspx?name=LapRekening', 'LIST=Talteno.Valid49.BO.ReportControl', 'Mencetak daftar rekening.');
INSERT INTO WEBMENU VALUES (11, 'Laporan Rekening per Tanggal', 'PageReport1.aspx?name=LapRekening', 'LIST=Talteno.Valid49.BO.ReportControl', 'Mencetak daftar rekening per tanggal.');
INSERT INTO WEBMENU VALUES (12, 'Laporan Rekening (Viewer)', 'pPageReportCrv.aspx?name=LapRekening', 'LIST=Talteno.Valid49.BO.ReportControl', 'Mencetak atau menampilkan daftar rekening.');
INSERT INTO WEBMENU VALUES (13, 'Laporan Anggaran Unit', '_pPageReport.aspx?name=LapAnggaran', 'REPORT=Talteno.Valid49.BO.ReportControl', 'Mencetak anggaran satu unit dengan sumber dananya.');
INSERT INTO WEBMENU VALUES (14, 'Report Server', 'pPage_Default.aspx?name=LapRekening', '', 'Menampilkan laporan rekening dari report server.');
INSERT INTO WEBMENU VALUES (20, 'Kirim Data Master', 'PageExim.aspx?name=KirimMaster', 'LIST=Talteno.Valid49.BO.ReportControl', 'Mengirim salinan data master.');

INSERT INTO HINTS VALUES ('Talteno.Valid49.BO.RekeningControl', 'ubtn_Find', 1, 'Cari rekening');
INSERT INTO HINTS VALUES ('Talteno.Valid49.BO.AnggaranControl', 'ubtn_Add2', 1, 'Tambah anggaran unit');

INSERT INTO REKENING VALUES ('1.1.01', 'Kas di Kas Daerah', 1);
INSERT INTO REKENING VALUES ('1.1.02', 'Kas di Bendahara', 1);
INSERT INTO REKENING VALUES ('1.3.01', 'Tanah', 1);
INSERT INTO REKENING VALUES ('1.3.02', 'Peralatan dan Mesin', 1);
INSERT INTO REKENING VALUES ('1.3.03', 'Gedung dan Bangunan', 1);
INSERT INTO REKENING VALUES ('1.3.04', 'Jalan, Irigasi dan Jaringan', 1);
INSERT INTO REKENING VALUES ('4.1.01', 'Pajak Daerah', 2);
INSERT INTO REKENING VALUES ('4.1.02', 'Retribusi Daerah', 2);
INSERT INTO REKENING VALUES ('5.1.01', 'Belanja Pegawai', 3);
INSERT INTO REKENING VALUES ('5.2.01', 'Belanja Barang dan Jasa', 3);
INSERT INTO REKENING VALUES ('6.1.01', 'Penggunaan SiLPA', 4);
INSERT INTO UNIT VALUES ('01', 'Dinas Pendidikan', NULL);
INSERT INTO UNIT VALUES ('01.01', 'Sekolah Dasar', '01');
INSERT INTO UNIT VALUES ('02', 'Dinas Kesehatan', NULL);
INSERT INTO UNIT VALUES ('02.01', 'Puskesmas Kota', '02');
INSERT INTO DANA VALUES ('01', 'APBD');
INSERT INTO DANA VALUES ('02', 'APBN');
INSERT INTO DANA VALUES ('03', 'Hibah');
INSERT INTO ANGGARAN VALUES ('5.1.01', '01', 1500000000);
INSERT INTO ANGGARAN VALUES ('5.1.01', '02', 900000000);
INSERT INTO ANGGARAN VALUES ('5.2.01', '01', 250000000);
INSERT INTO ANGGARAN VALUES ('4.1.01', '01.01', 75000000);
INSERT INTO ANGGARANDANA VALUES ('5.1.01', '01', '01', 1000000000);
INSERT INTO ANGGARANDANA VALUES ('5.1.01', '01', '02', 500000000);
INSERT INTO ANGGARANDANA VALUES ('5.2.01', '01', '01', 250000000);
INSERT INTO ANGGARANDANA VALUES ('5.1.01', '02', '03', 900000000);
