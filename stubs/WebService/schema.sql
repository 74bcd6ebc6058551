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
	-- Grid settings (GridInput, GridQuery): header rows (1-3), their height, data row height (0 = 20),
	-- the detail table name of GridInput.GridDataSource.
	StylesCode TEXT NOT NULL,
	FixedRows TEXT DEFAULT '1',
	FixedRowHeight TEXT DEFAULT '0',
	DataRowHeight TEXT DEFAULT '0',
	DataTableName TEXT DEFAULT ''
);

CREATE TABLE BillGridList (
	-- Grid columns in Seq order (the columns of a GridTitleDynamic reply too). ColumnId = grid column name;
	-- HeaderText1..3 = header rows; ColumnWidth 0 = 75; DataFormat = .NET format; ColumnAlignment 0 left,
	-- 1 center, 2 right; DataType = ColumnDataType (0 text, 1 integer, 2 decimal, 3 date, 4 check box,
	-- 5 double, 6 money, 8 numeric); HelpCode/HelpSql = consult; JudgeCode/JudgeSql = validity check;
	-- SumFlag = summed in the sum row; ReturnClientData = drop-down from the <ColumnId>data list (Name shown,
	-- Value stored); ChartAnalyse 1 row label, 2 series, 3 series selected; ReferenceFieldName/CopyData as for fields.
	StylesCode TEXT NOT NULL,
	Seq INTEGER DEFAULT 0,
	ColumnId TEXT DEFAULT '',
	FieldsName TEXT DEFAULT '',
	HeaderText1 TEXT DEFAULT '',
	HeaderText2 TEXT DEFAULT '',
	HeaderText3 TEXT DEFAULT '',
	ColumnWidth TEXT DEFAULT '0',
	Hidden TEXT DEFAULT 'False',
	ReadOnly TEXT DEFAULT 'False',
	DataFormat TEXT DEFAULT '',
	ColumnAlignment TEXT DEFAULT '0',
	DataType TEXT DEFAULT '0',
	ExpressionCode TEXT DEFAULT '',
	HelpCode TEXT DEFAULT '',
	HelpSql TEXT DEFAULT '',
	JudgeCode TEXT DEFAULT '',
	JudgeSql TEXT DEFAULT '',
	NotAllowEmpty TEXT DEFAULT 'False',
	SumFlag TEXT DEFAULT 'False',
	ReturnClientData TEXT DEFAULT 'False',
	ChartAnalyse TEXT DEFAULT '0',
	DefaultValue TEXT DEFAULT '',
	ReferenceFieldName TEXT DEFAULT '',
	CopyData TEXT DEFAULT 'False'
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
