-- The CW Admin database: the tables and columns the program reads and writes, and the two
-- procedures Edit > Schedule runs. worktemp, rpt3 and oldroutee are made by the program itself
-- (SELECT ... INTO).

CREATE TABLE employee (
    emp_id VARCHAR(4) NOT NULL PRIMARY KEY,
    dept VARCHAR(2),
    plant VARCHAR(2),
    first_name VARCHAR(15),
    last_name VARCHAR(15),
    shift VARCHAR(2),
    workcenter VARCHAR(6),
    direct BIT,
    stime INT,
    etime INT,
    job_class VARCHAR(3),
    date DATETIME
)
GO
CREATE TABLE reasons (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    code VARCHAR(3),
    reason VARCHAR(35)
)
GO
CREATE TABLE shifts (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    shift VARCHAR(2),
    descript VARCHAR(30),
    stime INT,
    etime INT,
    premium DECIMAL(8,2),
    overtime DECIMAL(8,2)
)
GO
CREATE TABLE workcntr (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    workcenter VARCHAR(6),
    descript VARCHAR(15),
    group_name VARCHAR(6),
    costcenter VARCHAR(2),
    job_class VARCHAR(3),
    direct BIT,
    machine VARCHAR(6),
    conversion DECIMAL(12,4),
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    shiftstart INT,
    shiftlen INT
)
GO
-- jobe and routee: the columns after id stand in MoveX file order (H and D lines).
CREATE TABLE jobe (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    mfg_root VARCHAR(8),
    cust_name VARCHAR(25),
    alloy VARCHAR(10),
    qty_order INT,
    end_date DATETIME
)
GO
CREATE TABLE routee (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    workcenter VARCHAR(6),
    qty_rel INT,
    qty_comp INT,
    hrs_run DECIMAL(9,2),
    rtext1 VARCHAR(40),
    rtext2 VARCHAR(40),
    rtext3 VARCHAR(40),
    rtext4 VARCHAR(40),
    rtext5 VARCHAR(40),
    rtext6 VARCHAR(40),
    rtext7 VARCHAR(40),
    rtext8 VARCHAR(40),
    rtext9 VARCHAR(40),
    rtext10 VARCHAR(40),
    qty_tot INT,
    qty_done INT,
    qty_in INT,
    qty_out INT
)
GO
CREATE TABLE workschd (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    workcenter VARCHAR(6),
    priority INT,
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    status VARCHAR(3),
    diameter DECIMAL(9,4),
    act_count DECIMAL(19,0),
    strand DECIMAL(9,2),
    qty_tot INT,
    comments VARCHAR(50),
    lub VARCHAR(4),
    coating VARCHAR(4),
    temp VARCHAR(4),
    package VARCHAR(4),
    tolerance VARCHAR(5)
)
GO
CREATE TABLE makeschd (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    workcenter VARCHAR(6),
    priority INT,
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    status VARCHAR(3),
    act_count DECIMAL(19,0),
    comments VARCHAR(50)
)
GO
CREATE TABLE workdata (
    id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    workcenter VARCHAR(6),
    descript VARCHAR(15),
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    sdate DATETIME,
    stime INT,
    edate DATETIME,
    etime INT,
    status VARCHAR(3),
    reason VARCHAR(3),
    weight DECIMAL(12,2),
    count INT
)
GO
CREATE TABLE rpt3a (
    workcenter VARCHAR(6),
    mfg_root VARCHAR(8),
    mfg_proc VARCHAR(2),
    diameter DECIMAL(9,4),
    date DATETIME,
    shift VARCHAR(2),
    hrs DECIMAL(9,2),
    run DECIMAL(9,2),
    setup DECIMAL(9,2),
    tlbs DECIMAL(12,2),
    albs DECIMAL(12,2),
    slbs DECIMAL(12,2),
    tcount DECIMAL(12,0),
    acount DECIMAL(12,0),
    scount DECIMAL(12,0),
    lbs_per_hr DECIMAL(9,2),
    wcshort VARCHAR(4)
)
GO
CREATE TABLE machsumm (
    workcenter VARCHAR(6),
    date DATETIME,
    hrs DECIMAL(9,2),
    run DECIMAL(9,2),
    setup DECIMAL(9,2),
    tlbs DECIMAL(12,2),
    albs DECIMAL(12,2),
    slbs DECIMAL(12,2),
    tcount DECIMAL(12,0),
    acount DECIMAL(12,0),
    scount DECIMAL(12,0),
    stdrun DECIMAL(9,2)
)
GO
-- makeschd anew from the imported routing: one row per routee row, keeping priority, status,
-- act_count and comments of the workschd row of the same job and process (a new one gets
-- priority 0).
CREATE PROCEDURE CreateMakeSchd AS
BEGIN
    DELETE FROM makeschd;
    INSERT INTO makeschd (workcenter, priority, mfg_root, mfg_proc, status, act_count, comments)
        SELECT workcenter, 0, mfg_root, mfg_proc, '', 0, '' FROM routee;
    UPDATE makeschd SET priority = w.priority, status = w.status, act_count = w.act_count,
        comments = w.comments
        FROM makeschd m INNER JOIN workschd w ON m.mfg_root = w.mfg_root AND m.mfg_proc = w.mfg_proc;
END
GO
-- workschd made to match makeschd: rows no longer there removed, priorities changed, new rows
-- added; act_count is kept.
CREATE PROCEDURE ApplySchdChanges AS
BEGIN
    DELETE FROM workschd WHERE NOT EXISTS (SELECT * FROM makeschd m
        WHERE m.workcenter = workschd.workcenter AND m.mfg_root = workschd.mfg_root
        AND m.mfg_proc = workschd.mfg_proc);
    UPDATE workschd SET priority = m.priority
        FROM workschd w INNER JOIN makeschd m ON m.workcenter = w.workcenter
        AND m.mfg_root = w.mfg_root AND m.mfg_proc = w.mfg_proc;
    INSERT INTO workschd (workcenter, priority, mfg_root, mfg_proc, status, act_count, comments)
        SELECT m.workcenter, m.priority, m.mfg_root, m.mfg_proc, m.status, m.act_count, m.comments
        FROM makeschd m WHERE NOT EXISTS (SELECT * FROM workschd w
            WHERE m.workcenter = w.workcenter AND m.mfg_root = w.mfg_root
            AND m.mfg_proc = w.mfg_proc);
END
GO
