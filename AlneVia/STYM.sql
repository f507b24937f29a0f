-- Schema and seed rows of STYM.db, the program's database. DB_Util.Set_up_db copies it from
-- beside the executable to the user's folder on the first start. Types follow how DB_Util reads
-- each column: INT for the (int) casts (System.Data.SQLite returns INTEGER as long), DATETIME for
-- the (DateTime) casts, TEXT for the flags ('true'/'false', 'True'/'False', 'Y'/'N').

-- The tree: one library root (id 0), then terms, courses (termid) and decks (courseid).
CREATE TABLE Libraries (id INT PRIMARY KEY, name TEXT, isexpanded TEXT DEFAULT 'false', isselected TEXT DEFAULT 'false');
CREATE TABLE Terms (id INT PRIMARY KEY, name TEXT, added DATETIME, isexpanded TEXT DEFAULT 'false', isselected TEXT DEFAULT 'false');
CREATE TABLE Courses (id INT PRIMARY KEY, name TEXT, added DATETIME, termid INT, isexpanded TEXT DEFAULT 'false', isselected TEXT DEFAULT 'false');
CREATE TABLE Decks (id INT PRIMARY KEY, name TEXT, added DATETIME, courseid INT, codealpha TEXT, codenum INT,
    manual_evershuffled TEXT, auto_evershuffled TEXT, isexpanded TEXT DEFAULT 'false', isselected TEXT DEFAULT 'false');
CREATE TABLE Cards (id INT PRIMARY KEY, deckid INT, question TEXT, answer TEXT, added DATETIME, pos INT,
    manual_shuffledpos INT, auto_shuffledpos INT, sacertainty TEXT, saanswer TEXT, codealpha TEXT, codenum INT, deckcode TEXT);

-- Counters: each Set_Next_..._Number stores and returns the stored value + 1. Deck_Code is the
-- letter code the next deck gets. Terms, courses and decks count in ranges far apart (from 0,
-- 1,000,000 and 2,000,000), since the navigator tree finds its items by ID alone.
CREATE TABLE SysNums (Term_Number INT, Course_Number INT, Deck_Number INT, Card_Number INT,
    Rtest_Number INT, Audio_Number INT, Deck_Code TEXT);
CREATE TABLE StateSettings (SortOrder TEXT);

-- Study options: program defaults (PDOptions) and the user's options (UMOptions), one row per
-- study mode (M manual, A auto, S self-assessment, R random test, I program options); a new
-- deck copies the user's row of each mode into CLStudyOptions (key deck id + mode).
CREATE TABLE PDOptions (StudyMode TEXT PRIMARY KEY, SelectCat TEXT, BegRange INT NOT NULL, EndRange INT NOT NULL,
    SA TEXT, EC TEXT, VC TEXT, MC TEXT, SC TEXT, NC TEXT, NI TEXT, SI TEXT, MI TEXT, VI TEXT, EI TEXT, NA TEXT,
    Display TEXT, CLOrder TEXT, QTime INT NOT NULL, ATime INT NOT NULL, QATime INT NOT NULL,
    QTimeAQ INT NOT NULL, ATimeAQ INT NOT NULL, Qphraseindex INT NOT NULL, Qphrase TEXT,
    Aphraseindex INT NOT NULL, Aphrase TEXT, IsSpeechOn TEXT, Voice TEXT, VoiceID TEXT,
    Volume REAL NOT NULL, Rate REAL NOT NULL, HLWord TEXT, DisplayWord TEXT,
    AudioType TEXT, AudioFile TEXT, AudioDir TEXT, AddToItunes TEXT, Playlist TEXT, FirstTimeInMode TEXT);
CREATE TABLE UMOptions (StudyMode TEXT PRIMARY KEY, SelectCat TEXT, BegRange INT NOT NULL, EndRange INT NOT NULL,
    SA TEXT, EC TEXT, VC TEXT, MC TEXT, SC TEXT, NC TEXT, NI TEXT, SI TEXT, MI TEXT, VI TEXT, EI TEXT, NA TEXT,
    Display TEXT, CLOrder TEXT, QTime INT NOT NULL, ATime INT NOT NULL, QATime INT NOT NULL,
    QTimeAQ INT NOT NULL, ATimeAQ INT NOT NULL, Qphraseindex INT NOT NULL, Qphrase TEXT,
    Aphraseindex INT NOT NULL, Aphrase TEXT, IsSpeechOn TEXT, Voice TEXT, VoiceID TEXT,
    Volume REAL NOT NULL, Rate REAL NOT NULL, HLWord TEXT, DisplayWord TEXT,
    AudioType TEXT, AudioFile TEXT, AudioDir TEXT, AddToItunes TEXT, Playlist TEXT, FirstTimeInMode TEXT);
