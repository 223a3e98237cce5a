// SQL Server Compact (System.Data.SqlServerCe) の代用スタブです。
// SQL Server Compact は入手できず、そのエンジンは Windows のネイティブコードのため、
// このプログラムが呼び出すメンバーだけを Mono.Data.Sqlite (SQLite) に引き渡して実装します。
// .sdf ファイルは SQLite のデータベースファイルです。
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// データベースエンジンのエラー
    /// </summary>
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner)
        {
        }

        // エンジンのエラーはすべて SqlCeException として呼び出し元に返す
        internal static T Run<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (DbException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        // count(*)、Max(id) などの整数は SQL Server Compact と同じく Int32 で返す
        internal static object ToInt32(object value)
        {
            // Any long within the Int32 range becomes int, even one read from a bigint column,
            // which SQL Server Compact returns as Int64; a long outside the range, such as
            // 3000000000, stays long.
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
            {
                return (int)(long)value;
            }
            return value;
        }

        // 現在のカルチャの一般の日時形式（DateTime.ToString() の "G"）の文字列は、SQL Server Compact と同じく
        // 日時として受け取る（文字列のまま SQLite に入ると、Mono.Data.Sqlite は datetime 列として読めない）
        internal static object ToDateTime(object value)
        {
            DateTime date;
            string text = value as string;
            // Any string that parses in the "G" format becomes a DateTime whatever the target
            // column is, even a text column, where SQL Server Compact would keep the string.
            if (text != null && DateTime.TryParseExact(text, "G", Globalization.CultureInfo.CurrentCulture, Globalization.DateTimeStyles.None, out date))
            {
                return date;
            }
            return value;
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;
        private readonly string fileName;

        public SqlCeConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // libsqlite3 には MONO_IOMAP が効かないので、パスを変換してから渡す
            fileName = Path.GetFullPath((string)builder["Data Source"]);
            Inner = new SqliteConnection("Data Source=" + fileName);
        }

        public void Open()
        {
            if (!File.Exists(fileName))
            {
                throw new SqlCeException("データベース ファイルが見つかりません。 [ Db name = " + fileName + " ]", null);
            }
            SqlCeException.Run(() => { Inner.Open(); return 0; });
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(SqlCeException.Run(() => Inner.BeginTransaction()));
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeTransaction
    {
        private readonly SqliteTransaction inner;

        internal SqlCeTransaction(SqliteTransaction transaction)
        {
            inner = transaction;
        }

        public void Commit()
        {
            SqlCeException.Run(() => { inner.Commit(); return 0; });
        }

        public void Rollback()
        {
            SqlCeException.Run(() => { inner.Rollback(); return 0; });
        }
    }

    public class SqlCeParameter
    {
        internal readonly SqliteParameter Inner;

        public SqlCeParameter(string parameterName, object value)
        {
            Inner = new SqliteParameter(parameterName, SqlCeException.ToDateTime(value));
        }
    }

    public class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SqlCeParameterCollection(SqliteParameterCollection parameters)
        {
            inner = parameters;
        }

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            inner.Add(parameter.Inner);
            return parameter;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }
    }

    public class SqlCeCommand : IDisposable
    {
        internal readonly SqliteCommand Inner;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Inner = new SqliteCommand(commandText, connection.Inner);
            Parameters = new SqlCeParameterCollection(Inner.Parameters);
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public object ExecuteScalar()
        {
            return SqlCeException.Run(() => SqlCeException.ToInt32(Inner.ExecuteScalar()));
        }

        public int ExecuteNonQuery()
        {
            return SqlCeException.Run(() => Inner.ExecuteNonQuery());
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class SqlCeDataAdapter
    {
        internal readonly SqliteDataAdapter Inner;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText, connection);
            Inner = new SqliteDataAdapter(SelectCommand.Inner);
        }

        public SqlCeCommand SelectCommand { get; private set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return SqlCeException.Run(() => Inner.Fill(dataSet, srcTable));
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return SqlCeException.Run(() => Inner.Update(dataSet, srcTable));
        }
    }

    public class SqlCeCommandBuilder
    {
        public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
        {
            new SqliteCommandBuilder(adapter.Inner);
        }
    }
}
