-- Test data for FrmBillTests, run after example.sql: a linked (consign) table read with a bill, the accounting
-- period, delete and check objects, a save that echoes what it received, reference/copy settings of a grid column.
CREATE TABLE BillLink (BillId INTEGER, SourceCode TEXT);
INSERT INTO BillLink VALUES (2, 'SO-7'), (2, 'SO-8');
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql, ReturnTableName) VALUES
	('BillQuery', 3, '', 'SELECT BillId, SourceCode FROM BillLink WHERE BillId = @BillId', 'BillLink'),
	('GetKyYearPeriod', 1, '', 'SELECT ''2024'' AS KjYear, ''06'' AS Period WHERE @Date <> ''''', 'ReturnTable'),
	('BillDelete', 1, '', 'DELETE FROM Bill WHERE BillId = @BillId', ''),
	('BillCheck', 1, '', 'UPDATE Bill SET Remark = ''已审核'' WHERE BillId = @BillId', ''),
	('BillSaveEcho', 1, 'BillLink', 'SELECT @BillId AS BillId, @SourceCode AS SourceCode', 'LinkSent'),
	('BillSaveEcho', 2, 'BillMainDataTable', 'SELECT 9 AS BillId, ''XS-9'' AS BillCode, @KjYear AS KjYear, @Period AS Period', 'BillIdCode');
UPDATE BillGridList SET ReferenceFieldName = 'SrcGoods', CopyData = 'True' WHERE StylesCode = 'SalesBillGrid' AND ColumnId = 'GoodsCode';
