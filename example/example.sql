-- Example data for the server stand-in: business tables, the server objects that read and write them,
-- the layouts of the example's forms, the report template. Runs after stubs/WebService/schema.sql.

-- ---------------------------------------------------------------- business tables
CREATE TABLE Region (RegionCode TEXT PRIMARY KEY, RegionName TEXT);
CREATE TABLE Dict (DictType TEXT, Value TEXT, Name TEXT);
CREATE TABLE Customer (CustomerCode TEXT PRIMARY KEY, CustomerName TEXT, RegionCode TEXT, CustomerLevel TEXT,
	IsActive INTEGER DEFAULT 1, CustomerType TEXT DEFAULT '1', Phone TEXT, CreditLimit REAL DEFAULT 0,
	Deposit REAL DEFAULT 0, CreditDays INTEGER DEFAULT 0, OpenDate TEXT, OpenPeriod TEXT, Photo TEXT DEFAULT '',
	Remark TEXT DEFAULT '');
CREATE TABLE GoodsCategory (CategoryCode TEXT PRIMARY KEY, CategoryName TEXT, ParentCode TEXT, EndFlag TEXT);
CREATE TABLE Goods (GoodsCode TEXT PRIMARY KEY, GoodsName TEXT, Unit TEXT, Price REAL, CategoryCode TEXT);
CREATE TABLE Account (AccountCode TEXT PRIMARY KEY, AccountName TEXT, ParentCode TEXT DEFAULT '',
	EndFlag TEXT DEFAULT 'True', Direction TEXT DEFAULT '借', AccountLevel INTEGER DEFAULT 1);
CREATE TABLE CodeScheme (ItemCode TEXT PRIMARY KEY, CodeScheme TEXT);
-- Saving marks the bill being saved, so that detail rows find its BillId
CREATE TABLE Bill (BillId INTEGER PRIMARY KEY, BillCode TEXT, BillDate TEXT, CustomerCode TEXT, Remark TEXT DEFAULT '',
	Amount REAL DEFAULT 0, Saving INTEGER DEFAULT 0);
CREATE TABLE BillDetail (BillId INTEGER, GoodsCode TEXT, Qty REAL, Price REAL, Amount REAL);
CREATE TABLE System_Report (GroupInputCode TEXT, ReportFile TEXT);

CREATE TRIGGER AccountDeleteCheck BEFORE DELETE ON Account
	WHEN EXISTS (SELECT 1 FROM Account WHERE ParentCode = OLD.AccountCode)
	BEGIN SELECT RAISE(ABORT, '科目有下级科目，不能删除'); END;
CREATE TRIGGER AccountDeleted AFTER DELETE ON Account
	BEGIN UPDATE Account SET EndFlag = 'True' WHERE AccountCode = OLD.ParentCode
	AND NOT EXISTS (SELECT 1 FROM Account WHERE ParentCode = OLD.ParentCode); END;

