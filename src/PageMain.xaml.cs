/*
 * Lets the user edit the inventory list. Selecting a grid row copies its fields into the inputs,
 * and LblID keeps that row's id. The add, edit and delete buttons copy the inputs into
 * ClsDataCon.TblZaiko and then call the matching ClsDataCon method. After each change the grid is
 * reloaded from the file and the inputs are cleared. On load, the unit combo box is filled from
 * the tani table.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace BichikuKanri
{
    /// <summary>
    /// Interaction logic for PageMain.xaml
    /// </summary>
    public partial class PageMain : Page
    {
        public PageMain()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Fields are read by column name, so the names must match the zaiko schema. A null
        /// selection, as after BtnReSel, blanks every field including LblID.
        /// </summary>
        private void DG1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView row = DG1.SelectedItem as DataRowView;

            if (row != null)
            {
                LblID.Content = row["id"].ToString();
                TxtHinmei.Text = row["hinmei"].ToString();
                TxtKosu.Text = row["kosu"].ToString();
                CmbTani.Text = row["tani"].ToString();
                TxtBasyoA.Text = row["basyoa"].ToString();
                TxtBasyoB.Text = row["basyob"].ToString();
                DTPKounyu.Text = row["kounyu"].ToString();
                DTPSyoumi.Text = row["syoumi"].ToString();
                TxtMemo.Text = row["memo"].ToString();
            }
            else
            {
                LblID.Content = "";
                TxtHinmei.Text = "";
                TxtKosu.Text = "";
                CmbTani.Text = "";
                TxtBasyoA.Text = "";
                TxtBasyoB.Text = "";
                DTPKounyu.Text = "";
                DTPSyoumi.Text = "";
                TxtMemo.Text = "";
            }
        }
        /// <summary>
        /// Leaves LblID untouched, so clearing alone does not drop the id used by edit and delete.
        /// </summary>
        private void ClrTextBox()
        {
            TxtHinmei.Text = "";
            TxtKosu.Text = "";
            CmbTani.Text = "";
            TxtBasyoA.Text = "";
            TxtBasyoB.Text = "";
            DTPKounyu.Text = "";
            DTPSyoumi.Text = "";
            TxtMemo.Text = "";
        }

        /// <summary>
        /// Positions 0 to 8 follow the table order id, hinmei, kosu, tani, basyoa, basyob, kounyu,
        /// syoumi, memo. Any exception, including one from a failed load, ends in the catch, which
        /// shows the message and the stack trace.
        /// </summary>
        private void DataSetGrid()
        {
            try
            {
                DG1.ItemsSource = null;
                ClsDataCon con = new ClsDataCon();
                DataTable dt = con.readTableZ("zaiko.db", "zaiko");
                DG1.ItemsSource = dt.DefaultView;
                DG1.Columns[0].Width = 50;
                DG1.Columns[1].Width = 200;
                DG1.Columns[2].Width = 50;
                DG1.Columns[3].Width = 50;
                DG1.Columns[4].Width = 80;
                DG1.Columns[5].Width = 80;
                DG1.Columns[6].Width = 110;
                DG1.Columns[7].Width = 110;
                DG1.Columns[8].Width = 600;
                DG1.Columns[0].Header = "ID";
                DG1.Columns[1].Header = "品名";
                DG1.Columns[2].Header = "個数";
                DG1.Columns[3].Header = "単位";
                DG1.Columns[4].Header = "場所A";
                DG1.Columns[5].Header = "場所B";
                DG1.Columns[6].Header = "購入日";
                DG1.Columns[7].Header = "消費期限";
                DG1.Columns[8].Header = "備考";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.ToString());
            }
        }


        /// <summary>
        /// Hinmei is stored before kosu is checked. If kosu does not parse, no insert happens and
        /// the other shared fields keep their earlier values. For example, "12" is stored as 12,
        /// while "12.5" or an empty box stops the add.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            ClsDataCon con = new ClsDataCon();
            ClsDataCon.TblZaiko.Hinmei = TxtHinmei.Text;
            if (!int.TryParse(TxtKosu.Text, out int kosu))
            {
                MessageBox.Show("Please enter a valid integer for 個数 (Kosu).");
                return;
            }
            ClsDataCon.TblZaiko.Kosu = kosu;

            ClsDataCon.TblZaiko.Tani = CmbTani.Text;
            ClsDataCon.TblZaiko.BasyoA = TxtBasyoA.Text;
            ClsDataCon.TblZaiko.BasyoB = TxtBasyoB.Text;
            // Dates are saved as the DatePicker's Text string, so their format follows the
            // picker's culture.
            ClsDataCon.TblZaiko.Kounyu = DTPKounyu.Text;
            ClsDataCon.TblZaiko.Syoumi = DTPSyoumi.Text;
            ClsDataCon.TblZaiko.Memo = TxtMemo.Text;
            con.insertTable("zaiko.db", "zaiko");
            DataSetGrid();
            ClrTextBox();
        }

        /// <summary>
        /// Acts only when LblID holds an integer. The row with that id then gets every data column
        /// rewritten from the inputs.
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            ClsDataCon con = new ClsDataCon();
            var idText = LblID.Content?.ToString();
            if (!string.IsNullOrWhiteSpace(idText) && int.TryParse(idText, out int selectedId))
            {
                ClsDataCon.TblZaiko.Id = selectedId;
                ClsDataCon.TblZaiko.Hinmei = TxtHinmei.Text;
                if (!int.TryParse(TxtKosu.Text, out int kosu))
                {
                    MessageBox.Show("Please enter a valid integer for 個数 (Kosu).");
                    return;
                }
                ClsDataCon.TblZaiko.Kosu = kosu;
                ClsDataCon.TblZaiko.Tani = CmbTani.Text;
                ClsDataCon.TblZaiko.BasyoA = TxtBasyoA.Text;
                ClsDataCon.TblZaiko.BasyoB = TxtBasyoB.Text;
                ClsDataCon.TblZaiko.Kounyu = DTPKounyu.Text;
                ClsDataCon.TblZaiko.Syoumi = DTPSyoumi.Text;
                ClsDataCon.TblZaiko.Memo = TxtMemo.Text;

                con.UpDataTable("zaiko.db", "zaiko");
                DG1.ItemsSource = null;
                DataSetGrid();
                ClrTextBox();
            }
            else
            {
                MessageBox.Show("No valid ID selected.");
            }
        }

        /// <summary>
        /// Deletes with no confirmation step. Hinmei is copied only so that DeleteTable's message
        /// names the item.
        /// </summary>
        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            ClsDataCon con = new ClsDataCon();
            var idText = LblID.Content?.ToString();
            if (!string.IsNullOrWhiteSpace(idText) && int.TryParse(idText, out int selectedId))
            {
                ClsDataCon.TblZaiko.Id = selectedId;
                ClsDataCon.TblZaiko.Hinmei = TxtHinmei.Text;

                con.DeleteTable("zaiko.db", "zaiko");
                DG1.ItemsSource = null;
                DataSetGrid();
                ClrTextBox();
            }
            else
            {
                MessageBox.Show("No valid ID selected.");
            }
        }

        private void BtnReSel_Click(object sender, RoutedEventArgs e)
        {
            // An index of -1 clears the selection, which sends DG1_SelectionChanged into its
            // blanking branch.
            DG1.SelectedIndex = -1;
        }

        /// <summary>
        /// The cast assumes the application's main window is a MainWindow. Focus here sets its
        /// buttons as if PageMain were showing.
        /// </summary>
        private void Page_GotFocus(object sender, RoutedEventArgs e)
        {
            var currentMainWindow = (MainWindow)Application.Current.MainWindow;
            currentMainWindow.BtnPg2.IsEnabled = true;
            currentMainWindow.BtnPg1.IsEnabled = false;
        }

        /// <summary>
        /// Loaded can fire again when the frame returns to this same page, so both the grid and the
        /// unit list are reread from their files each time.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // データベース接続、
            // gridにデータを入れる等
            try
            {
                DataSetGrid();


                CmbTani.ItemsSource = null;

                ClsDataCon con = new ClsDataCon();
                DataTable dt = con.readTableT("tani.db", "tani");
                CmbTani.ItemsSource = dt.DefaultView;
                // Each item is a DataRowView, and DisplayMemberPath makes the tani column the
                // shown text that add and edit then store.
                CmbTani.DisplayMemberPath = "tani";



            }

            // もしもエラーがでた場合はダイアログボックスに例外エラーのエラー内容をメッセージに表示
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.ToString());
            }




        }
    }
}
