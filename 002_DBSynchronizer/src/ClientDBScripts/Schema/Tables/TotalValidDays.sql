IF OBJECT_ID('dbo.TotalValidDays') IS NULL
CREATE TABLE dbo.TotalValidDays (
    ID int NOT NULL PRIMARY KEY,
    TotalDays int NULL,
    StartDate datetime NULL,
    EndDate datetime NULL,
    RemDays int NULL,
    Version nvarchar(50) NULL
)
GO
