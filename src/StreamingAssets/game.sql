-- The save's schema and starting rows; the build turns this into StreamingAssets/game.db.
CREATE TABLE gameData (coin INTEGER NOT NULL, diamond INTEGER NOT NULL);
CREATE TABLE HasItems (id INTEGER NOT NULL, type TEXT NOT NULL);
CREATE TABLE UsingItems (id INTEGER NOT NULL, type TEXT NOT NULL);
CREATE TABLE TechItems (id INTEGER PRIMARY KEY, level INTEGER NOT NULL, perLevelUp REAL NOT NULL);
INSERT INTO gameData VALUES (0, 0);
INSERT INTO HasItems VALUES (1, 'Head'), (1, 'Body'), (1, 'Tail'), (1, 'Robot');
INSERT INTO UsingItems VALUES (1, 'Head'), (1, 'Body'), (1, 'Tail'), (1, 'Robot');
-- In the order Rocket reads them: hit protection (percent), mass, body fuel, thunder, suction,
-- coins, air resistance, head fuel, protection time (seconds).
INSERT INTO TechItems VALUES (1, 0, 3), (2, 0, 0.03), (3, 0, 0.05), (4, 0, 0.05), (5, 0, 0.1),
  (6, 0, 0.1), (7, 0, 0.05), (8, 0, 0.05), (9, 0, 0.5);
