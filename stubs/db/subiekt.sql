-- Stand-in for Subiekt GT's SQL Server database, which can't be had here: the tables and columns
-- that SumatorZK and the Sfera stand-in (stubs/InsERT) use, in the local PostgreSQL, with the
-- T-SQL helpers that the given SQL calls, and demo data. Loading it again starts from scratch.
DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

CREATE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement AS 'SELECT COALESCE($1, $2)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION charindex(text, text) RETURNS integer AS 'SELECT strpos($2, $1)' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

CREATE TABLE kh__Kontrahent (kh_Id int PRIMARY KEY, kh_Symbol varchar(20) NOT NULL);
-- adr_TypAdresu 1: a customer's address (adr_IdObiektu = kh_Id); 8: the company's own.
CREATE TABLE adr__Ewid (adr_Id int PRIMARY KEY, adr_IdObiektu int NOT NULL, adr_TypAdresu int NOT NULL, adr_Symbol varchar(20),
	adr_Nazwa varchar(50), adr_NazwaPelna varchar(255), adr_NIP varchar(20), adr_Telefon varchar(35), adr_Faks varchar(35),
	adr_Poczta varchar(40), adr_Gmina varchar(40), adr_Powiat varchar(40), adr_NrDomu varchar(10), adr_Skrytka varchar(10));
CREATE TABLE adr_Historia (adrh_Id int PRIMARY KEY, adrh_IdAdresu int NOT NULL REFERENCES adr__Ewid, adrh_Nazwa varchar(50), adrh_NIP varchar(20));
CREATE TABLE sl_Kategoria (kat_Id int PRIMARY KEY, kat_Typ int NOT NULL, kat_Nazwa varchar(50));
CREATE TABLE sl_Magazyn (mag_Id int PRIMARY KEY, mag_Symbol varchar(3), mag_Nazwa varchar(50), mag_Glowny boolean NOT NULL);
CREATE TABLE pd_Uzytkownik (uz_Id int PRIMARY KEY, uz_Identyfikator varchar(20), uz_Imie varchar(20), uz_Nazwisko varchar(50), uz_Status int NOT NULL);
-- tw_Rodzaj 1: goods; 2: a service.
CREATE TABLE tw__Towar (tw_Id int PRIMARY KEY, tw_Symbol varchar(20), tw_Nazwa varchar(50), tw_Rodzaj int NOT NULL);
CREATE TABLE tw_Stan (st_TowId int REFERENCES tw__Towar, st_MagId int REFERENCES sl_Magazyn, st_Stan numeric(18,4) NOT NULL,
	st_StanRez numeric(18,4) NOT NULL DEFAULT 0, PRIMARY KEY (st_TowId, st_MagId));
CREATE TABLE nz__Finanse (nzf_Id int PRIMARY KEY, nzf_Data timestamp);
-- dok_Typ 16: a customer order (ZK); the Sfera stand-in's codes give the other kinds.
CREATE TABLE dok__Dokument (dok_Id serial PRIMARY KEY, dok_Typ int NOT NULL, dok_Nr int NOT NULL, dok_NrPelny varchar(30),
	dok_NrPelnyOryg varchar(30), dok_DataWyst timestamp NOT NULL, dok_Status int NOT NULL, dok_KatId int NOT NULL DEFAULT 0,
	dok_OdbiorcaId int NOT NULL REFERENCES kh__Kontrahent, dok_OdbiorcaAdreshId int REFERENCES adr_Historia, dok_Uwagi varchar(500),
	dok_Wystawil varchar(40), dok_DstNrPelny varchar(50), dok_WartNetto numeric(18,2) NOT NULL DEFAULT 0, dok_WartBrutto numeric(18,2) NOT NULL DEFAULT 0);
-- ob_TowId NULL: a one-off service, whose ob_Opis holds name, description and PKWiU on separate lines.
CREATE TABLE dok_Pozycja (ob_Id serial PRIMARY KEY, ob_DokHanId int NOT NULL REFERENCES dok__Dokument ON DELETE CASCADE,
	ob_TowId int REFERENCES tw__Towar, ob_Opis varchar(255), ob_IloscMag numeric(18,4) NOT NULL, ob_Rabat numeric(5,2) NOT NULL DEFAULT 0,
	ob_VatId int NOT NULL, ob_WartNetto numeric(18,2) NOT NULL, ob_WartBrutto numeric(18,2) NOT NULL);

INSERT INTO adr__Ewid (adr_Id, adr_IdObiektu, adr_TypAdresu, adr_Nazwa, adr_NIP) VALUES
	(100, 1, 8, 'Biuro Demo Sp. z o.o.', '525-100-20-30'),
	(1, 1, 1, 'Hurtownia Zefir Sp. z o.o.', '526-000-12-46'),
	(2, 2, 1, 'Sklep Jaskółka', '777-000-23-45'),
	(3, 3, 1, 'Jaskółka Filia Gdańsk', '777-000-23-45'),
	(4, 4, 1, 'Anna Nowak', '');
