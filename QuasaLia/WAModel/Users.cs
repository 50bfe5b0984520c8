/*
 * Models for users and messages. DbHelper maps them to columns and parameters by property name.
 */
using System;

namespace QuasaLia.WAModel.Users
{
    /// <summary>
    /// Message.MsgCategory and Message.Status are strings, so these enums are stored as text once
    /// converted.
    /// </summary>
    public enum MessageCategory
    {
        System
    }

    public enum MessageStatus
    {
        Unread
    }

    public class User
    {
        public int UserID { get; set; }
        public string NickName { get; set; }
        public string Email { get; set; }
        public string ContactEmail { get; set; }
        public string RealName { get; set; }
        public string IDNumber { get; set; }
        public string Address { get; set; }
        public DateTime RegisterTime { get; set; }
        /// <summary>
        /// Written back on every User update along with the profile fields.
        /// </summary>
        public bool Authenticated { get; set; }
    }

    public class Message
    {
        public int From { get; set; }
        public int To { get; set; }
        public string Content { get; set; }
        public string MsgCategory { get; set; }
        public string Status { get; set; }
        public int ProposalId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedTime { get; set; }
    }
}
