-- Stand-in for the application server's database schema: layout tables, lookup lists, server object registry.
-- Layout values are text ('True'/'False', numbers that parse); a row names only what differs from the defaults.
-- StylesCode ties a layout row to its style code; Seq orders the rows (parents before children).

CREATE TABLE InputControl (
	StylesCode TEXT NOT NULL,
	GroupInputName TEXT DEFAULT '',
	FormWidth TEXT DEFAULT '0',
	FormHeight TEXT DEFAULT '0',
	TypeCode TEXT DEFAULT '0',
	DefaultFocus TEXT DEFAULT '',
	LocationFocus TEXT DEFAULT 'False',
	HelpKeyword TEXT DEFAULT '',
	ServerQueryOperationObjectCode TEXT DEFAULT ''
);

CREATE TABLE InputControlList (
	StylesCode TEXT NOT NULL,
	Seq INTEGER DEFAULT 0,
	ControlType TEXT DEFAULT '0',
	ItemID TEXT DEFAULT '',
	ItemName TEXT DEFAULT '',
	Parent TEXT DEFAULT '',
	ItemTop TEXT DEFAULT '0',
	ItemLeft TEXT DEFAULT '0',
	ItemWidth TEXT DEFAULT '0',
	ItemHeight TEXT DEFAULT '0',
	DataType TEXT DEFAULT '0',
	Anchor TEXT DEFAULT '0',
	HelpFlag TEXT DEFAULT 'False',
	HelpCode TEXT DEFAULT '',
	HelpSql TEXT DEFAULT '',
	JudgeCode TEXT DEFAULT '',
	JudgeSql TEXT DEFAULT '',
	Inputlength TEXT DEFAULT '0',
	InputIntlength TEXT DEFAULT '0',
	InputDeciLength TEXT DEFAULT '0',
	QueryConnectionType TEXT DEFAULT '0',
	NotAllowEmptyType TEXT DEFAULT 'False',
	Visible TEXT DEFAULT 'True',
	StateUpdate TEXT DEFAULT 'False',
	StateAdd TEXT DEFAULT 'False',
	StateBrowse TEXT DEFAULT 'False',
	NotAutoCreated TEXT DEFAULT 'False',
	Multiline TEXT DEFAULT 'False',
	ReturnNull TEXT DEFAULT 'False',
	InputAllChar TEXT DEFAULT 'False',
	ReturnData TEXT DEFAULT 'False',
	ReadOnly TEXT DEFAULT 'False',
	CopyData TEXT DEFAULT 'False',
	InsertEmptyRow TEXT DEFAULT 'False',
	InsertPeriod TEXT DEFAULT 'False',
	ReferenceMerge TEXT DEFAULT 'False',
	Positive TEXT DEFAULT 'False',
	ShowValidityMessage TEXT DEFAULT 'False',
	ZeroClear TEXT DEFAULT 'False',
	Resume TEXT DEFAULT 'False',
	YearAndPeriod TEXT DEFAULT 'False',
	ShowDefaultValue TEXT DEFAULT 'False',
	SpecialHelp TEXT DEFAULT 'False',
	SpecialHelpWindowCode TEXT DEFAULT '',
	ExpressionCode TEXT DEFAULT '',
	FieldName TEXT DEFAULT '',
	ReferenceFieldName TEXT DEFAULT '',
	MoveFocus TEXT DEFAULT '',
	DefaultValue TEXT DEFAULT '',
	FontName TEXT DEFAULT 'SimSun',
	FontSize TEXT DEFAULT '9',
	FontBold TEXT DEFAULT 'False',
	GridStylesCode TEXT DEFAULT '',
	ErrorMessageName TEXT DEFAULT '',
	MaxLimit TEXT DEFAULT '0',
	Minlimit TEXT DEFAULT '0',
	MaxValue TEXT DEFAULT '0',
	MinValue TEXT DEFAULT '0'
);

-- Code is the expression code that a field's ExpressionCode names; ColumnId empty = form field formula.
CREATE TABLE InputControlExpression (
	StylesCode TEXT NOT NULL,
	Code TEXT DEFAULT '',
	ItemID TEXT DEFAULT '',
	ColumnId TEXT DEFAULT '',
	Expression TEXT DEFAULT ''
);

CREATE TABLE BillGrid (
	StylesCode TEXT NOT NULL
	-- grid columns: completed by the grids work
);

CREATE TABLE BillGridList (
	StylesCode TEXT NOT NULL,
	Seq INTEGER DEFAULT 0
	-- grid columns: completed by the grids work
);

-- Lookup lists sent with a style code: Sql gives Name and Value columns, returned under TableName
-- (combos read <ItemID>data, grid columns <ColumnName>data).
CREATE TABLE StylesData (
	StylesCode TEXT NOT NULL,
	TableName TEXT NOT NULL,
	Sql TEXT NOT NULL
);

-- Server objects: statements run in Seq order in one transaction. With SourceTable once per row of that
-- request table (@Column); otherwise once (@Name from QueryCondition, InParameter columns by name).
-- An empty Sql runs the request's InParameter.Sql.
CREATE TABLE ServerObject (
	ObjectCode TEXT NOT NULL,
	Seq INTEGER DEFAULT 0,
	SourceTable TEXT DEFAULT '',
	Sql TEXT DEFAULT '',
	ReturnTableName TEXT DEFAULT ''
);
