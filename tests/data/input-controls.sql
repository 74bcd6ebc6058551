-- Test data for InputControlTests: goods list, consult and validity codes that run the layout's SQL.
CREATE TABLE Goods (GoodsCode TEXT, GoodsName TEXT);
INSERT INTO Goods VALUES ('G01', '螺丝');
INSERT INTO Goods VALUES ('G02', '螺母');
INSERT INTO ServerObject (ObjectCode, Seq, Sql, ReturnTableName) VALUES ('GoodsConsult', 1, '', 'Consult');
INSERT INTO ServerObject (ObjectCode, Seq, Sql, ReturnTableName) VALUES ('GoodsCheck', 1, '', 'Check');
