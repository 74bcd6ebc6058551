-- FrmList's customer query also returns dynamic column titles (GridTitleDynamic) with a summed column.
INSERT INTO BillGridList (StylesCode, Seq, ColumnId, FieldsName, HeaderText1, ColumnWidth, DataType, SumFlag) VALUES
	('CustomerTitle', 1, 'CustomerCode', 'CustomerCode', '编号', '80', '0', 'False'),
	('CustomerTitle', 2, 'CustomerName', 'CustomerName', '客户', '170', '0', 'False'),
	('CustomerTitle', 3, 'CreditLimit', 'CreditLimit', '额度', '100', '2', 'True');
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql, ReturnTableName) VALUES
	('CustomerQuery', 2, '', 'SELECT * FROM BillGridList WHERE StylesCode = ''CustomerTitle'' ORDER BY Seq', 'GridTitleDynamic');
