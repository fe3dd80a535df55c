/*
 * Runs ClsDataCon against two SQLite files in a new temporary folder: one holds a zaiko table and
 * the other a tani table. The constructor creates both files for each test, and Dispose removes
 * the folder. Each test sets the static TblZaiko or TblTani fields, then calls a ClsDataCon method
 * with only a database path and a table name, so the row values come from those statics. Results
 * are checked by reading the table back and by reading MessageBox.Shown, which the constructor
 * empties so that its indexes count only the current test's messages.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Data;
using System.IO;
using System.Windows;
using Xunit;

namespace BichikuKanri
{
    /// <summary>
    /// The jobs of PageMain and PageSetting, called on ClsDataCon as those pages call it. The
    /// structs are static, so every test stays in this one class and none runs in parallel.
    /// </summary>
    public class ClsDataConTests : IDisposable
    {
        /// <summary>
        /// A random folder name gives each test its own database files, since xUnit builds a new
        /// instance of this class for every test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string zaikoDb;
        readonly string taniDb;
        readonly ClsDataCon con = new ClsDataCon();

        public ClsDataConTests()
        {
            Directory.CreateDirectory(dir);
            zaikoDb = Path.Combine(dir, "zaiko.db");
            taniDb = Path.Combine(dir, "tani.db");
            // The CREATE TABLE statements of MainWindow.InitializeDataBase.
            Exec(zaikoDb, @"CREATE TABLE IF NOT EXISTS zaiko(
                        id INTEGER PRIMARY KEY AUTOINCREMENT,
                        hinmei TEXT NOT NULL,
                        kosu INTEGER NOT NULL,
                        tani TEXT,
                        basyoa TEXT,
                        basyob TEXT,
                        kounyu TEXT NOT NULL,
                        syoumi TEXT NOT NULL,
                        memo TEXT
                    );");
            Exec(taniDb, @"CREATE TABLE IF NOT EXISTS tani(
                        id INTEGER PRIMARY KEY AUTOINCREMENT,
                        tani TEXT NOT NULL
                    );");
            // Shown is static, so messages left from an earlier test would shift the indexes read
            // below, such as Shown[2].
            MessageBox.Shown.Clear();
        }

        public void Dispose()
        {
            // Pooled connections can keep the database files open, and on Windows the recursive
            // delete would then fail.
            SqliteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Opens and disposes a connection for each statement, outside ClsDataCon, to create tables
        /// the way the application does.
        /// </summary>
        static void Exec(string dbPath, string sql)
        {
            using (var connection = new SqliteConnection($"Data Source={dbPath}"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        // PageMain.BtnAdd_Click
        void Add(string table, string hinmei, int kosu, string syoumi)
        {
            // Every field is set, because the statics keep whatever an earlier call left in them.
            // BasyoB and Memo include hinmei so that a read-back row shows which insert it came
            // from.
            ClsDataCon.TblZaiko.Hinmei = hinmei;
            ClsDataCon.TblZaiko.Kosu = kosu;
            ClsDataCon.TblZaiko.Tani = "箱";
            ClsDataCon.TblZaiko.BasyoA = "台所";
            ClsDataCon.TblZaiko.BasyoB = "棚" + hinmei;
            ClsDataCon.TblZaiko.Kounyu = "2026/01/05";
            ClsDataCon.TblZaiko.Syoumi = syoumi;
            ClsDataCon.TblZaiko.Memo = "メモ" + hinmei;
            // A null result means the insert failed; the returned value is not checked further.
            Assert.NotNull(con.insertTable(zaikoDb, table));
        }

        [Fact]
        public void 追加_readTableZ_returns_every_field_ordered_by_syoumi()
        {
            Add("zaiko", "水", 12, "2027/03/01");
            Add("zaiko", "米", 2, "2026/12/31");

            DataTable dt = con.readTableZ(zaikoDb, "zaiko");

            Assert.Equal(2, dt.Rows.Count);
            // Rows come back ordered by syoumi as text, so 2026/12/31 comes before 2027/03/01 and
            // the row with id 2 is first. SQLite INTEGER columns read back as long, hence 2L and
            // 12L.
            Assert.Equal(new object[] { 2L, "米", 2L, "箱", "台所", "棚米", "2026/01/05", "2026/12/31", "メモ米" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { 1L, "水", 12L, "箱", "台所", "棚水", "2026/01/05", "2027/03/01", "メモ水" }, dt.Rows[1].ItemArray);
            Assert.Equal("品名：水が\n追加されました。", MessageBox.Shown[0]);
        }

        [Fact]
        public void 編集_UpDataTable_overwrites_only_the_row_of_TblZaiko_Id()
        {
            Add("zaiko", "水", 12, "2027/03/01");
            Add("zaiko", "米", 2, "2026/12/31");

            // Only Id selects the row. Tani, BasyoA and Kounyu still hold the values from the last
            // Add, and the test expects them to be written unchanged.
            ClsDataCon.TblZaiko.Id = 1;
            ClsDataCon.TblZaiko.Hinmei = "お茶";
            ClsDataCon.TblZaiko.Kosu = 6;
            ClsDataCon.TblZaiko.BasyoB = "棚茶";
            ClsDataCon.TblZaiko.Syoumi = "2026/06/01";
            ClsDataCon.TblZaiko.Memo = "";
            con.UpDataTable(zaikoDb, "zaiko");

            DataTable dt = con.readTableZ(zaikoDb, "zaiko");
            Assert.Equal(new object[] { 1L, "お茶", 6L, "箱", "台所", "棚茶", "2026/01/05", "2026/06/01", "" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2L, "米", 2L, "箱", "台所", "棚米", "2026/01/05", "2026/12/31", "メモ米" }, dt.Rows[1].ItemArray);
            // Shown[0] and Shown[1] come from the two Adds, so the edit message is the third
            // entry.
            Assert.Equal("品名：お茶が\n編集されました。", MessageBox.Shown[2]);
        }

        [Fact]
        public void 削除_DeleteTable_removes_only_the_row_of_TblZaiko_Id()
        {
            Add("zaiko", "水", 12, "2027/03/01");
            Add("zaiko", "米", 2, "2026/12/31");

            ClsDataCon.TblZaiko.Id = 2;
            // The row is chosen by Id; Hinmei is set so the delete message names the removed row.
            ClsDataCon.TblZaiko.Hinmei = "米";
            con.DeleteTable(zaikoDb, "zaiko");

            DataTable dt = con.readTableZ(zaikoDb, "zaiko");
            Assert.Single(dt.Rows);
            Assert.Equal("水", dt.Rows[0]["hinmei"]);
            Assert.Equal("品名：米が\n削除されました。", MessageBox.Shown[2]);
        }

        [Fact]
        public void 単位_登録_and_削除_through_insertTableT_and_DeleteTableT()
        {
            ClsDataCon.TblZaiko.Hinmei = "水";
            foreach (var tani in new[] { "箱", "本" })
            {
                ClsDataCon.TblTani.Tani = tani;
                con.insertTableT(taniDb, "tani");
            }
            DataTable dt = con.readTableT(taniDb, "tani");
            // AUTOINCREMENT assigns ids 1 and 2 in insert order, and the read returns the rows in
            // that order.
            Assert.Equal(new object[] { 1L, "箱" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2L, "本" }, dt.Rows[1].ItemArray);
            Assert.Equal("単位：本が\n追加されました。", MessageBox.Shown[1]);

            // PageSetting.BtnTDel_Click sets the id and the unit of the selected row.
            ClsDataCon.TblTani.Id = 1;
            ClsDataCon.TblTani.Tani = "箱";
            con.DeleteTableT(taniDb, "tani");

            dt = con.readTableT(taniDb, "tani");
            Assert.Single(dt.Rows);
            Assert.Equal("本", dt.Rows[0]["tani"]);
            Assert.Equal("単位：箱が\n削除されました。", MessageBox.Shown[2]);
        }

        [Fact]
        public void A_missing_table_shows_the_error_and_reads_null()
        {
            // Each path is paired with the other file's table name, which does not exist there.
            // Each read therefore shows one SQLite error and returns null.
            Assert.Null(con.readTableZ(zaikoDb, "tani"));
            Assert.Null(con.readTableT(taniDb, "zaiko"));
            Assert.Equal(2, MessageBox.Shown.Count);
            Assert.Contains("no such table: tani", MessageBox.Shown[0]);
            Assert.Contains("no such table: zaiko", MessageBox.Shown[1]);
        }

        [Fact]
        public void A_table_name_with_a_double_quote_is_quoted()
        {
            // Copies zaiko's columns into a table whose name contains a double quote, written
            // doubled inside the quoted identifier.
            Exec(zaikoDb, "CREATE TABLE \"za\"\"iko\" AS SELECT * FROM zaiko;");
            Add("za\"iko", "水", 12, "2027/03/01");

            Assert.Equal("水", con.readTableZ(zaikoDb, "za\"iko").Rows[0]["hinmei"]);
            // The insert reached only the quoted table, so the plain zaiko table is still empty.
            Assert.Empty(con.readTableZ(zaikoDb, "zaiko").Rows);
        }
    }
}