CREATE TABLE CLStudyOptions (CLID_Mode TEXT PRIMARY KEY, DeckID INT, StudyMode TEXT, SelectCat TEXT,
    BegRange INT NOT NULL, EndRange INT NOT NULL,
    SA TEXT, EC TEXT, VC TEXT, MC TEXT, SC TEXT, NC TEXT, NI TEXT, SI TEXT, MI TEXT, VI TEXT, EI TEXT, NA TEXT,
    Display TEXT, CLOrder TEXT, QTime INT NOT NULL, ATime INT NOT NULL, QATime INT NOT NULL,
    QTimeAQ INT NOT NULL, ATimeAQ INT NOT NULL, Qphraseindex INT NOT NULL, Qphrase TEXT,
    Aphraseindex INT NOT NULL, Aphrase TEXT, IsSpeechOn TEXT, Voice TEXT, VoiceID TEXT,
    Volume REAL NOT NULL, Rate REAL NOT NULL, HLWord TEXT, DisplayWord TEXT,
    AudioType TEXT, AudioFile TEXT, OverwriteFile TEXT, AudioDir TEXT, CreateDir TEXT,
    AddToItunes TEXT, Playlist TEXT, ShowCardID TEXT, FirstTimeInMode TEXT);

-- Random-test results; added is text, read back with the invariant culture.
CREATE TABLE RTests (id INT PRIMARY KEY, added TEXT, deckid INT, totalqstns INT, numcorrect INT,
    numincorrect INT, numnotanswered INT, pcnt_correct_answered TEXT, pcnt_correct_total TEXT);

-- Trial bookkeeping: one row per trial check (entrynum repeats), the one-and-done marker, and
-- the limits of terms, courses and decks for a trial (mxt...) and an activated copy (mxa...).
CREATE TABLE Tdts (entrynum INT, timepoint TEXT, isafter TEXT, calledfrom TEXT);
CREATE TABLE Vermont (burlington TEXT);
CREATE TABLE mxnums (mxttrm INT, mxtcrs INT, mxtdck INT, mxatrm INT, mxacrs INT, mxadck INT);

-- Test switches of the test screen, all 'false'.
CREATE TABLE Test (bu_start_time TEXT, bu_initialization TEXT, bu_db_setup TEXT, db_connection TEXT,
    db_integrity TEXT, ta_integrity TEXT, bu_general TEXT, bu_activation TEXT, bu_keymaxused TEXT,
    bu_datetime TEXT, bu_virtualmachine TEXT);

-- Version and the activation record.
CREATE TABLE sys (Version TEXT, ReleaseDate TEXT, Act_Key TEXT, Act_date TEXT, Act_time TEXT,
    Act_date_short TEXT, Act_time_short TEXT, Act_date_local DATETIME, Act_date_utc DATETIME);

-- Logs of audio files made and of timings.
CREATE TABLE Audiolog (id INT PRIMARY KEY, filetype TEXT, created DATETIME, coursename TEXT, cardorder TEXT,
    deckname TEXT, filename TEXT, qadoindicator TEXT, srate REAL, svolume REAL, svoice TEXT, taa INT, taq INT,
    cardcount INT, playlistname TEXT, begintime TEXT, endtime TEXT, elapsedtime TEXT);
CREATE TABLE AudioLogDetails (id INT, det_id INT, det_date TEXT, det_time TEXT, line_1 TEXT);
CREATE TABLE Performance (ID INT, Description TEXT, loggedtime DATETIME, kind TEXT, year INT, month INT,
    day INT, dayofyear INT, hour INT, minute INT, second INT, millisecond INT);

-- Seed rows.
INSERT INTO Libraries (id, name) VALUES (0, 'Library');
INSERT INTO SysNums VALUES (0, 1000000, 2000000, 0, 0, 0, 'A');
INSERT INTO StateSettings VALUES ('I');
INSERT INTO PDOptions SELECT column1, 'A', -1, -1,
    'true', 'true', 'true', 'true', 'true', 'true', 'true', 'true', 'true', 'true', 'true', 'true',
    'Q', 'A', 3, 3, 3, 3, 3, 0, 'Question', 0, 'Answer', 'Y', '', '', 50, 0, 'false', 'false',
    'mp3', '', '', 'N', '', 'true'
    FROM (VALUES ('M'), ('A'), ('S'), ('R'), ('I'));
INSERT INTO UMOptions SELECT * FROM PDOptions;
INSERT INTO Vermont VALUES ('none');
INSERT INTO mxnums VALUES (2, 4, 8, 100, 500, 2000);
INSERT INTO Test VALUES ('false', 'false', 'false', 'false', 'false', 'false', 'false', 'false', 'false', 'false', 'false');
INSERT INTO sys (Version, ReleaseDate) VALUES ('1.0.0.0', '');
