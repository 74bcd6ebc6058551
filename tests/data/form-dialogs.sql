-- Test data for FormDialogTests, run after example.sql: the row input's query button hidden (automatic query),
-- a query condition form with a condition grid (QcGrid: field, comparison, value, relation), a second grid placed
-- before the bill's detail grid.
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, NotAutoCreated, Visible) VALUES ('CustomerRow', 8, '9', 'QueryButton', 'True', 'False');
INSERT INTO InputControl (StylesCode, GroupInputName, FormWidth, FormHeight) VALUES ('QcGrid', '条件', '400', '240');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemWidth, ItemHeight, GridStylesCode) VALUES ('QcGrid', 1, '8', 'QcGrid', '380', '150', 'QcGridGrid');
INSERT INTO BillGrid (StylesCode) VALUES ('QcGridGrid');
INSERT INTO BillGridList (StylesCode, Seq, ColumnId, FieldsName, HeaderText1, ReturnClientData) VALUES ('QcGridGrid', 1, 'FieldColName', 'Field', '字段', 'True'),
	('QcGridGrid', 2, 'QcTypeColName', 'QcType', '比较', 'True'), ('QcGridGrid', 3, 'ValueColName', 'Value', '值', 'False'),
	('QcGridGrid', 4, 'LcTypeColName', 'LcType', '关系', 'True');
INSERT INTO StylesData (StylesCode, TableName, Sql) VALUES
	('QcGridGrid', 'FieldColNamedata', 'SELECT ''客户'' AS Name, ''CustomerCode'' AS Value, 0 AS DataType, ''Consult'' AS HelpCode UNION ALL SELECT ''金额'', ''Amount'', 2, '''' UNION ALL SELECT ''已审核'', ''Audited'', 7, '''''),
	('QcGridGrid', 'QcTypeColNamedata', 'SELECT ''等于'' AS Name, ''='' AS Value UNION ALL SELECT ''大于'', ''>'''),
	('QcGridGrid', 'LcTypeColNamedata', 'SELECT ''并且'' AS Name, ''AND'' AS Value UNION ALL SELECT ''或者'', ''OR''');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemTop, ItemLeft, ItemWidth, ItemHeight, GridStylesCode)
	VALUES ('SalesBill', 6, '8', 'NoteGrid', '476', '10', '300', '40', 'NoteGrid');
INSERT INTO BillGrid (StylesCode, DataTableName) VALUES ('NoteGrid', 'BillNote');
INSERT INTO BillGridList (StylesCode, Seq, ColumnId, FieldsName, HeaderText1) VALUES ('NoteGrid', 1, 'Note', 'Note', '附注');
