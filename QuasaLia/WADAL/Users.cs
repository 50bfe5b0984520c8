/*
 * Data-access classes for users and messages. Each one delegates its SQL to DbHelper and uses the
 * model as the parameter source.
 */
namespace QuasaLia.WADAL.Users
{
    public class User
    {
        public WAModel.Users.User GetModel(int userID)
        {
            return DbHelper.Read<WAModel.Users.User>("SELECT * FROM Users WHERE UserID = @UserID", new { UserID = userID });
        }

        public void Update(WAModel.Users.User model)
        {
            // UserID only selects the row. Every listed column, including RegisterTime, is
            // overwritten from the model.
            DbHelper.Execute("UPDATE Users SET NickName = @NickName, Email = @Email, ContactEmail = @ContactEmail, RealName = @RealName, IDNumber = @IDNumber, Address = @Address, RegisterTime = @RegisterTime, Authenticated = @Authenticated WHERE UserID = @UserID", model);
        }
    }

    public class Message
    {
        public void Add(WAModel.Users.Message model)
        {
            // The parameters are named @From and @To after the model's properties, and their
            // values are stored in the FromID and ToID columns.
            DbHelper.Execute("INSERT INTO Message (FromID, ToID, Content, MsgCategory, Status, ProposalId, CreatedBy, CreatedTime) VALUES (@From, @To, @Content, @MsgCategory, @Status, @ProposalId, @CreatedBy, @CreatedTime)", model);
        }
    }
}