INSERT INTO Region VALUES ('01', '华东'), ('02', '华北'), ('03', '华南');
INSERT INTO Dict VALUES ('Level', 'A', 'A级'), ('Level', 'B', 'B级'), ('Level', 'C', 'C级');
INSERT INTO Customer (CustomerCode, CustomerName, RegionCode, CustomerLevel, IsActive, CustomerType, Phone, CreditLimit,
	Deposit, CreditDays, OpenDate, OpenPeriod, Photo, Remark) VALUES
	('C001', '上海华联商贸有限公司', '01', 'A', 1, '1', '021-62345678', 50000, 5000, 30, '2024-03-12', '2024.03',
	'iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAMAAACdt4HsAAAAeFBMVEXm5ubj5OTL0dils8R/lrFkgaNbep/e4OK3wc6Po7mPo7rl5ube3+Kyvc
uXqb5rh6dffaHl5eXQ1NqhscNigKLf4eKwvMrh4uOotsbBydPi4+SUprzb3uBuiKja3eDg4eKGm7Xf4OKptsbk5OXM0tmntcWAl7JlgaR8s8Bd
AAABJklEQVRYw+2WSQ7CMAxF0wy/LfM8Q5m5/w0RK0SapDaWEIv+/XuqE8euUm3a/HsybayDs0Zn3+C5wTsmZ/MFPlMwv76Enw6njsyiHsswdB
BK+XX93HPIEQvxLkxUYGgniHhI56gTAi2rgFiDTQgsReASAkcRIJWffIH4DMS3IO4DcSeK34L8NYrngVJlkKdPJPlMVFl9KpbM7SLcC0q+mZR4
N7aRp9vT/YEdjjAa2kFf97osejyZzrxGmk0nYyo+X0Re42JOwZerxERaLRv5NdJZp/HNFk3ZbhL8bt/IA/tdlD8Q8FcOEb5yRIGrwpd/JPLAMd
gSBZkPz6cTgwdOdcGZJTjX+AuLBy6+4MoUXH3BjSm4+YI7U3D3BQ+m4OELmDztf42SJ6IOJipqLWaeAAAAAElFTkSuQmCC', '老客户，月结'),
	('C002', '北京京华百货', '02', 'B', 1, '1', '010-83456789', 30000, 3000, 15, '2024-04-02', '2024.04', '', ''),
	('C003', '广州南方贸易', '03', 'B', 1, '1', '020-87654321', 20000, 2000, 15, '2024-04-18', '2024.04', '', ''),
	('C004', '杭州西湖文具店', '01', 'C', 0, '1', '0571-8765432', 5000, 500, 0, '2024-05-06', '2024.05', '', '暂停供货'),
	('C005', '王小明', '02', 'C', 1, '2', '13912345678', 0, 0, 0, '2024-06-01', '2024.06', '', '');
INSERT INTO GoodsCategory VALUES ('01', '食品', '', 'False'), ('0101', '饮料', '01', 'True'), ('0102', '零食', '01', 'True'),
	('02', '文具', '', 'False'), ('0201', '纸品', '02', 'True'), ('0202', '笔类', '02', 'True');
INSERT INTO Goods VALUES ('G001', '矿泉水550ml', '瓶', 1.5, '0101'), ('G002', '橙汁1L', '瓶', 8.8, '0101'),
	('G003', '绿茶500ml', '瓶', 3, '0101'), ('G004', '苏打饼干', '袋', 6.5, '0102'), ('G005', '牛肉干', '袋', 25, '0102'),
	('G006', '坚果礼盒', '盒', 98, '0102'), ('G007', 'A4复印纸', '包', 22, '0201'), ('G008', '笔记本', '本', 5.5, '0201'),
	('G009', '便利贴', '本', 3.2, '0201'), ('G010', '中性笔', '支', 2, '0202'), ('G011', '铅笔', '支', 0.8, '0202'),
	('G012', '荧光笔', '支', 4.5, '0202');
INSERT INTO Account VALUES ('1001', '库存现金', '', 'True', '借', 1), ('1002', '银行存款', '', 'False', '借', 1),
	('100201', '工商银行', '1002', 'False', '借', 2), ('10020101', '基本户', '100201', 'True', '借', 3),
	('100202', '建设银行', '1002', 'True', '借', 2), ('1122', '应收账款', '', 'False', '借', 1),
	('112201', '华东客户', '1122', 'True', '借', 2), ('112202', '华北客户', '1122', 'True', '借', 2),
	('2202', '应付账款', '', 'True', '贷', 1);
INSERT INTO CodeScheme VALUES ('Account', '422');
INSERT INTO Bill (BillId, BillCode, BillDate, CustomerCode, Remark, Amount) VALUES
	(1, 'XS20240605001', '2024-06-05', 'C001', '首批订货', 216),
	(2, 'XS20240612002', '2024-06-12', 'C002', '', 369.5),
	(3, 'XS20240620003', '2024-06-20', 'C001', '补货', 328);
INSERT INTO BillDetail VALUES (1, 'G001', 48, 1.5, 72), (1, 'G003', 48, 3, 144),
	(2, 'G007', 10, 22, 220), (2, 'G010', 50, 2, 100), (2, 'G012', 11, 4.5, 49.5),
	(3, 'G006', 2, 98, 196), (3, 'G005', 4, 25, 100), (3, 'G004', 4, 8, 32);

-- ---------------------------------------------------------------- server objects
-- Consult and Validity run the SQL that comes with a layout row (empty Sql).
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql, ReturnTableName) VALUES
	('Consult', 1, '', '', 'ConsultTable'),
	('Validity', 1, '', '', 'ValidityTable'),
	('SystemReport', 1, '', 'SELECT GroupInputCode, ReportFile FROM System_Report', 'System_Report'),
	('CustomerQuery', 1, '', 'SELECT c.*, r.RegionName FROM Customer c LEFT JOIN Region r ON r.RegionCode = c.RegionCode ORDER BY c.CustomerCode', 'BaseSetDataTable'),
	('CustomerGet', 1, '', 'SELECT c.*, r.RegionName FROM Customer c LEFT JOIN Region r ON r.RegionCode = c.RegionCode WHERE c.CustomerCode = @CustomerCode', 'BaseSetDataTable'),
	('CustomerDelete', 1, '', 'DELETE FROM Customer WHERE CustomerCode = @CustomerCode', ''),
	('CustomerInsert', 1, 'BaseSetDataTable', 'INSERT INTO Customer (CustomerCode) VALUES (@CustomerCode)', ''),
	('CustomerRowQuery', 1, '', 'SELECT CustomerCode, CustomerName, Phone, CreditLimit, IsActive FROM Customer WHERE CustomerCode = @CustomerCode', 'CustomerRow'),
	('CustomerRowSave', 1, 'CustomerRow', 'UPDATE Customer SET Phone = @Phone, CreditLimit = @CreditLimit, IsActive = @IsActive WHERE CustomerCode = @CustomerCode', ''),
	('GoodsQuery', 1, '', 'SELECT g.*, c.CategoryName FROM Goods g LEFT JOIN GoodsCategory c ON c.CategoryCode = g.CategoryCode ORDER BY g.GoodsCode', 'BaseSetDataTable'),
	('GoodsDelete', 1, '', 'DELETE FROM Goods WHERE GoodsCode = @GoodsCode', ''),
	('CategoryQuery', 1, '', 'SELECT * FROM GoodsCategory ORDER BY CategoryCode', 'BaseSetDataTable'),
	('CategoryGoodsQuery', 1, '', 'SELECT g.*, c.CategoryName FROM Goods g LEFT JOIN GoodsCategory c ON c.CategoryCode = g.CategoryCode WHERE g.CategoryCode LIKE IFNULL(@CategoryCode, '''') || ''%'' ORDER BY g.GoodsCode', 'BaseSetDataTable'),
	('AccountQuery', 1, '', 'SELECT * FROM Account ORDER BY AccountCode', 'BaseSetDataTable'),
	('AccountDelete', 1, '', 'DELETE FROM Account WHERE AccountCode = @AccountCode', ''),
	('AccountInsert', 1, 'BaseSetDataTable', 'INSERT INTO Account (AccountCode, AccountName, ParentCode, AccountLevel) VALUES (@AccountCode, @AccountName, @ParentCode, @AccountLevel)', ''),
	('AccountInsert', 2, 'BaseSetDataTable', 'UPDATE Account SET EndFlag = ''False'' WHERE AccountCode = @ParentCode', ''),
	('AccountInsert', 3, 'BaseSetDataTable', 'SELECT * FROM Account WHERE AccountCode = @AccountCode', 'BaseSetDataTable'),
	('GetCodeSchemeInfo', 1, '', 'SELECT CodeScheme FROM CodeScheme WHERE ItemCode = @ItemCode', 'ReturnTable'),
	('BillList', 1, '', 'SELECT BillId, BillCode, BillDate, CustomerCode FROM Bill ORDER BY BillId', 'BaseSetDataTable'),
	('BillQuery', 1, '', 'SELECT BillId, BillCode, BillDate, CustomerCode, Remark, Amount FROM Bill WHERE BillId = @BillId', 'BillMainDataTable'),
	('BillQuery', 2, '', 'SELECT d.GoodsCode, g.GoodsName, g.Unit, d.Qty, d.Price, d.Amount FROM BillDetail d LEFT JOIN Goods g ON g.GoodsCode = d.GoodsCode WHERE d.BillId = @BillId ORDER BY d.rowid', 'BillDetail'),
	('GetBillIdCode ', 1, '', 'SELECT IFNULL(MAX(BillId), 0) + 1 AS BillId, printf(''XS%s%03d'', replace(@BillDate, ''-'', ''''), IFNULL(MAX(BillId), 0) + 1) AS BillCode FROM Bill', 'ReturnTable'),
	('BillInsert', 1, 'BillMainDataTable', 'INSERT INTO Bill (BillId, BillCode, BillDate, CustomerCode, Remark) VALUES (@BillId, @BillCode, @BillDate, @CustomerCode, @Remark)', ''),
	('BillUpdate', 1, 'BillMainDataTable', 'UPDATE Bill SET BillDate = @BillDate, CustomerCode = @CustomerCode, Remark = @Remark WHERE BillId = @BillId', '');
