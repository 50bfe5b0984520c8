/*
 * Models for the management tables. DbHelper fills and reads them by matching property names to
 * column and parameter names, so renaming a property changes what it maps to in the SQL.
 */
using System;

namespace QuasaLia.WAModel.Management
{
    /// <summary>
    /// OperationalTransaction.OperationType is a string, so this enum has to be converted before it
    /// is stored.
    /// </summary>
    public enum OperationType
    {
        MicroAuth
    }

    public class UserAuthenticationInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string IDNumber { get; set; }
        public string Address { get; set; }
        public string MSN { get; set; }
        public string Phone { get; set; }
        public string QQ { get; set; }
        public string Note { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedTime { get; set; }
        public string LastUpdatedBy { get; set; }
        public DateTime LastUpdatedTime { get; set; }
    }

    public class OperationalTransaction
    {
        public string LoginName { get; set; }
        public string OperationType { get; set; }
        public string OperationDescription { get; set; }
        public string OperationResult { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class Administrators
    {
        /// <summary>
        /// This is the only Administrators column that a lookup by login name keeps.
        /// </summary>
        public int ID { get; set; }
    }
}
