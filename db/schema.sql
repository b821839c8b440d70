-- MariaDB schema of the library database (the site was made for SQL Server).
CREATE TABLE tblcategory (id TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY, name VARCHAR(50), status BOOL);
CREATE TABLE tblwriter (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(50), surname VARCHAR(50), detail TEXT, status BOOL);
CREATE TABLE tblbook (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(100), category TINYINT UNSIGNED REFERENCES tblcategory(id),
  writer INT REFERENCES tblwriter(id), publicationyear VARCHAR(10), publicationhome VARCHAR(100), pages VARCHAR(10), status BOOL, bookphoto VARCHAR(250));
CREATE TABLE tblemployee (id TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY, employee VARCHAR(50), status BOOL);
CREATE TABLE tbluser (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(50), surname VARCHAR(50), username VARCHAR(50), password VARCHAR(50),
  phone VARCHAR(20), email VARCHAR(100), photo VARCHAR(250), school VARCHAR(100), status BOOL);
CREATE TABLE tblmovement (id INT AUTO_INCREMENT PRIMARY KEY, book INT REFERENCES tblbook(id), users INT REFERENCES tbluser(id),
  employee TINYINT UNSIGNED REFERENCES tblemployee(id), purchasedate DATETIME, returndate DATETIME, transactionstatus BOOL, memberdate DATETIME);
CREATE TABLE tblpunishment (id INT AUTO_INCREMENT PRIMARY KEY, users INT REFERENCES tbluser(id), movement INT REFERENCES tblmovement(id),
  startingdate DATETIME, enddate DATETIME, money DECIMAL(18,2));
CREATE TABLE tbltill (id INT AUTO_INCREMENT PRIMARY KEY, month VARCHAR(20), total DECIMAL(18,2));
CREATE TABLE tblaboutus (id TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY, explanation TEXT);
CREATE TABLE tblcontact (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(50), mail VARCHAR(100), subject VARCHAR(100), message TEXT);
CREATE TABLE tblmessage (id INT AUTO_INCREMENT PRIMARY KEY, sender VARCHAR(100), receiver VARCHAR(100), subject VARCHAR(100), contents TEXT, date DATETIME);
CREATE TABLE tblannouncements (id TINYINT UNSIGNED AUTO_INCREMENT PRIMARY KEY, category VARCHAR(50), contents TEXT, date DATETIME);
CREATE TABLE tbladmin (id INT AUTO_INCREMENT PRIMARY KEY, username VARCHAR(50), password VARCHAR(50), authority CHAR(1));

DELIMITER //
CREATE PROCEDURE AuthorWithTheMostBooks()
  SELECT CONCAT(w.name, ' ', w.surname) FROM tblbook b JOIN tblwriter w ON w.id = b.writer GROUP BY w.id ORDER BY COUNT(*) DESC LIMIT 1 //
CREATE PROCEDURE MOSTREADINGBOOK()
  SELECT b.name FROM tblmovement m JOIN tblbook b ON b.id = m.book GROUP BY b.id ORDER BY COUNT(*) DESC LIMIT 1 //
CREATE PROCEDURE successfulemployee()
  SELECT e.employee FROM tblmovement m JOIN tblemployee e ON e.id = m.employee GROUP BY e.id ORDER BY COUNT(*) DESC LIMIT 1 //
CREATE PROCEDURE activeuser()
  SELECT CONCAT(u.name, ' ', u.surname) FROM tblmovement m JOIN tbluser u ON u.id = m.users GROUP BY u.id ORDER BY COUNT(*) DESC LIMIT 1 //
CREATE PROCEDURE MostActiveUseR() CALL activeuser() //
DELIMITER ;

INSERT INTO tblaboutus (explanation) VALUES ('Our library lends books to its members and keeps its catalogue, writers and loans in one place.');