-- saving a customer: a new one is inserted first, then both write all fields and return the row
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql, ReturnTableName)
	SELECT o.Code, s.Seq, 'BaseSetDataTable', s.Sql, s.ReturnTableName FROM (SELECT 'CustomerInsert' AS Code UNION ALL SELECT 'CustomerUpdate') o,
	(SELECT 2 AS Seq, 'UPDATE Customer SET CustomerName = @CustomerName, RegionCode = @RegionCode, CustomerLevel = @CustomerLevel, IsActive = @IsActive, CustomerType = @CustomerType, Phone = @Phone, CreditLimit = @CreditLimit, Deposit = @Deposit, CreditDays = @CreditDays, OpenDate = @OpenDate, OpenPeriod = @OpenPeriod, Photo = @Photo, Remark = @Remark WHERE CustomerCode = @CustomerCode' AS Sql, '' AS ReturnTableName
	UNION ALL SELECT 3, 'SELECT c.*, r.RegionName FROM Customer c LEFT JOIN Region r ON r.RegionCode = c.RegionCode WHERE c.CustomerCode = @CustomerCode', 'BaseSetDataTable') s;
-- the rest of saving a bill is the same for insert and update
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql)
	SELECT o.Code, s.Seq, s.SourceTable, s.Sql FROM (SELECT 'BillInsert' AS Code UNION ALL SELECT 'BillUpdate') o,
	(SELECT 2 AS Seq, 'BillMainDataTable' AS SourceTable, 'UPDATE Bill SET Saving = (BillId = @BillId)' AS Sql
	UNION ALL SELECT 3, 'BillMainDataTable', 'DELETE FROM BillDetail WHERE BillId = @BillId'
	UNION ALL SELECT 4, 'BillDetail', 'INSERT INTO BillDetail (BillId, GoodsCode, Qty, Price, Amount) SELECT BillId, @GoodsCode, @Qty, @Price, @Amount FROM Bill WHERE Saving = 1'
	UNION ALL SELECT 5, '', 'UPDATE Bill SET Amount = (SELECT IFNULL(SUM(Amount), 0) FROM BillDetail d WHERE d.BillId = Bill.BillId) WHERE Saving = 1') s;
INSERT INTO ServerObject (ObjectCode, Seq, SourceTable, Sql, ReturnTableName) VALUES
	('BillDetailConsult', 1, '', 'SELECT b.BillCode, b.BillDate, d.GoodsCode, g.GoodsName, d.Qty, d.Price, d.Amount FROM BillDetail d JOIN Bill b ON b.BillId = d.BillId LEFT JOIN Goods g ON g.GoodsCode = d.GoodsCode WHERE (IFNULL(@CustomerCode, '''') = '''' OR b.CustomerCode = @CustomerCode) AND (IFNULL(@GoodsCode, '''') = '''' OR d.GoodsCode = @GoodsCode) ORDER BY b.BillId, d.rowid', 'ConsultTable');

-- ---------------------------------------------------------------- layouts
-- InputControl: one row per form layout
INSERT INTO InputControl (StylesCode, GroupInputName, FormWidth, FormHeight, DefaultFocus) VALUES
	('CustomerList', '客户列表', '760', '440', ''),
	('GoodsPage', '商品列表(分页)', '680', '400', ''),
	('AccountList', '会计科目', '760', '440', ''),
	('CategoryGoods', '商品分类查询', '760', '440', ''),
	('CustomerInput', '客户资料', '520', '400', 'CustomerName'),
	('AccountInput', '新增会计科目', '420', '250', 'ParentCode'),
	('SalesBill', '销售单', '780', '540', 'CustomerCode'),
	('BillConsult', '选择销售明细', '600', '360', ''),
	('BillQueryCondition', '销售单查询条件', '360', '270', ''),
	('CustomerRow', '客户信息维护', '640', '320', '');

