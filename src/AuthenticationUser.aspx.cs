/*
 * Lets an operator review a user's identity details and record them as authenticated. On first
 * load, the user ID from the request is parsed and kept in view state. If no authentication record
 * exists, the form is prefilled from the user profile and left editable; otherwise it shows the
 * stored record with most fields locked. The submit handler runs in one transaction: it either
 * creates the record, flags the user as authenticated, logs the operation and sends the user a
 * system message, or just updates the existing record. Both paths copy the form through
 * SetAuthUserInfo, then redirect back to the referrer or the list.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Transactions;
using QuasaLia.WAModel.Users;
using QuasaLia.WAModel.Management;
using QuasaLia.WACommon.Log;

public partial class ProjectApplication_AuthenticationUser : System.Web.UI.Page
{
    /// <summary>
    /// Data-access objects created per page instance; every database call in this page goes through
    /// them.
    /// </summary>
    private QuasaLia.WADAL.Users.User userDAL = new QuasaLia.WADAL.Users.User();
    private QuasaLia.WADAL.Management.UserAuthenticationInfo authUserDAL = new QuasaLia.WADAL.Management.UserAuthenticationInfo();
    private QuasaLia.WADAL.Users.Message messageDAL = new QuasaLia.WADAL.Users.Message();
    private QuasaLia.WADAL.Management.Administrators adminDAL = new QuasaLia.WADAL.Management.Administrators();
    private QuasaLia.WADAL.Management.OperationalTransaction otDAL = new QuasaLia.WADAL.Management.OperationalTransaction();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            // The referrer is captured only on the first request, because on a postback it would
            // be this page itself; the click handler later redirects to it.
            if (Request.UrlReferrer != null)
            {
                ViewState["UrlReferrer"] = Request.UrlReferrer.ToString();
            }

            if (Request["UserID"] != null)
            {
                int userID = 0;

                // A non-numeric UserID leaves the form empty and UserID at 0.
                if (int.TryParse(Request["UserID"], out userID))
                {
                    this.UserID = userID;
                    User user = userDAL.GetModel(userID);
                    UserAuthenticationInfo authUserInfo = authUserDAL.GetModel(userID);

                    // Whether a stored record exists decides if this is a first authentication or
                    // an edit of an earlier one.
                    if (authUserInfo == null)
                    {
                        lblUserInfo.Text = "当前认证用户信息：" + HttpUtility.HtmlEncode(user.NickName) + ", " + HttpUtility.HtmlEncode(user.Email) + ", " + HttpUtility.HtmlEncode(user.ContactEmail);
                        ShowUser(user);
                    }
                    else
                    {
                        lblUserInfo.Text = "当前认证用户信息：" + HttpUtility.HtmlEncode(user.NickName) + ", " + HttpUtility.HtmlEncode(user.Email) + ", " + HttpUtility.HtmlEncode(user.ContactEmail)
                                            + ", Created By:" + HttpUtility.HtmlEncode(authUserInfo.CreatedBy);
                        ShowDisabledUser(authUserInfo);
                    }
                }
            }

        }

    }

    /// <summary>
    /// Fills the form from the stored record and disables the identity and contact boxes while the
    /// memo stays editable, so on resubmit those boxes keep the values loaded here and only the
    /// note can change.
    /// </summary>
    private void ShowDisabledUser(UserAuthenticationInfo authUser)
    {
        this.txtIDNumber.Text = authUser.IDNumber;
        this.txtIDNumber.Enabled = false;
        this.txtRealName.Text = authUser.UserName;
        this.txtRealName.Enabled = false;
        this.txtAddr.Text = authUser.Address;
        this.txtAddr.Enabled = false;
        this.txtMSN.Text = authUser.MSN;
        this.txtMSN.Enabled = false;
        this.txtPhone.Text = authUser.Phone;
        this.txtPhone.Enabled = false;
        this.txtQQ.Text = authUser.QQ;
        this.txtQQ.Enabled = false;
        this.txtMemo.Text = authUser.Note;
        this.lblLastUpdatedBy.Text = HttpUtility.HtmlEncode(authUser.LastUpdatedBy);
    }


    /// <summary>
    /// Prefills only ID number, address and real name from the profile and seeds the memo with the
    /// registration time; phone, MSN and QQ start blank.
    /// </summary>
    private void ShowUser(User userModel)
    {
        this.txtIDNumber.Text = userModel.IDNumber;
        this.txtAddr.Text = userModel.Address;
        this.txtRealName.Text = userModel.RealName;
        this.txtMemo.Text = "注册时间为：" + userModel.RegisterTime.ToString();
    }

    /// <summary>
    /// Backed by view state so the ID survives postbacks; reads 0 when it was never set.
    /// </summary>
    private int UserID
    {
        get
        {
            if (ViewState["UserID"] == null)
            {
                return 0;
            }
            else
            {
                return int.Parse(ViewState["UserID"].ToString());
            }
        }
        set
        {
            ViewState["UserID"] = value;
        }
    }

    protected void btnAuthentication_Click(object sender, EventArgs e)
    {
        try
        {
            // The record insert, user flag update, operation log and message commit together; if
            // any call throws, Complete is never reached and disposing the scope rolls everything
            // back.
            using (TransactionScope scope = new TransactionScope())
            {
                UserAuthenticationInfo authUserInfo = authUserDAL.GetModel(this.UserID);

                UserAuthenticationInfo authUser = null;

                if (authUserInfo == null)
                {
                    authUser = new UserAuthenticationInfo();
                    // CreatedBy and CreatedTime are set only on creation; the update path leaves
                    // them as stored.
                    authUser.CreatedBy = HttpContext.Current.User.Identity.Name;
                    authUser.CreatedTime = DateTime.Now;
                    SetAuthUserInfo(authUser);
                    authUserDAL.Add(authUser);

                    //更改用户认证标记
                    User userModel = userDAL.GetModel(this.UserID);
                    userModel.Authenticated = true;
                    userDAL.Update(userModel);

                    OperationalTransaction opt = new OperationalTransaction();
                    opt.CreatedBy = HttpContext.Current.User.Identity.Name;
                    opt.CreateTime = DateTime.Now;
                    opt.LoginName = HttpContext.Current.User.Identity.Name;
                    opt.OperationDescription = "微认证，状态：通过。";
                    opt.OperationResult = "通过";
                    opt.OperationType = OperationType.MicroAuth.ToString();
                    otDAL.Add(opt);

                    Message message = new Message();
                    message.Content = "您通过了微认证！";
                    message.CreatedBy = HttpContext.Current.User.Identity.Name;
                    message.CreatedTime = DateTime.Now;
                    // The sender is the administrator record matching the current login name.
                    message.From = adminDAL.GetModel(HttpContext.Current.User.Identity.Name).ID;
                    message.MsgCategory = MessageCategory.System.ToString();
                    message.Status = MessageStatus.Unread.ToString();
                    message.To = this.UserID;
                    message.ProposalId = 0;

                    messageDAL.Add(message);
                }
                else
                {
                    SetAuthUserInfo(authUserInfo);
                    authUserDAL.Update(authUserInfo);
                }
                scope.Complete();
            }

            // Passing false lets the request finish instead of aborting the thread, so the catch
            // below does not receive a ThreadAbortException from the redirect.
            if (this.ViewState["UrlReferrer"] != null)
            {
                Response.Redirect(this.ViewState["UrlReferrer"].ToString(), false);
            }
            else
            {
                Response.Redirect("ProjectApplicationList.aspx", false);
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a rolled-back transaction, is logged in full while the user
            // sees only a generic message and stays on the page.
            Logger.WriteErrorLog("微认证出错，错误信息：" + ex);
            this.lblErrorMessage.Text = "微认证出错，请联系管理员。";
        }
    }

    /// <summary>
    /// Copies the trimmed form values onto a new or loaded record and stamps the current login as
    /// last updater with the current time.
    /// </summary>
    private void SetAuthUserInfo(UserAuthenticationInfo userInfo)
    {
        userInfo.UserName = this.txtRealName.Text.Trim();
        userInfo.UserID = this.UserID;
        userInfo.Address = this.txtAddr.Text.Trim();
        userInfo.IDNumber = this.txtIDNumber.Text.Trim();
        userInfo.MSN = this.txtMSN.Text.Trim();
        userInfo.Note = this.txtMemo.Text.Trim();
        userInfo.Phone = this.txtPhone.Text.Trim();
        userInfo.QQ = this.txtQQ.Text.Trim();
        // This second assignment replaces the view-state value with the one parsed from the
        // request, so a postback whose URL lacks a numeric UserID throws here and ends in the
        // handler's catch.
        userInfo.UserID = int.Parse(Request["UserID"]);
        userInfo.LastUpdatedBy = HttpContext.Current.User.Identity.Name;
        userInfo.LastUpdatedTime = DateTime.Now;
    }


}
