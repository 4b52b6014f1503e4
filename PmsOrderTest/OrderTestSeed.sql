-- Data the order test panel (SimulatorOrder, "Debug" menu) expects in the PMS database: warehouses of regions A-D
-- (its four position lists) and the task templates BOOK1..BOOK4 / BOOK1_R..BOOK4_R its buttons use.
-- Book n of BOOKn goes to the n-th chosen position and operates there (AGV action 1), the last book then releases the AGV
-- (BOOKn_R, 60034) or hands it to an order appended to this one, else releases it (BOOKn, 60035).
-- Put it in after the first start created the tables: sqlite3 <database file> < OrderTestSeed.sql
insert into PMS_bas_Warehouse(WareHouseID,WareHouseName,WareHouseType,StationID,RegionID,RegionSeq) values
('A1','A1','ST',1,'A',1),('A2','A2','ST',2,'A',2),('B1','B1','ST',5,'B',1),('C1','C1','ST',6,'C',1),('D1','D1','ST',3,'D',1),('D2','D2','ST',4,'D',2);
insert into PMS_bas_WarehouseType(WarehouseType,StepBookTemplateID,BookTemplateBehavior,Remark) values
('ST','S_GO',1,'到站操作'),('ST','S_GO_REL',2,'到站操作后释放小车'),('ST','S_GO_APP',3,'到站操作后续接或释放小车');
insert into PMS_bas_StepBookTemplate(TemplateID,StepID,Behavior,AgvBehavior,NextDefaultStep,NextSpecialStep) values
('S_GO',1,0,1,0,0),('S_GO_REL',1,0,1,2,0),('S_GO_REL',2,60034,0,0,0),('S_GO_APP',1,0,1,2,0),('S_GO_APP',2,60035,0,0,0);
insert into PMS_bas_BookTemplate(TemplateID,StepID,Behavior,NextSpecialStep,NextDefaultStep) values
('BOOK1',1,3,0,0),('BOOK2',1,1,0,2),('BOOK2',2,3,0,0),('BOOK3',1,1,0,2),('BOOK3',2,1,0,3),('BOOK3',3,3,0,0),
('BOOK4',1,1,0,2),('BOOK4',2,1,0,3),('BOOK4',3,1,0,4),('BOOK4',4,3,0,0),
('BOOK1_R',1,2,0,0),('BOOK2_R',1,1,0,2),('BOOK2_R',2,2,0,0),('BOOK3_R',1,1,0,2),('BOOK3_R',2,1,0,3),('BOOK3_R',3,2,0,0),
('BOOK4_R',1,1,0,2),('BOOK4_R',2,1,0,3),('BOOK4_R',3,1,0,4),('BOOK4_R',4,2,0,0);
insert into PMS_bas_Behavior(Behavior,Value,Type,Standard,DisplayMessage) values
(60034,'RELASE',0,1,'释放小车'),(60035,'RELASE_CHECKNEXT',0,1,'续接或释放小车');