-- InputControlList: ControlType 0 tab control, 1 tab page, 2 group box, 3 text box, 4 check box, 5 radio group,
-- 6 radio button, 7 label, 8 grid, 9 button, 10 combo, 11 picture box, 12 number box, 13 date picker, 14 picture field
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, ItemTop, ItemLeft, ItemWidth, ItemHeight, FieldName) VALUES
	('CustomerList', 1, '8', 'gridQuery1', '', '', '0', '0', '0', '0', ''),
	('GoodsPage', 1, '8', 'gridQueryPagination1', '', '', '0', '0', '0', '0', ''),
	('AccountList', 1, '8', 'gridQuery1', '', '', '0', '0', '0', '0', ''),
	('CategoryGoods', 1, '8', 'gridQuery1', '', '', '0', '0', '0', '0', ''),

	('CustomerInput', 1, '11', 'picBanner', '', '', '0', '0', '0', '28', ''),
	('CustomerInput', 2, '0', 'tabMain', '', '', '34', '6', '500', '285', ''),
	('CustomerInput', 3, '1', 'pageBase', '基本信息', 'tabMain', '0', '0', '0', '0', ''),
	('CustomerInput', 4, '1', 'pageOther', '其他信息', 'tabMain', '0', '0', '0', '0', ''),
	('CustomerInput', 5, '2', 'grpBase', '客户', 'pageBase', '6', '6', '482', '152', ''),
	('CustomerInput', 6, '3', 'CustomerCode', '客户编码:', 'grpBase', '22', '10', '220', '22', 'CustomerCode'),
	('CustomerInput', 7, '3', 'CustomerName', '客户名称:', 'grpBase', '22', '244', '228', '22', 'CustomerName'),
	('CustomerInput', 8, '3', 'RegionCode', '所属地区:', 'grpBase', '52', '10', '220', '22', 'RegionCode'),
	('CustomerInput', 9, '7', 'lblLevel', '客户等级:', 'grpBase', '56', '244', '0', '0', ''),
	('CustomerInput', 10, '10', 'CustomerLevel', '客户等级', 'grpBase', '52', '312', '90', '22', 'CustomerLevel'),
	('CustomerInput', 11, '3', 'Phone', '联系电话:', 'grpBase', '82', '10', '220', '22', 'Phone'),
	('CustomerInput', 12, '4', 'IsActive', '有效客户', 'grpBase', '82', '244', '100', '22', 'IsActive'),
	('CustomerInput', 13, '5', 'CustomerType', '客户类型', 'grpBase', '106', '10', '220', '40', 'CustomerType'),
	('CustomerInput', 14, '6', 'rbCompany', '企业', 'CustomerType', '14', '10', '70', '20', ''),
	('CustomerInput', 15, '6', 'rbPerson', '个人', 'CustomerType', '14', '100', '70', '20', ''),
	('CustomerInput', 16, '2', 'grpCredit', '信用', 'pageBase', '164', '6', '482', '84', ''),
	('CustomerInput', 17, '3', 'CreditLimit', '信用额度:', 'grpCredit', '22', '10', '220', '22', 'CreditLimit'),
	('CustomerInput', 18, '3', 'Deposit', '保证金(10%):', 'grpCredit', '22', '244', '228', '22', 'Deposit'),
	('CustomerInput', 19, '7', 'lblCreditDays', '信用天数:', 'grpCredit', '56', '10', '0', '0', ''),
	('CustomerInput', 20, '12', 'CreditDays', '', 'grpCredit', '52', '80', '80', '22', 'CreditDays'),
	('CustomerInput', 21, '7', 'lblOpenDate', '开户日期:', 'pageOther', '14', '10', '0', '0', ''),
	('CustomerInput', 22, '13', 'OpenDate', '', 'pageOther', '10', '80', '130', '22', 'OpenDate'),
	('CustomerInput', 23, '7', 'lblOpenPeriod', '开户期间:', 'pageOther', '44', '10', '0', '0', ''),
	('CustomerInput', 24, '10', 'OpenPeriod', '开户期间', 'pageOther', '40', '80', '100', '22', 'OpenPeriod'),
	('CustomerInput', 25, '7', 'lblPhoto', '照片:', 'pageOther', '14', '300', '0', '0', ''),
	('CustomerInput', 26, '14', 'Photo', '', 'pageOther', '10', '340', '96', '96', 'Photo'),
	('CustomerInput', 27, '3', 'Remark', '备注:', 'pageOther', '140', '10', '470', '60', 'Remark'),
	('CustomerInput', 28, '9', 'SaveButton', '', '', '330', '320', '80', '26', ''),
	('CustomerInput', 29, '9', 'CancelOperationButton', '', '', '330', '412', '80', '26', ''),

	('AccountInput', 1, '7', 'lblSchemeCaption', '编码规则:', '', '14', '12', '0', '0', ''),
	('AccountInput', 2, '7', 'lblCodeScheme', '', '', '14', '80', '0', '0', ''),
	('AccountInput', 3, '3', 'ParentCode', '上级科目:', '', '40', '12', '300', '22', 'ParentCode'),
	('AccountInput', 4, '3', 'AccountCode', '科目编码:', '', '70', '12', '300', '22', 'AccountCode'),
	('AccountInput', 5, '3', 'AccountName', '科目名称:', '', '100', '12', '300', '22', 'AccountName'),
	('AccountInput', 6, '7', 'lblLevel', '科目级次:', '', '134', '12', '0', '0', ''),
	('AccountInput', 7, '12', 'AccountLevel', '', '', '130', '80', '60', '22', 'AccountLevel'),
	('AccountInput', 8, '9', 'SaveButton', '', '', '172', '210', '80', '26', ''),
	('AccountInput', 9, '9', 'CancelOperationButton', '', '', '172', '306', '80', '26', ''),

	('SalesBill', 1, '3', 'BillId', '单据ID:', '', '52', '10', '130', '22', 'BillId'),
	('SalesBill', 2, '3', 'BillCode', '单据编号:', '', '52', '150', '230', '22', 'BillCode'),
	('SalesBill', 3, '7', 'lblBillDate', '单据日期:', '', '56', '396', '0', '0', ''),
	('SalesBill', 4, '13', 'BillDate', '', '', '52', '460', '130', '22', 'BillDate'),
	('SalesBill', 5, '3', 'CustomerCode', '客户:', '', '82', '10', '200', '22', 'CustomerCode'),
	('SalesBill', 6, '3', 'Remark', '备注:', '', '82', '220', '370', '22', 'Remark'),
	('SalesBill', 7, '8', 'Grid', '', '', '112', '10', '750', '360', ''),

	('BillConsult', 1, '3', 'CustomerCode', '客户:', 'QueryConditionGroupBox', '16', '10', '220', '22', 'CustomerCode'),
	('BillConsult', 2, '3', 'GoodsCode', '商品:', 'QueryConditionGroupBox', '42', '10', '220', '22', 'GoodsCode'),
	('BillConsult', 3, '8', 'Grid', '', '', '76', '0', '592', '212', ''),

	('BillQueryCondition', 1, '3', 'BillCode', '单据编号:', '', '10', '10', '320', '22', 'BillCode'),
	('BillQueryCondition', 2, '3', 'CustomerCode', '客户:', '', '38', '10', '320', '22', 'CustomerCode'),
	('BillQueryCondition', 3, '7', 'lblPeriod', '会计期间:', '', '70', '10', '0', '0', ''),
	('BillQueryCondition', 4, '10', 'Period', '会计期间', '', '66', '80', '100', '22', 'KjYear'),
	('BillQueryCondition', 5, '7', 'lblTopN', '显示张数:', '', '70', '196', '0', '0', ''),
	('BillQueryCondition', 6, '12', 'TopN', '', '', '66', '262', '68', '22', 'TopN'),
	('BillQueryCondition', 8, '3', 'DateTo', '截止日期:', '', '96', '10', '200', '22', 'BillDate'),
	('BillQueryCondition', 9, '4', 'Audited', '仅已审核', '', '96', '222', '110', '22', 'Audited'),
	('BillQueryCondition', 10, '5', 'SortType', '排序', '', '124', '10', '320', '44', 'SortType'),
	('BillQueryCondition', 11, '6', 'rbByDate', '按日期', 'SortType', '16', '10', '80', '20', ''),
	('BillQueryCondition', 12, '6', 'rbByCode', '按编号', 'SortType', '16', '110', '80', '20', ''),
	('BillQueryCondition', 13, '9', 'DefaultButton', '', '', '184', '10', '77', '24', ''),
	('BillQueryCondition', 14, '9', 'OkButton', '', '', '184', '168', '77', '24', ''),
	('BillQueryCondition', 15, '9', 'CancelOperationButton', '', '', '184', '254', '77', '24', ''),

	('CustomerRow', 1, '2', 'QueryConditionGroupBox', '查询条件', '', '42', '0', '632', '53', ''),
	('CustomerRow', 2, '3', 'CustomerCode', '客户编码:', 'QueryConditionGroupBox', '18', '10', '240', '22', 'CustomerCode'),
	('CustomerRow', 3, '3', 'CustomerName', '客户名称:', '', '108', '10', '300', '22', 'CustomerName'),
	('CustomerRow', 4, '3', 'Phone', '联系电话:', '', '138', '10', '300', '22', 'Phone'),
	('CustomerRow', 5, '3', 'CreditLimit', '信用额度:', '', '168', '10', '300', '22', 'CreditLimit'),
	('CustomerRow', 6, '4', 'IsActive', '有效客户', '', '198', '10', '120', '22', 'IsActive'),
	('CustomerRow', 7, '9', 'btnSave', '保存(&S)', '', '234', '10', '80', '26', '');

