CREATE TABLE CommonCluster (
    ID varchar(50) NOT NULL PRIMARY KEY,
    OccupiedWay int NOT NULL DEFAULT 0,
    WorkVertices varchar(500) NULL,
    Edges varchar(500) NULL,
    HoldingDuration int NOT NULL DEFAULT 0,
    Carrier int NOT NULL DEFAULT 0
);
