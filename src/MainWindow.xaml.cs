/*
 * Hosts the pages in MainFrame and makes sure both SQLite tables exist before the first page is
 * shown. The constructor creates the tables and then navigates to the PageMain instance held in a
 * field. The two buttons switch between that instance and the PageSetting instance, so returning
 * to a page reuses the same object. Each switch disables the button for the page that is now
 * showing.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace BichikuKanri
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>

    public partial class MainWindow : Window
    {
        /// <summary>
        /// These are full connection strings, unlike the bare file names that ClsDataCon expects.
        /// The relative names resolve against the current working directory.
        /// </summary>
        string dbPathZ = "Data Source=zaiko.db";
        string dbPathT = "Data Source=tani.db";
        PageMain pg = new PageMain();
        PageSetting ps = new PageSetting();
        public MainWindow()
        {
            InitializeComponent();

            // Runs before navigation, so PageMain's load finds both tables present.
            InitializeDataBase();
            MainFrame.Navigate(pg);
        }

        /// <summary>
        /// IF NOT EXISTS makes this harmless on every start, but an existing table keeps its old
        /// columns even if a definition here changes. zaiko and tani are in separate database
        /// files.
        /// </summary>
        private void InitializeDataBase()
        {
            using (var connection = new SqliteConnection(dbPathZ))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // hinmei, kosu, kounyu and syoumi reject null, but they accept an empty string.
                command.CommandText = @"CREATE TABLE IF NOT EXISTS zaiko(
                        id INTEGER PRIMARY KEY AUTOINCREMENT,
                        hinmei TEXT NOT NULL,
                        kosu INTEGER NOT NULL,
                        tani TEXT,
                        basyoa TEXT,
                        basyob TEXT,
                        kounyu TEXT NOT NULL,
                        syoumi TEXT NOT NULL,
                        memo TEXT
                    );";
                command.ExecuteNonQuery();
            }
            using (var connection = new SqliteConnection(dbPathT))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = @"CREATE TABLE IF NOT EXISTS tani(
                        id INTEGER PRIMARY KEY AUTOINCREMENT,
                        tani TEXT NOT NULL
                    );";
                command.ExecuteNonQuery();
            }
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Matches the starting state, with PageMain shown, so only the page-two button is enabled.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BtnPg1.IsEnabled = false;
            BtnPg2.IsEnabled = true;
        }

        /// <summary>
        /// Rebinds the grid of the shared PageMain to the zaiko rows sorted by syoumi, then sets
        /// widths and headers by position. This relies on the grid having one column per table
        /// column, in table order.
        /// </summary>
        private void DataSetGrid()
        {
            try
            {
                pg.DG1.ItemsSource = null;
                ClsDataCon con = new ClsDataCon();
                DataTable dt = con.readTableZ("zaiko.db", "zaiko");
                pg.DG1.ItemsSource = dt.DefaultView;
                pg.DG1.Columns[0].Width = 50;
                pg.DG1.Columns[1].Width = 200;
                pg.DG1.Columns[2].Width = 50;
                pg.DG1.Columns[3].Width = 50;
                pg.DG1.Columns[4].Width = 80;
                pg.DG1.Columns[5].Width = 80;
                pg.DG1.Columns[6].Width = 110;
                pg.DG1.Columns[7].Width = 110;
                pg.DG1.Columns[8].Width = 600;
                pg.DG1.Columns[0].Header = "ID";
                pg.DG1.Columns[1].Header = "品名";
                pg.DG1.Columns[2].Header = "個数";
                pg.DG1.Columns[3].Header = "単位";
                pg.DG1.Columns[4].Header = "場所A";
                pg.DG1.Columns[5].Header = "場所B";
                pg.DG1.Columns[6].Header = "購入日";
                pg.DG1.Columns[7].Header = "消費期限";
                pg.DG1.Columns[8].Header = "備考";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.ToString());
            }
        }



        private void BtnPg2_Click(object sender, RoutedEventArgs e)
        {
            MainFrame.Navigate(ps);

            BtnPg1.IsEnabled = true;
            BtnPg2.IsEnabled = false;
        }

        private void BtnPg1_Click(object sender, RoutedEventArgs e)
        {

            MainFrame.Navigate(pg);

            BtnPg1.IsEnabled = false;
            BtnPg2.IsEnabled = true;
        }
    }
}