-- grids already on the form, buttons and the group box of the form: moved and set up, not created
UPDATE InputControlList SET NotAutoCreated = 'True' WHERE ItemID IN ('gridQuery1', 'gridQueryPagination1', 'SaveButton',
	'CancelOperationButton', 'DefaultButton', 'OkButton', 'QueryConditionGroupBox');
UPDATE InputControlList SET GridStylesCode = 'CustomerGrid' WHERE StylesCode = 'CustomerList';
UPDATE InputControlList SET GridStylesCode = 'GoodsGrid' WHERE StylesCode IN ('GoodsPage', 'CategoryGoods');
UPDATE InputControlList SET GridStylesCode = 'AccountGrid' WHERE StylesCode = 'AccountList';
UPDATE InputControlList SET GridStylesCode = 'SalesBillGrid' WHERE StylesCode = 'SalesBill' AND ItemID = 'Grid';
UPDATE InputControlList SET GridStylesCode = 'BillConsultGrid' WHERE StylesCode = 'BillConsult' AND ItemID = 'Grid';

-- fields: returned with the data, editable when adding and editing, cleared when the form resets
UPDATE InputControlList SET ReturnData = 'True', StateAdd = 'True', StateUpdate = 'True', Resume = 'True'
	WHERE FieldName <> '' OR ControlType IN ('8', '9');
UPDATE InputControlList SET StateBrowse = 'True' WHERE ControlType = '9';
-- keys and computed fields are not typed in
UPDATE InputControlList SET StateUpdate = 'False' WHERE StylesCode = 'CustomerInput' AND ItemID = 'CustomerCode';
UPDATE InputControlList SET StateAdd = 'False', StateUpdate = 'False'
	WHERE (StylesCode = 'CustomerInput' AND ItemID = 'Deposit') OR (StylesCode = 'SalesBill' AND ItemID IN ('BillId', 'BillCode'))
	OR (StylesCode = 'CustomerRow' AND ItemID = 'CustomerName');
UPDATE InputControlList SET ReturnData = 'False' WHERE StylesCode = 'CustomerRow' AND ItemID = 'CustomerName';
UPDATE InputControlList SET NotAllowEmptyType = 'True', ShowValidityMessage = 'True'
	WHERE (StylesCode = 'CustomerInput' AND ItemID IN ('CustomerCode', 'CustomerName', 'RegionCode'))
	OR (StylesCode = 'AccountInput' AND ItemID IN ('AccountCode', 'AccountName', 'ParentCode'))
	OR (StylesCode = 'SalesBill' AND ItemID = 'CustomerCode');
