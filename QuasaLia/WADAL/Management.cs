/*
 * Data-access classes for the management tables. Each method passes one SQL statement and a
 * parameter object to DbHelper. Reads return a mapped model, or null when no row matches. Writes
 * run one statement each and do not manage transactions themselves.
 */
namespace QuasaLia.WADAL.Management
{
    public class UserAuthenticationInfo
    {
        public WAModel.Management.UserAuthenticationInfo GetModel(int userID)
        {
            // Returns null when the user has no authentication row. The anonymous object supplies
            // only the @UserID parameter.
            return DbHelper.Read<WAModel.Management.UserAuthenticationInfo>("SELECT * FROM UserAuthenticationInfo WHERE UserID = @UserID", new { UserID = userID });
        }

        public void Add(WAModel.Management.UserAuthenticationInfo model)
        {
            DbHelper.Execute("INSERT INTO UserAuthenticationInfo (UserID, UserName, IDNumber, Address, MSN, Phone, QQ, Note, CreatedBy, CreatedTime, LastUpdatedBy, LastUpdatedTime) VALUES (@UserID, @UserName, @IDNumber, @Address, @MSN, @Phone, @QQ, @Note, @CreatedBy, @CreatedTime, @LastUpdatedBy, @LastUpdatedTime)", model);
        }

        public void Update(WAModel.Management.UserAuthenticationInfo model)
        {
            // CreatedBy and CreatedTime are still bound from the model but are left unchanged,
            // because the statement does not set them.
            DbHelper.Execute("UPDATE UserAuthenticationInfo SET UserName = @UserName, IDNumber = @IDNumber, Address = @Address, MSN = @MSN, Phone = @Phone, QQ = @QQ, Note = @Note, LastUpdatedBy = @LastUpdatedBy, LastUpdatedTime = @LastUpdatedTime WHERE UserID = @UserID", model);
        }
    }

    public class Administrators
    {
        public WAModel.Management.Administrators GetModel(string loginName)
        {
            // The model maps only ID, so every other column returned by SELECT * is discarded.
            return DbHelper.Read<WAModel.Management.Administrators>("SELECT * FROM Administrators WHERE LoginName = @LoginName", new { LoginName = loginName });
        }
    }

    public class OperationalTransaction
    {
        public void Add(WAModel.Management.OperationalTransaction model)
        {
            // OperationType is stored as whatever string the model holds. The time column is
            // CreateTime, not CreatedTime.
            DbHelper.Execute("INSERT INTO OperationalTransaction (LoginName, OperationType, OperationDescription, OperationResult, CreatedBy, CreateTime) VALUES (@LoginName, @OperationType, @OperationDescription, @OperationResult, @CreatedBy, @CreateTime)", model);
        }
    }
}
