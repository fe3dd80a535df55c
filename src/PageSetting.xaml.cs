/*
 * Manages the unit ("tani") table in tani.db through the DataGrid DG2: it loads rows on grid load,
 * adds a unit typed in TxtTani, and deletes the unit whose id is shown in LblID. Adding and
 * deleting hand their values to ClsDataCon through the static ClsDataCon.TblTani fields rather
 * than as arguments, then reload the grid and clear the inputs. Selecting a grid row fills LblID
 * and TxtTani, which is how the delete button learns which id to remove.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BichikuKanri
{
    public partial class PageSetting : Page
    {
        public PageSetting()
        {
            InitializeComponent();
        }

        // 登録ボタンのClickイベント処理
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            ClsDataCon conDb = new ClsDataCon();

            // Only an exactly empty string is rejected here, so text made only of spaces goes on
            // to the insert.
            if (TxtTani.Text != "")
            {
                //単位の入力有り
                try
                {
                    // The insert reads the unit from the static TblTani, so it has to be set
                    // before insertTableT is called.
                    ClsDataCon.TblTani.Tani = TxtTani.Text;
                    //tani.dbのtaniテーブルに登録
                    conDb.insertTableT("tani.db", "tani");

                    //登録のためDataGridの表示をクリアする
                    DG2.ItemsSource = null;
                    //taniテーブルを読み込み、DataGridに格納
                    DataSetGrid();
                    //TextBoxをクリアする
                    ClrTextBox();
                }
                catch (Exception ex)
                {
                    // Errors from the insert or the reload are shown to the user with the full
                    // exception text and are not rethrown.
                    MessageBox.Show(ex.Message + Environment.NewLine + ex);
                }
            }
            else
            {
                //単位の入力無し
                MessageBox.Show("単位を入力してください。");
            }
        }

        // TextBoxをクリアする
        private void ClrTextBox()
        {
            // Clearing LblID also clears the id that the delete handler parses.
            LblID.Content = "";
            TxtTani.Text = "";
        }

        // DataGridのDataGridにデータをセットする(登録後の再表示用)
        private void DataSetGrid()
        {
            try
            {
                // 更新のためDataGridの表示をクリアする
                DG2.ItemsSource = null;

                ClsDataCon conDb = new ClsDataCon();
                // The grid shows the table through DefaultView, and the columns are then addressed
                // by position.
                System.Data.DataTable dTable = conDb.readTableT("tani.db", "tani");
                DG2.ItemsSource = dTable.DefaultView;

                // 列サイズの設定
                DG2.Columns[0].Width = 25;// ID
                // Indexes 0 and 1 assume the table has at least two columns, id then unit; with
                // fewer columns the indexer throws and the catch below shows the error.
                DG2.Columns[1].Width = 80;// 単位
                DG2.Columns[0].Header = "ID";
                DG2.Columns[1].Header = "単位";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex);
            }
        }


        //Gridのロードイベント処理
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //taniテーブルを読み込み、DataGridに格納
                //// 更新のためDataGridの表示をクリアする
                DG2.ItemsSource = null;

                // This repeats the body of DataSetGrid for the first load.
                ClsDataCon conDb = new ClsDataCon();
                System.Data.DataTable dTable = conDb.readTableT("tani.db", "tani");
                DG2.ItemsSource = dTable.DefaultView;

                // 列サイズの設定
                DG2.Columns[0].Width = 25;// ID
                DG2.Columns[1].Width = 80;// 単位
                DG2.Columns[0].Header = "ID";
                DG2.Columns[1].Header = "単位";

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex);
            }
        }


        //DataGridの行選択イベント処理
        private void DG2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 選択された行から各列の値をセット
            if (DG2.SelectedItem is System.Data.DataRowView rowView)
            {
                // The values are read by column name, so they do not depend on the grid's column
                // order.
                LblID.Content = rowView["id"].ToString();
                TxtTani.Text = rowView["tani"].ToString();
                return;
            }
            // Clearing the selection, or resetting ItemsSource, lands here and empties both
            // fields.
            LblID.Content = "";
            TxtTani.Text = "";
        }


        //選択解除ボタンのClickイベント処理
        private void BtnReSel_Click(object sender, RoutedEventArgs e)
        {
            // Setting the index to -1 raises SelectionChanged, which already empties the fields;
            // ClrTextBox repeats that.
            DG2.SelectedIndex = -1;
            ClrTextBox();
        }


        //ページが選ばれたときのイベント
        private void Page_GotFocus(object sender, RoutedEventArgs e)
        {
            // This cast throws if the application's main window is not a MainWindow.
            var mw = (MainWindow)System.Windows.Application.Current.MainWindow;

            //単位設定ボタン無効
            mw.BtnPg2.IsEnabled = false;
            //商品管理ボタン有効
            mw.BtnPg1.IsEnabled = true;
        }


        //削除ボタンのClickイベント処理
        private void BtnTDel_Click(object sender, RoutedEventArgs e)
        {
            ClsDataCon conDb = new ClsDataCon();

            // For example, LblID "7" gives tanId 7, while an empty, null or non-numeric label
            // falls through to the message.
            if (LblID.Content?.ToString() is string idText
                && !string.IsNullOrWhiteSpace(idText)
                && int.TryParse(idText, out int tanId))
            {
                // selected id is valid
                ClsDataCon.TblTani.Id = tanId;
                ClsDataCon.TblTani.Tani = TxtTani.Text;

                // Unlike the add handler, this call sits outside a try block, so any exception it
                // throws leaves the handler.
                conDb.DeleteTableT("tani.db", "tani");

                // 削除のためDataGridの表示をクリアする
                DG2.ItemsSource = null;

                //taniテーブルを読み込み、DataGridに格納
                DataSetGrid();

                //TextBoxをクリアする
                ClrTextBox();
            }
            else
            {
                // 選択行が無い場合
                MessageBox.Show("No valid ID selected.");
            }
        }
    }
}