UPDATE InputControlList SET NotAllowEmptyType = 'False' WHERE StylesCode = 'AccountInput' AND ItemID = 'ParentCode';
UPDATE InputControlList SET ShowValidityMessage = 'True' WHERE StylesCode IN ('BillQueryCondition', 'CustomerRow', 'BillConsult') AND ItemID = 'CustomerCode';
UPDATE InputControlList SET DataType = '6' WHERE ItemID IN ('CreditLimit', 'Deposit');
UPDATE InputControlList SET DataType = '3' WHERE ItemID = 'DateTo';
UPDATE InputControlList SET ExpressionCode = 'F1' WHERE StylesCode = 'CustomerInput' AND ItemID = 'CreditLimit';
UPDATE InputControlList SET Multiline = 'True' WHERE StylesCode = 'CustomerInput' AND ItemID = 'Remark';
UPDATE InputControlList SET FontBold = 'True', FontSize = '10' WHERE ItemID = 'lblCodeScheme';
UPDATE InputControlList SET DefaultValue = '1' WHERE ItemID IN ('CustomerType', 'rbCompany', 'rbByDate', 'AccountLevel', 'SortType');
UPDATE InputControlList SET DefaultValue = '2' WHERE ItemID IN ('rbPerson', 'rbByCode');
UPDATE InputControlList SET DefaultValue = '10' WHERE ItemID = 'TopN';
UPDATE InputControlList SET MaxValue = '365' WHERE ItemID = 'CreditDays';
UPDATE InputControlList SET MaxValue = '3', MinValue = '1' WHERE ItemID = 'AccountLevel';
UPDATE InputControlList SET MaxValue = '100' WHERE ItemID = 'TopN';
-- combos: a list from StylesData, or twelve periods of the business year (read-only: choose from the list)
UPDATE InputControlList SET ReadOnly = 'True' WHERE ControlType = '10';
UPDATE InputControlList SET InsertPeriod = 'True', InsertEmptyRow = 'True' WHERE ItemID IN ('OpenPeriod', 'Period');
UPDATE InputControlList SET YearAndPeriod = 'True', ReferenceFieldName = 'Period' WHERE ItemID = 'Period';
-- help lookups (Consult) and validity checks (Validity): SQL run by the server, @Value is the value typed
UPDATE InputControlList SET HelpFlag = 'True', HelpCode = 'Consult',
	HelpSql = 'SELECT CustomerCode AS 编码, CustomerName AS 名称 FROM Customer ORDER BY CustomerCode',
	JudgeCode = 'Validity', JudgeSql = 'SELECT CustomerCode FROM Customer WHERE CustomerCode = @Value'
	WHERE ItemID = 'CustomerCode' AND StylesCode <> 'CustomerInput';
UPDATE InputControlList SET HelpFlag = 'True', HelpCode = 'Consult', HelpSql = 'SELECT GoodsCode AS 编码, GoodsName AS 名称 FROM Goods ORDER BY GoodsCode'
	WHERE ItemID = 'GoodsCode';
UPDATE InputControlList SET HelpFlag = 'True', HelpCode = 'Consult', HelpSql = 'SELECT RegionCode AS 编码, RegionName AS 名称 FROM Region',
	JudgeCode = 'Validity', JudgeSql = 'SELECT RegionCode FROM Region WHERE RegionCode = @Value' WHERE ItemID = 'RegionCode';
UPDATE InputControlList SET HelpFlag = 'True', HelpCode = 'Consult',
	HelpSql = 'SELECT AccountCode AS 编码, AccountName AS 名称 FROM Account ORDER BY AccountCode',
	JudgeCode = 'Validity', JudgeSql = 'SELECT AccountCode FROM Account WHERE AccountCode = @Value' WHERE ItemID = 'ParentCode';
UPDATE InputControlList SET JudgeCode = 'Validity', ErrorMessageName = '科目编码',
	JudgeSql = 'SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM Account WHERE AccountCode = @Value)' WHERE ItemID = 'AccountCode';

-- formulas: on a field (ColumnId empty) and on a grid column
INSERT INTO InputControlExpression (StylesCode, Code, ItemID, ColumnId, Expression) VALUES
	('CustomerInput', 'F1', 'Deposit', '', '[CreditLimit]*0.1'),
	('SalesBill', 'G1', 'Grid', 'Amount', '[[Qty]]*[[Price]]');

-- combo lists: <ItemID>data with Name and Value
INSERT INTO StylesData (StylesCode, TableName, Sql) VALUES
	('CustomerInput', 'CustomerLeveldata', 'SELECT Name, Value FROM Dict WHERE DictType = ''Level'' ORDER BY Value');

-- grids
INSERT INTO BillGrid (StylesCode, DataTableName) VALUES ('CustomerGrid', ''), ('GoodsGrid', ''), ('AccountGrid', ''),
	('SalesBillGrid', 'BillDetail'), ('BillConsultGrid', 'ConsultTable');
INSERT INTO BillGridList (StylesCode, Seq, ColumnId, FieldsName, HeaderText1, ColumnWidth, DataType, DataFormat, ColumnAlignment) VALUES
	('CustomerGrid', 1, 'CustomerCode', 'CustomerCode', '客户编码', '80', '0', '', '0'),
	('CustomerGrid', 2, 'CustomerName', 'CustomerName', '客户名称', '170', '0', '', '0'),
	('CustomerGrid', 3, 'RegionName', 'RegionName', '地区', '60', '0', '', '1'),
	('CustomerGrid', 4, 'CustomerLevel', 'CustomerLevel', '等级', '50', '0', '', '1'),
	('CustomerGrid', 5, 'Phone', 'Phone', '联系电话', '110', '0', '', '0'),
	('CustomerGrid', 6, 'CreditLimit', 'CreditLimit', '信用额度', '100', '2', '#,##0.00', '2'),
	('CustomerGrid', 7, 'IsActive', 'IsActive', '有效', '50', '4', '', '1'),
	('GoodsGrid', 1, 'GoodsCode', 'GoodsCode', '商品编码', '80', '0', '', '0'),
	('GoodsGrid', 2, 'GoodsName', 'GoodsName', '商品名称', '160', '0', '', '0'),
	('GoodsGrid', 3, 'Unit', 'Unit', '单位', '50', '0', '', '1'),
	('GoodsGrid', 4, 'Price', 'Price', '单价', '80', '2', '0.00', '2'),
	('GoodsGrid', 5, 'CategoryName', 'CategoryName', '分类', '80', '0', '', '1'),
	('AccountGrid', 1, 'AccountCode', 'AccountCode', '科目编码', '100', '0', '', '0'),
	('AccountGrid', 2, 'AccountName', 'AccountName', '科目名称', '160', '0', '', '0'),
	('AccountGrid', 3, 'ParentCode', 'ParentCode', '上级科目', '90', '0', '', '0'),
	('AccountGrid', 4, 'Direction', 'Direction', '方向', '50', '0', '', '1'),
	('AccountGrid', 5, 'AccountLevel', 'AccountLevel', '级次', '50', '1', '', '1'),
	('SalesBillGrid', 1, 'GoodsCode', 'GoodsCode', '商品编码', '90', '0', '', '0'),
	('SalesBillGrid', 2, 'GoodsName', 'GoodsName', '商品名称', '160', '0', '', '0'),
	('SalesBillGrid', 3, 'Unit', 'Unit', '单位', '50', '0', '', '1'),
	('SalesBillGrid', 4, 'Qty', 'Qty', '数量', '80', '2', '0.00', '2'),
	('SalesBillGrid', 5, 'Price', 'Price', '单价', '80', '2', '0.00', '2'),
	('SalesBillGrid', 6, 'Amount', 'Amount', '金额', '110', '6', '#,##0.00', '2'),
	('BillConsultGrid', 1, 'BillCode', 'BillCode', '单据编号', '104', '0', '', '0'),
	('BillConsultGrid', 2, 'BillDate', 'BillDate', '日期', '90', '3', '', '1'),
	('BillConsultGrid', 3, 'GoodsCode', 'GoodsCode', '商品编码', '80', '0', '', '0'),
	('BillConsultGrid', 4, 'GoodsName', 'GoodsName', '商品名称', '100', '0', '', '0'),
	('BillConsultGrid', 5, 'Qty', 'Qty', '数量', '60', '2', '0.00', '2'),
	('BillConsultGrid', 6, 'Amount', 'Amount', '金额', '80', '6', '#,##0.00', '2');
