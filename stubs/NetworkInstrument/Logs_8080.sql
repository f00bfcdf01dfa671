-- The stand-in instrument's database (stubs/NetworkInstrument), as the database viewer (018) finds
-- it: role ccode, database Logs_8080 on this machine's PostgreSQL. .ci/run creates the role and the
-- database and runs this file each time; it adds what is missing and keeps what is there.
SET client_min_messages = warning;
SET ROLE ccode;
CREATE TABLE IF NOT EXISTS instrumentlog (id serial PRIMARY KEY, datetime timestamp NOT NULL, message text);
CREATE TABLE IF NOT EXISTS history (id serial PRIMARY KEY, datetime timestamp NOT NULL, procedure text, result text);
INSERT INTO instrumentlog (id, datetime, message) VALUES
    (1, '2026-01-05 08:00:00', 'Instrument started'),
    (2, '2026-01-05 08:02:30', 'Cell temperature stable at 25.0 C'),
    (3, '2026-01-05 08:10:00', 'Run 1 started'),
    (4, '2026-01-05 08:55:12', 'Run 1 completed')
ON CONFLICT (id) DO NOTHING;
INSERT INTO history (id, datetime, procedure, result) VALUES
    (1, '2026-01-05 08:10:00', 'Ramp 10 C/min to 200 C', 'Complete'),
    (2, '2026-01-06 09:00:00', 'Isothermal 5 min at 150 C', 'Complete')
ON CONFLICT (id) DO NOTHING;
SELECT setval('instrumentlog_id_seq', (SELECT max(id) FROM instrumentlog));
SELECT setval('history_id_seq', (SELECT max(id) FROM history));
