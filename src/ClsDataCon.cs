/*
 * Handles all SQLite access for the inventory pages. Each public method opens its own connection
 * to the given file, runs one statement and disposes the connection before it returns. Reads copy
 * the whole result into a DataTable whose columns take their names and types from the reader.
 * Writes take no row values as arguments: they read the static fields of TblZaiko or TblTani, so a
 * caller fills those fields first and then calls the write method. Every public method catches any
 * exception, shows its message and returns null.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Data;
using System.Windows;

namespace BichikuKanri
{
    /// <summary>
    /// Has no instance fields, so a new instance per call behaves the same as a shared one; all
    /// input for writes lives in the static fields below.
    /// </summary>
    internal class ClsDataCon
    {
        #region Data
        /// <summary>
        /// One shared record for the zaiko table. The fields are static, so there is a single set
        /// of values for the whole program and the last assignment wins. Id is only the WHERE key
        /// for UpDataTable and DeleteTable, and Hinmei also names the item in the confirmation
        /// messages.
        /// </summary>
        public struct TblZaiko
        {
            public static int Id;
            public static string Hinmei = "";
            public static int Kosu = 0;
            public static string Tani = "";
            public static string BasyoA = "";
            public static string BasyoB = "";
            public static string Kounyu = "";
            /// <summary>
            /// Kounyu and Syoumi are plain strings and are stored exactly as given; readTableZ
            /// sorts on the stored syoumi text.
            /// </summary>
            public static string Syoumi = "";
            public static string Memo = "";
        }
        #endregion Data
        /// <summary>
        /// Shared record for the tani table: insertTableT reads Tani, and DeleteTableT reads Id,
        /// with Tani only shown in its message.
        /// </summary>
        public struct TblTani
        {
            public static int Id;
            public static string Tani = "";
        }
        /// <summary>
        /// Table names cannot be bound as parameters, so each method wraps the name in double
        /// quotes and doubles any quote inside it; for example ab"c becomes "ab""c", which keeps
        /// the name from closing the identifier early.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }
        #region データ全読込み
        /// <summary>
        /// dbPath is a file path, not a connection string, because it is placed after Data Source=.
        /// There is no ORDER BY, so rows come back in whatever order SQLite returns them.
        /// </summary>
        public DataTable readTableT(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var con = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {

                        cmd.CommandText = $@"SELECT * FROM {QuoteName(tableName)}";
                        using (var reader = cmd.ExecuteReader())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                            }

                            while (reader.Read())
                            {
                                object[] rowValues = new object[reader.FieldCount];
                                // GetValues fills one slot per column in the same order the
                                // columns were added above, so the array maps straight onto a new
                                // row.
                                reader.GetValues(rowValues);
                                dt.Rows.Add(rowValues);
                            }
                        }
                    }

                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Performs the same load as readTableT but sorts ascending on syoumi. That column is TEXT
        /// in the schema MainWindow creates, so rows are ordered by SQLite's text comparison of the
        /// stored strings, not by date value.
        /// </summary>
        public DataTable readTableZ(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var con = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {

                        cmd.CommandText = $@"SELECT * FROM {QuoteName(tableName)} ORDER BY syoumi ASC";
                        using (var reader = cmd.ExecuteReader())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                            }

                            while (reader.Read())
                            {
                                object[] rowValues = new object[reader.FieldCount];
                                reader.GetValues(rowValues);
                                dt.Rows.Add(rowValues);
                            }
                        }
                    }

                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }
        #endregion データ全読込み
        #region データ追加実行
        /// <summary>
        /// Inserts one row from the current TblZaiko fields. id is left out of the column list, so
        /// AUTOINCREMENT assigns it. The returned table is empty on success and null on failure.
        /// </summary>
        public DataTable insertTable(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {

                using (var cnn = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    cnn.Open();
                    var com = new SqliteCommand
                    {
                        Connection = cnn,
                        CommandText = $@"INSERT INTO {QuoteName(tableName)}" +
                        $@"(hinmei,kosu,tani,basyoa,basyob,kounyu,syoumi,memo) " +
                        $@"VALUES (@hinmei,@kosu,@tani,@basyoa,@basyob,@kounyu,@syoumi,@memo)"
                    };
                    //@記号はパラメーターを意味しています
                    com.Parameters.AddWithValue("@hinmei", TblZaiko.Hinmei);
                    // Values are bound as parameters, so quotes typed into a name or memo are
                    // stored as they were entered.
                    com.Parameters.AddWithValue("@kosu", TblZaiko.Kosu);
                    com.Parameters.AddWithValue("@tani", TblZaiko.Tani);
                    com.Parameters.AddWithValue("@basyoa", TblZaiko.BasyoA);
                    com.Parameters.AddWithValue("@basyob", TblZaiko.BasyoB);
                    com.Parameters.AddWithValue("@kounyu", TblZaiko.Kounyu);
                    com.Parameters.AddWithValue("@syoumi", TblZaiko.Syoumi);
                    com.Parameters.AddWithValue("@memo", TblZaiko.Memo);
                    com.ExecuteNonQuery();
                }

                // This point is reached only after ExecuteNonQuery has returned without throwing.
                MessageBox.Show("品名：" + TblZaiko.Hinmei + "が\n追加されました。");

                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
        #endregion
        #region データ更新実行
        /// <summary>
        /// Rewrites all eight data columns of the row whose id equals TblZaiko.Id. If no row has
        /// that id, nothing changes, no error is raised and the message still appears.
        /// </summary>
        public DataTable UpDataTable(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var cnn = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    cnn.Open();
                    var com = new SqliteCommand
                    {
                        Connection = cnn,
                        CommandText = $@"UPDATE {QuoteName(tableName)}
                                            SET hinmei = @hinmei,
                                                kosu   = @kosu,
                                                tani   = @tani,
                                                basyoa = @basyoa,
                                                basyob = @basyob,
                                                kounyu = @kounyu,
                                                syoumi = @syoumi,
                                                memo   = @memo
                                          WHERE id = @id; "
                    };
                    //@記号はパラメーターを意味しています
                    com.Parameters.AddWithValue("@id", TblZaiko.Id);
                    com.Parameters.AddWithValue("@hinmei", TblZaiko.Hinmei);
                    com.Parameters.AddWithValue("@kosu", TblZaiko.Kosu);
                    com.Parameters.AddWithValue("@tani", TblZaiko.Tani);
                    com.Parameters.AddWithValue("@basyoa", TblZaiko.BasyoA);
                    com.Parameters.AddWithValue("@basyob", TblZaiko.BasyoB);
                    com.Parameters.AddWithValue("@kounyu", TblZaiko.Kounyu);
                    com.Parameters.AddWithValue("@syoumi", TblZaiko.Syoumi);
                    com.Parameters.AddWithValue("@memo", TblZaiko.Memo);
                    com.ExecuteNonQuery();
                }

                MessageBox.Show("品名：" + TblZaiko.Hinmei + "が\n編集されました。");

                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
        #endregion
        #region データ削除実行
        /// <summary>
        /// Only Id is bound. Hinmei is read just for the message, so callers set it to get the
        /// right item name.
        /// </summary>
        public DataTable DeleteTable(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var cnn = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    cnn.Open();
                    var com = new SqliteCommand
                    {
                        Connection = cnn,
                        CommandText = $@"DELETE FROM {QuoteName(tableName)}
                                            
                                          WHERE id = @id; "
                    };
                    //@記号はパラメーターを意味しています
                    com.Parameters.AddWithValue("@id", TblZaiko.Id);
                    com.ExecuteNonQuery();
                }

                MessageBox.Show("品名：" + TblZaiko.Hinmei + "が\n削除されました。");

                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
        #endregion
        #region データ追加実行T
        /// <summary>
        /// A null Tani is bound as an empty string, which the NOT NULL tani column accepts.
        /// </summary>
        public DataTable insertTableT(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {

                using (var cnn = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    cnn.Open();
                    var com = new SqliteCommand
                    {
                        Connection = cnn,
                        CommandText = $@"INSERT INTO {QuoteName(tableName)} (tani) VALUES (@tani);"
                    };
                    //@記号はパラメーターを意味しています
                    com.Parameters.AddWithValue("@tani", TblTani.Tani ?? "");
                    com.ExecuteNonQuery();
                }

                MessageBox.Show("単位：" + TblTani.Tani + "が\n追加されました。");

                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
        #endregion
        #region データ削除実行T
        /// <summary>
        /// Deletes the unit row whose id equals TblTani.Id.
        /// </summary>
        public DataTable DeleteTableT(string dbPath, string tableName)
        {
            DataTable dt = new DataTable();
            try
            {
                using (var cnn = new SqliteConnection($@"Data Source={dbPath}"))
                {
                    cnn.Open();
                    var com = new SqliteCommand
                    {
                        Connection = cnn,
                        CommandText = $@"DELETE FROM {QuoteName(tableName)}
                                            
                                          WHERE id = @id; "
                    };
                    //@記号はパラメーターを意味しています
                    com.Parameters.AddWithValue("@id", TblTani.Id);
                    com.ExecuteNonQuery();
                }

                MessageBox.Show("単位：" + TblTani.Tani + "が\n削除されました。");

                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

        }
        #endregion
    }
}