-- chart: customer names label the rows, the credit limit is a series shown at once
UPDATE BillGridList SET ChartAnalyse = '1' WHERE StylesCode = 'CustomerGrid' AND ColumnId = 'CustomerName';
UPDATE BillGridList SET ChartAnalyse = '3' WHERE StylesCode = 'CustomerGrid' AND ColumnId = 'CreditLimit';
UPDATE BillGridList SET ReadOnly = 'True' WHERE StylesCode = 'BillConsultGrid'
	OR (StylesCode = 'SalesBillGrid' AND ColumnId IN ('GoodsName', 'Unit', 'Amount'));
UPDATE BillGridList SET HelpCode = 'Consult', HelpSql = 'SELECT GoodsCode AS 编码, GoodsName AS 名称, Unit AS 单位, Price AS 单价 FROM Goods ORDER BY GoodsCode',
	JudgeCode = 'Validity', JudgeSql = 'SELECT GoodsCode FROM Goods WHERE GoodsCode = @Value', NotAllowEmpty = 'True'
	WHERE StylesCode = 'SalesBillGrid' AND ColumnId = 'GoodsCode';
UPDATE BillGridList SET ExpressionCode = 'G1' WHERE StylesCode = 'SalesBillGrid' AND ColumnId IN ('Qty', 'Price');
UPDATE BillGridList SET SumFlag = 'True' WHERE StylesCode = 'SalesBillGrid' AND ColumnId IN ('Qty', 'Amount');

