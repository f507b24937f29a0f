-- Schema of authorize.db, the file-check database that xstartup copies from beside the
-- executable to the user's folder. Each table holds at most one row: the program version and
-- the SHA-256 of one shipped file, as Util_Misc.computeSHA256_hash_value writes it. The tables
-- are empty on a fresh install; the first start records the hashes.
CREATE TABLE shastymexe (version TEXT, sha256 TEXT);
CREATE TABLE shata (version TEXT, sha256 TEXT);
CREATE TABLE shaxs (version TEXT, sha256 TEXT);
