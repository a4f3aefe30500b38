-- Election database schema: the tables and columns the program uses.
-- Load it into an election database, e.g.: mysql election_on < sql/election.sql

CREATE TABLE elc_riding (
	ID INT NOT NULL PRIMARY KEY,
	rdg_datafeedID INT NOT NULL,
	rdg_date DATE NOT NULL,
	rdg_pollsreporting INT NOT NULL DEFAULT 0,
	rdg_totalpolls INT NOT NULL DEFAULT 0,
	rdg_elected_partyID INT NULL
);

CREATE TABLE elc_party (
	ID INT NOT NULL PRIMARY KEY,
	prt_datafeedChar VARCHAR(10) NULL,
	prt_name_short_1 VARCHAR(20) NOT NULL,
	prt_date DATE NOT NULL,
	prt_leading INT NOT NULL DEFAULT 0
);

CREATE TABLE elc_candidates (
	ID INT NOT NULL PRIMARY KEY,
	cnd_ridingID INT NOT NULL,
	cnd_partyID INT NOT NULL,
	cnd_lastname VARCHAR(50) NOT NULL,
	cnd_firstname VARCHAR(50) NOT NULL,
	cnd_date DATE NOT NULL,
	cnd_votes INT NOT NULL DEFAULT 0,
	cnd_elected TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE datafeed_report (
	ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	ridingID INT NOT NULL,
	pollsReported INT NOT NULL,
	electionDate DATETIME NOT NULL
);

CREATE TABLE datafeed_report_candidate (
	datafeed_reportID INT NOT NULL,
	candidateID INT NOT NULL,
	votes INT NOT NULL
);

CREATE TABLE agent_status (
	module_name VARCHAR(50) NOT NULL PRIMARY KEY,
	running TINYINT NOT NULL,
	status VARCHAR(255) NOT NULL,
	n INT NOT NULL,
	updated DATETIME NOT NULL
);
