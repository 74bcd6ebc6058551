-- Test data for CommonProcessTests: one input layout (CP) with its formulas, a detail grid (CPGrid), a list grid (CPList).
INSERT INTO InputControl (StylesCode) VALUES ('CP');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemWidth, ItemHeight) VALUES ('CP', 1, '0', 'tabMain', '600', '400');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, Parent) VALUES ('CP', 2, '1', 'pgA', 'tabMain'), ('CP', 3, '1', 'pgB', 'tabMain');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, FieldName, ReferenceFieldName, ReturnData,
	CopyData, NotAllowEmptyType, ShowValidityMessage) VALUES ('CP', 4, '3', 'txtCode', '编码:', 'pgB', 'Code', 'SrcCode', 'True', 'True', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, DataType, FieldName, ReferenceFieldName,
	NotAllowEmptyType, ShowValidityMessage) VALUES ('CP', 5, '3', 'txtQty', '数量:', 'pgB', '1', 'Qty', 'SrcQty', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, DataType, InputDeciLength, FieldName, ReturnNull,
	ReturnData) VALUES ('CP', 6, '3', 'txtPrice', '单价:', 'pgB', '2', '2', 'Price', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, ErrorMessageName, Parent, FieldName, ReferenceFieldName,
	ReferenceMerge, ReturnData, NotAllowEmptyType, ShowValidityMessage) VALUES ('CP', 7, '3', 'txtNote', ':', '备注', 'pgB', 'Note', 'SrcNote', 'True', 'True', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, DataType, InputDeciLength, FieldName, NotAllowEmptyType)
	VALUES ('CP', 8, '3', 'txtAmount', '金额:', 'pgB', '2', '2', 'Amount', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, FieldName, ReferenceFieldName, InsertPeriod,
	InsertEmptyRow, YearAndPeriod, ReturnData) VALUES ('CP', 9, '10', 'cboPeriod', '期间:', 'pgA', 'Year', 'Period', 'True', 'True', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, Parent, FieldName, InsertPeriod) VALUES ('CP', 10, '10', 'cboMonth', 'pgA', 'Month', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, FieldName, ReferenceFieldName, ReturnData, NotAllowEmptyType)
	VALUES ('CP', 11, '10', 'cboKind', '类别:', 'pgA', 'Kind', 'SrcKind', 'True', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, Parent, FieldName, ReturnData, CopyData, DefaultValue)
	VALUES ('CP', 12, '5', 'grpState', 'pgA', 'State', 'True', 'True', '1');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, DefaultValue)
	VALUES ('CP', 13, '6', 'rbOn', '启用', 'grpState', '1'), ('CP', 14, '6', 'rbOff', '停用', 'grpState', '0');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, Parent, FieldName, ReferenceFieldName, ReturnData)
	VALUES ('CP', 15, '4', 'chkFlag', 'pgA', 'Flag', 'SrcFlag', 'True');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, ReferenceFieldName) VALUES ('CP', 16, '7', 'lblTitle', '销售单', 'pgA', 'Title');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, Parent, GridStylesCode, ReturnData, ItemWidth, ItemHeight)
	VALUES ('CP', 17, '8', 'gridDetail', 'pgA', 'CPGrid', 'True', '400', '200');
INSERT INTO StylesData VALUES ('CP', 'cboKinddata', 'SELECT ''甲类'' AS Name, ''A'' AS Value UNION ALL SELECT ''乙类'', ''B''');

INSERT INTO InputControlExpression (StylesCode, Code, ItemID, ColumnId, Expression) VALUES
	('CP', 'E1', 'txtAmount', '', '[txtQty]*[txtPrice]'),
	('CP', 'E2', 'txtQty', '', '[txtAmount]+1[txtNone]'),
	('CP', 'G1', 'gridDetail', 'colAmount', '[[colQty]]*[[colPrice]]+[txtQty]'),
	('CP', 'G2', 'gridDetail', 'colCode', '[[colCode]]+''-''+[[colNote]]'),
	('CP', 'G3', 'gridDetail', 'colCode', '[txtNone]');

INSERT INTO BillGrid (StylesCode, DataTableName) VALUES ('CPGrid', 'Detail'), ('CPList', 'List');
INSERT INTO BillGridList (StylesCode, Seq, ColumnId, FieldsName, HeaderText1, DataType, SumFlag, NotAllowEmpty) VALUES
	('CPGrid', 1, 'colCode', 'Code', '商品', '0', 'False', 'False'),
	('CPGrid', 2, 'colQty', 'Qty', '数量', '1', 'True', 'False'),
	('CPGrid', 3, 'colPrice', 'Price', '单价', '2', 'False', 'True'),
	('CPGrid', 4, 'colAmount', 'Amount', '金额', '2', 'True', 'False'),
	('CPGrid', 5, 'colNote', 'Note', '备注', '0', 'False', 'False'),
	('CPList', 1, 'colCode', 'Code', '编码', '0', 'False', 'False'),
	('CPList', 2, 'colName', 'Name', '名称', '0', 'False', 'False'),
	('CPList', 3, 'colQty', 'Qty', '数量', '2', 'False', 'False'),
	('CPList', 4, 'colDate', 'Date', '日期', '3', 'False', 'False');
