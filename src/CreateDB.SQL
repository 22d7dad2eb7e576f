CREATE TABLE Settings (
    Name nvarchar(50) NOT NULL PRIMARY KEY,
    Value nvarchar(255) NULL
)
GO
CREATE PROCEDURE GetSetting @Name nvarchar(50) AS
    SELECT Value FROM Settings WHERE Name = @Name
GO
