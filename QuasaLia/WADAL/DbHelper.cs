/*
 * Runs parameterized PostgreSQL statements for the data-access classes. Execute handles writes,
 * and Read maps a single-row lookup onto a model. Both open a connection with the WADB connection
 * string, bind parameters through CreateCommand, and dispose the reader, command and connection
 * before returning.
 */
using System;
using System.Configuration;
using System.Reflection;
using Npgsql;

namespace QuasaLia.WADAL
{
    /// <summary>
    /// Each call opens its own connection, which enlists in the caller's TransactionScope. Every
    /// public property of the values object becomes the parameter of the same name.
    /// </summary>
    internal static class DbHelper
    {
        public static void Execute(string sql, object values)
        {
            using (NpgsqlConnection connection = Open())
            using (NpgsqlCommand command = CreateCommand(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null when the query yields no rows. Only the first row is mapped, and any
        /// further rows are ignored.
        /// </summary>
        public static T Read<T>(string sql, object values) where T : class, new()
        {
            using (NpgsqlConnection connection = Open())
            using (NpgsqlCommand command = CreateCommand(connection, sql, values))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                T model = new T();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Matching ignores case because PostgreSQL returns unquoted column names in
                    // lower case, so a column named userid still fills UserID. Columns with no
                    // matching property are skipped.
                    PropertyInfo property = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    // A NULL column leaves the property at its default value, so a NULL Note stays
                    // null and a NULL int stays 0.
                    if (property != null && !reader.IsDBNull(i))
                    {
                        property.SetValue(model, reader.GetValue(i));
                    }
                }
                return model;
            }
        }

        private static NpgsqlConnection Open()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["WADB"].ConnectionString);
            connection.Open();
            return connection;
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection connection, string sql, object values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            // The values object must not be null, because GetType is called on it. Every public
            // property is bound, even ones the SQL never references.
            foreach (PropertyInfo property in values.GetType().GetProperties())
            {
                // A null property value is sent as DBNull so that the column is written as NULL.
                command.Parameters.AddWithValue(property.Name, property.GetValue(values) ?? DBNull.Value);
            }
            return command;
        }
    }
}
