// Stand-in for the rest of the SQLite4Unity3d library (a small working replacement written from its
// callers): connection, Query with ? parameters, Table, and the column mapping, over real SQLite
// through Microsoft.Data.Sqlite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace SQLite4Unity3d
{
	[AttributeUsage(AttributeTargets.Property)]
	public class ColumnAttribute : Attribute
	{
		public string Name { get; set; }
		public ColumnAttribute(string name) { Name = name; }
	}

	[Flags]
	public enum SQLiteOpenFlags { ReadOnly = 1, ReadWrite = 2, Create = 4 }

	public static class SQLite3
	{
		public enum Result { OK = 0, Error = 1, Constraint = 19 }
	}

	/// <summary>Maps a class to its table: the table is named after the class, each property after
	/// its Column attribute or its own name.</summary>
	public class TableMapping
	{
		public string TableName { get; private set; }
		public Column[] Columns { get; private set; }

		public TableMapping(Type type)
		{
			// The table always takes the class name and every writable property becomes a column;
			// the library would take a [Table] attribute's name and skip [Ignore] properties.
			TableName = type.Name;
			Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanWrite).Select(p => new Column(p)).ToArray();
		}

		public Column FindColumn(string name)
		{
			return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public class Column
		{
			readonly PropertyInfo property;
			public string Name { get; private set; }
			public bool IsNullable { get { return !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null; } }
			public Column(PropertyInfo property)
			{
				this.property = property;
				var column = property.GetCustomAttribute<ColumnAttribute>();
				Name = column != null ? column.Name : property.Name;
			}
			public object GetValue(object obj) { return property.GetValue(obj); }
			public void SetValue(object obj, object value)
			{
				var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				property.SetValue(obj, value == null || value is DBNull ? null : Convert.ChangeType(value, type));
			}
		}
	}

	public class SQLiteConnection
	{
		readonly SqliteConnection connection;

		/// <summary>
		/// storeDateTimeAsTicks is ignored here, while the library uses it to store DateTime values
		/// as ticks rather than as text.
		/// </summary>
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
		{
			var mode = openFlags.HasFlag(SQLiteOpenFlags.Create) ? SqliteOpenMode.ReadWriteCreate
				: openFlags.HasFlag(SQLiteOpenFlags.ReadWrite) ? SqliteOpenMode.ReadWrite : SqliteOpenMode.ReadOnly;
			connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Mode = mode }.ToString());
			try { connection.Open(); }
			catch (SqliteException e) { throw SQLiteException.New(SQLite3.Result.Error, e.Message); }
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			var mapping = new TableMapping(typeof(T));
			using (var command = connection.CreateCommand())
			{
				var parts = query.Split('?');
				command.CommandText = string.Concat(parts.Select((p, i) => i == 0 ? p : "$p" + i + p));
				for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("$p" + (i + 1), args[i] ?? DBNull.Value);
				var result = new List<T>();
				// Every SQLite failure becomes Result.Error here, where the library passes on
				// SQLite's own result code, such as Constraint.
				try
				{
					using (var reader = command.ExecuteReader())
						while (reader.Read())
						{
							var row = new T();
							for (int c = 0; c < reader.FieldCount; c++)
								mapping.FindColumn(reader.GetName(c))?.SetValue(row, reader.GetValue(c));
							result.Add(row);
						}
				}
				catch (SqliteException e) { throw SQLiteException.New(SQLite3.Result.Error, e.Message); }
				return result;
			}
		}

		public TableQuery<T> Table<T>() where T : new() { return new TableQuery<T>(this); }
	}

	/// <summary>All rows of a table, read when enumerated, for LINQ to filter.</summary>
	public class TableQuery<T> : IEnumerable<T> where T : new()
	{
		readonly SQLiteConnection connection;
		public TableQuery(SQLiteConnection connection) { this.connection = connection; }
		public IEnumerator<T> GetEnumerator()
		{
			return connection.Query<T>("SELECT * FROM \"" + new TableMapping(typeof(T)).TableName + "\"").GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
