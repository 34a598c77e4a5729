using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ALROLIO.Common.Application;

namespace ALROLIO.Common.Modules.BlServices
{
	/// <summary>
	/// A client database: the Client table (one row: edition, channel, groups number, password)
	/// and the Users table. In local mode it is a DataSet kept as XML in the client's folder,
	/// otherwise the same tables in SQL Server.
	/// </summary>
	internal static class ClientDatabase
	{
		private const string FileName = "Client.xml";

		internal static DataSet Create()
		{
			var data = new DataSet("ClientDatabase");
			var client = data.Tables.Add("Client");
			client.Columns.Add("Version");
			client.Columns.Add("ChannelId", typeof(int));
			client.Columns.Add("GroupsNumber", typeof(int));
			client.Columns.Add("Password");
			data.Tables.Add("Users").Columns.Add("Name");
			return data;
		}

		/// <summary>
		/// The client database the settings name, or null when there is none.
		/// </summary>
		internal static DataSet Load(IConnectionSettings settings)
		{
			var data = Create();
			if (settings.LocalDatabaseMode)
			{
				var file = Path.Combine(settings.ConnectionString, FileName);
				if (!File.Exists(file))
					return null;
				data.ReadXml(file);
			}
			else
			{
				using (var connection = Connect(settings))
				{
					if (new SqlCommand("SELECT OBJECT_ID(N'Client')", connection).ExecuteScalar() is DBNull)
						return null;
					foreach (DataTable table in data.Tables)
						new SqlDataAdapter("SELECT * FROM " + table.TableName, connection).Fill(table);
				}
			}
			return data.Tables["Client"].Rows.Count == 0 ? null : data;
		}

		/// <summary>
		/// Writes the whole client database, creating its folder or tables when missing.
		/// </summary>
		internal static void Save(IConnectionSettings settings, DataSet data)
		{
			if (settings.LocalDatabaseMode)
			{
				Directory.CreateDirectory(settings.ConnectionString);
				data.WriteXml(Path.Combine(settings.ConnectionString, FileName));
				return;
			}
			using (var connection = Connect(settings))
			using (var transaction = connection.BeginTransaction())
			{
				new SqlCommand(
					"IF OBJECT_ID(N'Client') IS NULL CREATE TABLE Client (Version nvarchar(20) NOT NULL, ChannelId int NOT NULL, " +
					"GroupsNumber int NOT NULL, Password nvarchar(128) NOT NULL); " +
					"IF OBJECT_ID(N'Users') IS NULL CREATE TABLE Users (Name nvarchar(256) NOT NULL); " +
					"DELETE FROM Users; DELETE FROM Client;", connection, transaction).ExecuteNonQuery();
				foreach (DataTable table in data.Tables)
				{
					var columns = table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
					foreach (DataRow row in table.Rows)
					{
						var insert = new SqlCommand(
							$"INSERT INTO {table.TableName} ({string.Join(", ", columns)}) VALUES (@{string.Join(", @", columns)})",
							connection, transaction);
						foreach (var column in columns)
							insert.Parameters.AddWithValue("@" + column, row[column]);
						insert.ExecuteNonQuery();
					}
				}
				transaction.Commit();
			}
		}

		/// <summary>
		/// The folder, or the connection string without its password.
		/// </summary>
		internal static string Location(IConnectionSettings settings)
		{
			if (settings.LocalDatabaseMode)
				return settings.ConnectionString;
			var builder = new SqlConnectionStringBuilder(settings.ConnectionString);
			builder.Remove("Password");
			return builder.ConnectionString;
		}

		private static SqlConnection Connect(IConnectionSettings settings)
		{
			var builder = new SqlConnectionStringBuilder(settings.ConnectionString);
			if (!string.IsNullOrEmpty(settings.Password))
				builder.Password = settings.Password;
			var connection = new SqlConnection(builder.ConnectionString);
			connection.Open();
			return connection;
		}
	}
}
