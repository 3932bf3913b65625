/*
 * Places editing controls over a ListView so each row's trace settings can be changed in place.
 * For every row, UpdateControl creates a check box, two colour labels and two width text boxes and
 * keeps them in five parallel lists whose index equals the row index in Items. MoveControls then
 * sizes each control over columns 4 to 8 of its row. Apply reads the controls back into the
 * TraceSetting of the MeasuredData held in each item's Tag and decides which traces show a data
 * cursor. UpdateControl must run after the items change and before Apply or RemoveControl, or the
 * lists and Items fall out of step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace GraphLib
{
    /// <summary>
    /// データ設定画面のレストアップ美表示のためのListViewコントロール
    /// </summary>
    public class DataSettingListView : ListView
    {
        /// <summary>
        /// Win32 call that returns the current position of a window's scroll bar; CalcColumn uses
        /// it with SB_HORZ to turn a client x into a content x.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);
        private const int SB_HORZ = 0x0;
        private const int SB_VERT = 0x1;

        /// <summary>
        /// コンポーネント
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップする
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネントを初期化する
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// 表示列のチェックボタンリスト
        /// </summary>
        private List<CheckBox> checkboxList = new List<CheckBox>();

        /// <summary>
        /// カラー1表示欄のパネルリスト
        /// </summary>
        private List<Label> colorLabelList1 = new List<Label>();

        /// <summary>
        /// 線幅1設定欄のテキストボックスリスト
        /// </summary>
        private List<TextBox> widthTextList1 = new List<TextBox>();

        /// <summary>
        ///　カラー2表示欄のパネルリスト
        /// </summary>
        private List<Label> colorLabelList2 = new List<Label>();

        /// <summary>
        /// 線幅2設定欄のテキストボックスリスト
        /// </summary>
        private List<TextBox> widthTextList2 = new List<TextBox>();


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataSettingListView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container"></param>
        public DataSettingListView(IContainer container)
        {
            // The container becomes the owner, so disposing the container also disposes this
            // control.
            container.Add(this);
            InitializeComponent();
        }
        /// <summary>
        /// このリストの表示形式を見栄えがするように更新する
        /// </summary>
        public void UpdateControl()
        {
            // New lists replace the old ones, so the indices of the rebuilt controls start again
            // at row 0.
            this.checkboxList = new List<CheckBox>();
            this.colorLabelList1 = new List<Label>();
            this.widthTextList1 = new List<TextBox>();
            this.colorLabelList2 = new List<Label>();
            this.widthTextList2 = new List<TextBox>();
            // Disposing a child control also removes it from Controls, which shrinks the
            // collection and lets this loop end; Clear afterwards empties anything that is left.
            while (this.Controls.Count > 0)
            {
                this.Controls[0].Dispose();
            }
            this.Controls.Clear();

            // Every item must be a MeasuredDataListViewItem whose Tag is a MeasuredData, or the
            // cast throws. Controls are created in item order, so list index n matches Items[n].
            foreach (MeasuredDataListViewItem lvi in Items)
            {
                MeasuredData md = (MeasuredData)lvi.Tag;
                TraceSetting ts = md.TraceSetting;

                // 描画したかチェックボックス
                CheckBox chk = new CheckBox();
                // Starting values come from the trace: Enable ticks the box, Color1 and Color2
                // paint the label backgrounds, and the widths appear as text.
                chk.Checked = ts.Enable;
                Controls.Add(chk);
                checkboxList.Add(chk);

                // 色(その1)  
                Label lbl1 = new Label();
                lbl1.BackColor = ts.Color1;
                // The label's background colour is the value being edited. A click opens a colour
                // dialog, and Apply later reads BackColor back.
                lbl1.Click += new EventHandler(colorLabel1_Click);
                this.Controls.Add(lbl1);
                this.colorLabelList1.Add(lbl1);

                // 線幅(その1)
                TextBox txt1 = new TextBox();
                txt1.Text = ts.Width1.ToString();
                txt1.BorderStyle = BorderStyle.None;
                txt1.TextAlign= HorizontalAlignment.Center;
                this.Controls.Add(txt1);
                this.widthTextList1.Add(txt1);

                // 色(その2)  
                Label lbl2 = new Label();
                lbl2.BackColor = ts.Color2;
                lbl2.Click += new EventHandler(colorLabel2_Click);
                this.Controls.Add(lbl2);
                this.colorLabelList2.Add(lbl2);

                // 線幅(その2)
                TextBox txt2 = new TextBox();
                txt2.Text = ts.Width2.ToString();
                txt2.BorderStyle = BorderStyle.None;
                txt2.TextAlign = HorizontalAlignment.Center;
                Controls.Add(txt2);
                this.widthTextList2.Add(txt2);


            }

            // New controls have no position until MoveControls places them over their row and
            // column.
            this.MoveControls();
        }


        /// <summary>
        /// コントロールを取り除く
        /// </summary>
        /// <param name="row"></param>
        public void RemoveControl(int row)
        {

            // The controls are detached but not disposed. Removing the same index from all five
            // lists shifts later rows down by one, which keeps them aligned with Items once that
            // item is removed too.
            this.Controls.Remove(checkboxList[row]);
            this.Controls.Remove(colorLabelList1[row]);
            this.Controls.Remove(widthTextList1[row]);
            this.Controls.Remove(colorLabelList2[row]);
            this.Controls.Remove(widthTextList2[row]);

            this.checkboxList.RemoveAt(row);
            this.colorLabelList1.RemoveAt(row);
            this.widthTextList1.RemoveAt(row);
            this.colorLabelList2.RemoveAt(row);
            this.widthTextList2.RemoveAt(row);

        }

        /// <summary>
        /// 設定を適用する
        /// </summary>
        public void Apply()
        {
            // row walks Items in step with the lists, so the list index and the item index must
            // match.
            int row = 0;
            bool selected = false;
            foreach (MeasuredDataListViewItem lvi in Items)
            {
                MeasuredData md = (MeasuredData)lvi.Tag;
                TraceSetting ts = md.TraceSetting;

                ts.Enable = checkboxList[row].Checked;
                ts.Color1 = colorLabelList1[row].BackColor;
                // The width texts go through Utility.parseInt, with 1 as its second argument.
                ts.Width1 = Utility.parseInt(widthTextList1[row].Text, 1);
                ts.Color2 = colorLabelList2[row].BackColor;
                ts.Width2 = Utility.parseInt(widthTextList2[row].Text, 1);
                // Every selected item gets a data cursor and every other item loses it.
                if (this.SelectedItems.Contains(lvi))
                {
                    ts.ShowDataCursor = true;
                    selected = true;
                }
                else
                    ts.ShowDataCursor = false;

                row++;
            }

            // If nothing is selected, the first item still gets a data cursor; with no items at
            // all, Items[0] throws.
            if (!selected)
                ((MeasuredData)Items[0].Tag).TraceSetting.ShowDataCursor = true;
        }

        /// <summary>
        /// カラー1表示欄がクリックされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorLabel1_Click(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            // The dialog starts from the label's current colour, and the colour it returns becomes
            // the new background; the two handlers differ only in the column they serve.
            lbl.BackColor = Utility.ColorSelectDialog(lbl.BackColor);
        }

        /// <summary>
        /// カラー2表示欄がクリックされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorLabel2_Click(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            lbl.BackColor = Utility.ColorSelectDialog(lbl.BackColor);
        }

        /// <summary>
        /// 列幅が変更された
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            // Controls are moved before the base handler runs, so they follow the new column
            // widths.
            this.MoveControls();
            base.OnColumnWidthChanged(e);
        }

        /// <summary>
        /// 表示位置に従比、再表示する
        /// </summary>
        private void MoveControls()
        {
            // All five lists are laid out the same way: x and width come from GetColumnRectangle,
            // y and height from Items[row].Bounds. A list longer than Items makes Items[row]
            // throw.
            int row = 0;

            foreach (CheckBox chk in this.checkboxList)
            {
                // Columns 4 to 8 hold the check box, colour 1, width 1, colour 2 and width 2, in
                // that order.
                Rectangle rect = this.GetColumnRectangle(4);
                rect.Y = this.Items[row].Bounds.Y;
                rect.Height = this.Items[row].Bounds.Height;
                chk.Bounds = rect;

                row++;
            }
            row = 0;
            foreach (Label lbl1 in this.colorLabelList1)
            {
                Rectangle rect = this.GetColumnRectangle(5);
                rect.Y = this.Items[row].Bounds.Y;
                rect.Height = this.Items[row].Bounds.Height;
                lbl1.Bounds = rect;

                row++;
            }
            row = 0;
            foreach (TextBox txt in this.widthTextList1)
            {
                Rectangle rect = this.GetColumnRectangle(6);
                rect.Y = this.Items[row].Bounds.Y;
                rect.Height = this.Items[row].Bounds.Height;
                txt.Bounds = rect;
                row++;
            }

            row = 0;
            foreach (Label lbl2 in this.colorLabelList2)
            {
                Rectangle rect = this.GetColumnRectangle(7);
                rect.Y = this.Items[row].Bounds.Y;
                rect.Height = this.Items[row].Bounds.Height;
                lbl2.Bounds = rect;
                row++;
            }
            row = 0;
            foreach (TextBox txt in this.widthTextList2)
            {
                Rectangle rect = this.GetColumnRectangle(8);
                rect.Y = this.Items[row].Bounds.Y;
                rect.Height = this.Items[row].Bounds.Height;
                txt.Bounds = rect;
                row++;
            }
        }



        /// <summary>
        /// 座標から列を計算する
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private int CalcColumn(int x, int y)
        {
            // Adds the horizontal scroll offset, then sums column widths until x falls inside a
            // column. Example: widths 50 and 60, no scroll and x = 70: a sum of 50 does not pass
            // 70 but 110 does, so the result is column 1. An x past every column gives the last
            // index, and with no columns the result is -1.
            int sum = 0;

            x = x + GetScrollPos(this.Handle, SB_HORZ);

            for (int i = 0; i < this.Columns.Count; i++)
            {
                sum += this.Columns[i].Width;
                if (x < sum)
                    return i;
            }
            return this.Columns.Count-1;
        }


        /// <summary>
        /// 対象の列の矩形領域を取得する
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private Rectangle GetColumnRectangle(int column)
        {
            // X is the sum of the widths of the columns before the target column, and Width is the
            // target column's own width. Example: widths 50, 60 and 70 with column 2 give X = 110
            // and Width = 70. The column must be below Columns.Count or Columns[i + 1] throws;
            // scrolling is not applied, and the caller fills in Y and Height.
            Rectangle ret = new Rectangle();

            ret.X = 0;
            ret.Y = 0;
            ret.Width = Columns[0].Width;
            ret.Height = 0;

            for (int i = 0; i < column; i++)
            {
                ret.X += Columns[i].Width;
                ret.Width = Columns[i + 1].Width;
            }
            return ret;
        }

    }
}