INSERT INTO kh__Kontrahent VALUES (1, 'ZEFIR'), (2, 'JASKOLKA'), (3, 'JASKOLKA-GD'), (4, 'NOWAK');
INSERT INTO adr_Historia VALUES (1, 1, 'Zefir s.c.', '526-000-12-46'), (2, 1, 'Hurtownia Zefir Sp. z o.o.', '526-000-12-46'),
	(3, 2, 'Sklep Jaskółka', '777-000-23-45'), (4, 3, 'Jaskółka Filia Gdańsk', '777-000-23-45'), (5, 4, 'Anna Nowak', '');
INSERT INTO sl_Kategoria VALUES (1, 2, 'Sklep internetowy'), (2, 2, 'Telefoniczne'), (3, 2, 'Zbiorcze'), (4, 1, 'Sprzedaż detaliczna');
INSERT INTO sl_Magazyn VALUES (1, 'MAG', 'Magazyn główny', true), (2, 'MG2', 'Magazyn pomocniczy', false);
INSERT INTO pd_Uzytkownik VALUES (1, 'ADMIN', 'Jan', 'Kowalski', 1), (2, 'SZEF', 'Ewa', 'Wiśniewska', 0);
INSERT INTO tw__Towar VALUES (1, 'PAP-A4', 'Papier A4', 1), (2, 'TONER', 'Toner', 1), (3, 'SEGR', 'Segregator', 1), (4, 'MONTAZ', 'Montaż', 2);
INSERT INTO tw_Stan VALUES (1, 1, 500, 0), (2, 1, 40, 0), (3, 1, 2, 0), (3, 2, 100, 0);
INSERT INTO nz__Finanse VALUES (1, CURRENT_DATE - 5);

INSERT INTO dok__Dokument (dok_Typ, dok_Nr, dok_NrPelny, dok_NrPelnyOryg, dok_DataWyst, dok_Status, dok_KatId, dok_OdbiorcaId,
	dok_OdbiorcaAdreshId, dok_Uwagi, dok_Wystawil) VALUES
	(16, 1, 'ZK 1/' || EXTRACT(YEAR FROM CURRENT_DATE - 3), 'ZAM/101', CURRENT_DATE - 3, 6, 1, 1, 1, 'pilne', 'Jan Kowalski'),
	(16, 2, 'ZK 2/' || EXTRACT(YEAR FROM CURRENT_DATE - 1), NULL, CURRENT_DATE - 1, 5, 1, 1, 2, NULL, 'Jan Kowalski'),
	(16, 3, 'ZK 3/' || EXTRACT(YEAR FROM CURRENT_DATE), NULL, CURRENT_DATE, 7, 2, 2, 3, 'odbiór osobisty', 'Jan Kowalski'),
	(16, 4, 'ZK 4/' || EXTRACT(YEAR FROM CURRENT_DATE), 'FG/7', CURRENT_DATE, 6, 1, 3, 4, NULL, 'Jan Kowalski'),
	(16, 5, 'ZK 5/' || EXTRACT(YEAR FROM CURRENT_DATE - 45), NULL, CURRENT_DATE - 45, 6, 2, 4, 5, NULL, 'Jan Kowalski'),
	(16, 6, 'ZK 6/' || EXTRACT(YEAR FROM CURRENT_DATE - 2), NULL, CURRENT_DATE - 2, 8, 2, 4, 5, 'zrealizowane', 'Jan Kowalski'),
	(2, 1, 'FS 1/' || EXTRACT(YEAR FROM CURRENT_DATE - 10), NULL, CURRENT_DATE - 10, 0, 4, 2, 3, NULL, 'Jan Kowalski');
INSERT INTO dok_Pozycja (ob_DokHanId, ob_TowId, ob_Opis, ob_IloscMag, ob_VatId, ob_WartNetto, ob_WartBrutto) VALUES
	(1, 1, '', 10, 1, 200, 246), (1, 2, 'czarny', 2, 1, 300, 369),
	(2, 1, '', 5, 1, 100, 123), (2, NULL, E'Transport\nDowóz do klienta\n49.41.19', 1, 1, 50, 61.5),
	(3, 3, '', 5, 1, 40, 49.2), (3, 4, '', 1, 1, 80, 98.4),
	(4, 2, '', 1, 1, 150, 184.5),
	(5, 1, '', 2, 1, 40, 49.2),
	(6, 1, '', 1, 1, 20, 24.6),
	(7, 2, '', 1, 1, 150, 184.5);
UPDATE dok__Dokument SET dok_WartNetto = (SELECT SUM(ob_WartNetto) FROM dok_Pozycja WHERE ob_DokHanId = dok_Id),
	dok_WartBrutto = (SELECT SUM(ob_WartBrutto) FROM dok_Pozycja WHERE ob_DokHanId = dok_Id);
