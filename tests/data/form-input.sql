-- The customer layout turns Enter into Tab, has a created button and a grid.
UPDATE InputControl SET LocationFocus = 'True' WHERE StylesCode = 'CustomerInput';
-- A layout whose form width doesn't parse.
INSERT INTO InputControl (StylesCode, FormWidth) VALUES ('BadSize', 'wide');
INSERT INTO InputControlList (StylesCode, Seq, ControlType, ItemID, ItemName, Parent, ItemTop, ItemLeft, ItemWidth, ItemHeight, GridStylesCode, ReturnData)
VALUES ('CustomerInput', 30, '9', 'btnExtra', '其他', 'pageOther', '210', '10', '80', '26', '', 'False'),
	('CustomerInput', 31, '8', 'gridOther', '', 'pageOther', '210', '100', '380', '50', 'SalesBillGrid', 'True');