-- ---------------------------------------------------------------- report template
-- ReportFile: Base64 of the template DataSet's XML with schema (ReportTemplate, PageHeaderTemplate, DetailsTemplate);
-- the details section is taken from the grid being printed
INSERT INTO System_Report VALUES ('', 'PFJlcG9ydD4KICA8eHM6c2NoZW1hIGlkPSJSZXBvcnQiIHhtbG5zPSIiIHhtbG5zOnhzPSJodHRwOi8vd3d3LnczLm9yZy8yMDAxL1hNTFNjaG
VtYSIgeG1sbnM6bXNkYXRhPSJ1cm46c2NoZW1hcy1taWNyb3NvZnQtY29tOnhtbC1tc2RhdGEiPgogICAgPHhzOmVsZW1lbnQgbmFtZT0iUmVw
b3J0IiBtc2RhdGE6SXNEYXRhU2V0PSJ0cnVlIiBtc2RhdGE6VXNlQ3VycmVudExvY2FsZT0idHJ1ZSI+CiAgICAgIDx4czpjb21wbGV4VHlwZT
4KICAgICAgICA8eHM6Y2hvaWNlIG1pbk9jY3Vycz0iMCIgbWF4T2NjdXJzPSJ1bmJvdW5kZWQiPgogICAgICAgICAgPHhzOmVsZW1lbnQgbmFt
ZT0iUmVwb3J0VGVtcGxhdGUiPgogICAgICAgICAgICA8eHM6Y29tcGxleFR5cGU+CiAgICAgICAgICAgICAgPHhzOnNlcXVlbmNlPgogICAgIC
AgICAgICAgICAgPHhzOmVsZW1lbnQgbmFtZT0iRGV0YWlsc1RlbXBsYXRlQ3VycmVudGx5R3JpZCIgdHlwZT0ieHM6Ym9vbGVhbiIgbWluT2Nj
dXJzPSIwIiAvPgogICAgICAgICAgICAgICAgPHhzOmVsZW1lbnQgbmFtZT0iVGl0bGUiIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIi
AvPgogICAgICAgICAgICAgICAgPHhzOmVsZW1lbnQgbmFtZT0iUGFwZXJOYW1lIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4K
ICAgICAgICAgICAgICAgIDx4czplbGVtZW50IG5hbWU9IkxhbmRzY2FwZSIgdHlwZT0ieHM6Ym9vbGVhbiIgbWluT2NjdXJzPSIwIiAvPgogIC
AgICAgICAgICAgICAgPHhzOmVsZW1lbnQgbmFtZT0iTWFyZ2luTGVmdCIgdHlwZT0ieHM6aW50IiBtaW5PY2N1cnM9IjAiIC8+CiAgICAgICAg
ICAgICAgICA8eHM6ZWxlbWVudCBuYW1lPSJNYXJnaW5Ub3AiIHR5cGU9InhzOmludCIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgIC
AgPHhzOmVsZW1lbnQgbmFtZT0iTWFyZ2luUmlnaHQiIHR5cGU9InhzOmludCIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgICAgPHhz
OmVsZW1lbnQgbmFtZT0iTWFyZ2luQm90dG9tIiB0eXBlPSJ4czppbnQiIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAgICAgICAgIDx4czplbG
VtZW50IG5hbWU9IlJvd0ZpeGVkIiB0eXBlPSJ4czppbnQiIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAgICAgICAgIDx4czplbGVtZW50IG5h
bWU9IkNhcHRpb25Sb3dIZWlnaHQiIHR5cGU9InhzOmludCIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgICAgPHhzOmVsZW1lbnQgbm
FtZT0iUm93SGVpZ2h0IiB0eXBlPSJ4czppbnQiIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAgICAgICA8L3hzOnNlcXVlbmNlPgogICAgICAg
ICAgICA8L3hzOmNvbXBsZXhUeXBlPgogICAgICAgICAgPC94czplbGVtZW50PgogICAgICAgICAgPHhzOmVsZW1lbnQgbmFtZT0iUGFnZUhlYW
RlclRlbXBsYXRlIj4KICAgICAgICAgICAgPHhzOmNvbXBsZXhUeXBlPgogICAgICAgICAgICAgIDx4czpzZXF1ZW5jZT4KICAgICAgICAgICAg
ICAgIDx4czplbGVtZW50IG5hbWU9IkNhcHRpb24iIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgICAgPH
hzOmVsZW1lbnQgbmFtZT0iRmllbGROYW1lIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAgICAgICA8L3hzOnNl
cXVlbmNlPgogICAgICAgICAgICA8L3hzOmNvbXBsZXhUeXBlPgogICAgICAgICAgPC94czplbGVtZW50PgogICAgICAgICAgPHhzOmVsZW1lbn
QgbmFtZT0iRGV0YWlsc1RlbXBsYXRlIj4KICAgICAgICAgICAgPHhzOmNvbXBsZXhUeXBlPgogICAgICAgICAgICAgIDx4czpzZXF1ZW5jZT4K
ICAgICAgICAgICAgICAgIDx4czplbGVtZW50IG5hbWU9IkNvbHVtbklkIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgIC
AgICAgICAgICAgIDx4czplbGVtZW50IG5hbWU9IkhlYWRlclRleHQxIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgICAg
ICAgICAgICAgIDx4czplbGVtZW50IG5hbWU9IkhlYWRlclRleHQyIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgIC
AgICAgICAgIDx4czplbGVtZW50IG5hbWU9IkhlYWRlclRleHQzIiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAg
ICAgICAgIDx4czplbGVtZW50IG5hbWU9IkZpZWxkc05hbWUiIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgIC
AgICAgPHhzOmVsZW1lbnQgbmFtZT0iQ29sdW1uV2lkdGgiIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAg
ICAgPHhzOmVsZW1lbnQgbmFtZT0iRGF0YVR5cGUiIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgICAgPH
hzOmVsZW1lbnQgbmFtZT0iQ29sdW1uQWxpZ25tZW50IiB0eXBlPSJ4czpzdHJpbmciIG1pbk9jY3Vycz0iMCIgLz4KICAgICAgICAgICAgICAg
IDx4czplbGVtZW50IG5hbWU9IkRhdGFGb3JtYXQiIHR5cGU9InhzOnN0cmluZyIgbWluT2NjdXJzPSIwIiAvPgogICAgICAgICAgICAgIDwveH
M6c2VxdWVuY2U+CiAgICAgICAgICAgIDwveHM6Y29tcGxleFR5cGU+CiAgICAgICAgICA8L3hzOmVsZW1lbnQ+CiAgICAgICAgPC94czpjaG9p
Y2U+CiAgICAgIDwveHM6Y29tcGxleFR5cGU+CiAgICA8L3hzOmVsZW1lbnQ+CiAgPC94czpzY2hlbWE+CiAgPFJlcG9ydFRlbXBsYXRlPgogIC
AgPERldGFpbHNUZW1wbGF0ZUN1cnJlbnRseUdyaWQ+dHJ1ZTwvRGV0YWlsc1RlbXBsYXRlQ3VycmVudGx5R3JpZD4KICAgIDxUaXRsZT7npLrk
vovmiqXooag8L1RpdGxlPgogICAgPFBhcGVyTmFtZT5BNDwvUGFwZXJOYW1lPgogICAgPExhbmRzY2FwZT5mYWxzZTwvTGFuZHNjYXBlPgogIC
AgPE1hcmdpbkxlZnQ+MjA8L01hcmdpbkxlZnQ+CiAgICA8TWFyZ2luVG9wPjIwPC9NYXJnaW5Ub3A+CiAgICA8TWFyZ2luUmlnaHQ+MjA8L01h
cmdpblJpZ2h0PgogICAgPE1hcmdpbkJvdHRvbT4yMDwvTWFyZ2luQm90dG9tPgogICAgPFJvd0ZpeGVkPjE8L1Jvd0ZpeGVkPgogICAgPENhcH
Rpb25Sb3dIZWlnaHQ+MjA8L0NhcHRpb25Sb3dIZWlnaHQ+CiAgICA8Um93SGVpZ2h0PjE2PC9Sb3dIZWlnaHQ+CiAgPC9SZXBvcnRUZW1wbGF0
ZT4KICA8UGFnZUhlYWRlclRlbXBsYXRlPgogICAgPENhcHRpb24+5Y2V5o2u57yW5Y+3PC9DYXB0aW9uPgogICAgPEZpZWxkTmFtZT5CaWxsQ2
9kZTwvRmllbGROYW1lPgogIDwvUGFnZUhlYWRlclRlbXBsYXRlPgogIDxQYWdlSGVhZGVyVGVtcGxhdGU+CiAgICA8Q2FwdGlvbj7ljZXmja7m
l6XmnJ88L0NhcHRpb24+CiAgICA8RmllbGROYW1lPkJpbGxEYXRlPC9GaWVsZE5hbWU+CiAgPC9QYWdlSGVhZGVyVGVtcGxhdGU+CiAgPFBhZ2
VIZWFkZXJUZW1wbGF0ZT4KICAgIDxDYXB0aW9uPuWuouaItzwvQ2FwdGlvbj4KICAgIDxGaWVsZE5hbWU+Q3VzdG9tZXJDb2RlPC9GaWVsZE5h
bWU+CiAgPC9QYWdlSGVhZGVyVGVtcGxhdGU+CjwvUmVwb3J0Pg==');
