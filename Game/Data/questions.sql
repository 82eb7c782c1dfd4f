-- The question database (yes1.mp3): the table that Question.cs maps, and 120 questions for each
-- level 1 to 15, made here: sums for levels 1-5, differences for 6-10, products for 11-15. The
-- right answer is at TrueCase (1-4); the other choices are steps of the same size around it.
CREATE TABLE question (
  id TEXT PRIMARY KEY,
  Question TEXT NOT NULL,
  CaseA TEXT NOT NULL,
  CaseB TEXT NOT NULL,
  CaseC TEXT NOT NULL,
  CaseD TEXT NOT NULL,
  TrueCase INTEGER NOT NULL,
  q INTEGER NOT NULL
);

INSERT INTO question (id, Question, CaseA, CaseB, CaseC, CaseD, TrueCase, q)
WITH RECURSIVE
  level(q) AS (SELECT 1 UNION ALL SELECT q + 1 FROM level WHERE q < 15),
  n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 120),
  operands AS (
    SELECT q, i, ((i + q) % 4) + 1 AS t,
      CASE WHEN q <= 5 THEN 10 + (i * 7 + q * 3) % (10 * q)
           WHEN q <= 10 THEN 40 * q + (i * 13) % (50 * q)
           ELSE 3 + (i * 7 + q) % (2 * q) END AS a,
      CASE WHEN q <= 5 THEN 5 + (i * 11 + q) % (10 * q)
           WHEN q <= 10 THEN 1 + (i * 7) % (20 * q)
           ELSE 11 + (i * 13) % (5 * q) END AS b
    FROM level, n),
  answers AS (
    SELECT q, i, t, a, b,
      CASE WHEN q <= 5 THEN ' + ' WHEN q <= 10 THEN ' - ' ELSE ' x ' END AS op,
      CASE WHEN q <= 5 THEN a + b WHEN q <= 10 THEN a - b ELSE a * b END AS r,
      CASE WHEN q <= 5 THEN 1 + i % 4 WHEN q <= 10 THEN 1 + i % 9 ELSE a END AS step
    FROM operands)
SELECT 'q' || q || '-' || i,
  'Kết quả của phép tính ' || a || op || b || ' là bao nhiêu?',
  r + (1 - t) * step, r + (2 - t) * step, r + (3 - t) * step, r + (4 - t) * step,
  t, q
FROM answers;
