/*
 * Compares two ListView rows by the text of one chosen column, for use as a ListView's item
 * sorter. SortColumn picks the subitem to read, ColumnDataType decides whether that text is
 * compared as a whole number, a date or a string, and Order decides whether the comparer's result
 * is kept, negated or replaced by zero. For string columns, every match of a pattern built from
 * PublicClass.GetSubjectHeader is removed from the text before comparing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace EasyMailTrimmer.Common
{
    /// <summary>  
    /// 该类是ListView列表排序类  
    /// </summary>  
    public class ListViewColumnSorter : IComparer
    {
        #region 变量
        /// <summary>  
        /// 指定按照哪个列排序  
        /// </summary>  
        private int ColumnToSort;
        /// <summary>  
        /// 指定排序的方式  
        /// </summary>  
        private SortOrder OrderOfSort;


        /// <summary>  
        /// 声明CaseInsensitiveComparer类对象  
        /// </summary>  
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// 要排序的类型
        /// </summary>
        private ColumnType DataTypeOfColumn;
        
        #endregion

        /// <summary>  
        /// 构造函数  
        /// </summary>  
        public ListViewColumnSorter()
        {
            // 默认按第一列排序  
            ColumnToSort = 0;

            // 排序方式为不排序  
            OrderOfSort = SortOrder.None;

            // 初始化CaseInsensitiveComparer类对象  
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>  
        /// 重写IComparer接口.  
        /// </summary>  
        /// <param name="x">要比较的第一个对象</param>  
        /// <param name="y">要比较的第二个对象</param>  
        /// <returns>比较的结果.如果相等返回0，如果x大於y返回1，如果x小於y返回-1</returns>  
        public int Compare(object x, object y)
        {
            int compareResult;

            ListViewItem listviewX, listviewY;

            // 将比较对象转换为ListViewItem对象  
            listviewX = (ListViewItem)x;
            // The casts throw if the sorter is given anything but ListViewItem objects.
            // SubItems[ColumnToSort] throws when SortColumn is past an item's last subitem, so
            // every row needs at least SortColumn + 1 subitems.
            listviewY = (ListViewItem)y;
            object dataX;
            object dataY;
            // The constructor never assigns DataTypeOfColumn, so until ColumnDataType is set it
            // holds the enum's zero value, String, and the last branch runs.
            if (this.DataTypeOfColumn == ColumnType.Int)
            {
                // Both texts are parsed in one try, so if either fails, both fall back to text.
                // Without this, CaseInsensitiveComparer would be asked to compare a long with a
                // string, and it throws on that. Example: "12" and "9" parse to 12 and 9 and give
                // 1, while as text "12" sorts before "9".
                try
                {
                    dataX = Convert.ToInt64(listviewX.SubItems[ColumnToSort].Text);
                    dataY = Convert.ToInt64(listviewY.SubItems[ColumnToSort].Text);
                }
                catch
                {
                    dataX = listviewX.SubItems[ColumnToSort].Text;
                    dataY = listviewY.SubItems[ColumnToSort].Text;
                }
            }
            else if (this.DataTypeOfColumn == ColumnType.DateTime)
            {
                // Dates use the same all-or-nothing fallback. Convert.ToDateTime parses with the
                // current culture, so a text it cannot read under that culture makes both values
                // compare as plain strings.
                try
                {
                    dataX = Convert.ToDateTime(listviewX.SubItems[ColumnToSort].Text);
                    dataY = Convert.ToDateTime(listviewY.SubItems[ColumnToSort].Text);
                }
                catch
                {
                    dataX = listviewX.SubItems[ColumnToSort].Text;
                    dataY = listviewY.SubItems[ColumnToSort].Text;
                }
            }
            else
            {
                dataX = listviewX.SubItems[ColumnToSort].Text;
                dataY = listviewY.SubItems[ColumnToSort].Text;
                //去掉<自摘要＊＊>部分
                Regex rg = new Regex("(" + PublicClass.GetSubjectHeader() + ")[ \\t]*([:：]|[ \\t]+)[\\t ]*", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                // The header text goes into the pattern as it stands, with no escaping. It is
                // followed by optional spaces or tabs, then either an ASCII or full-width colon or
                // one or more spaces or tabs, then more optional whitespace. Every such match is
                // removed, ignoring case, from both texts.
                dataX = rg.Replace(dataX.ToString(), "");
                dataY = rg.Replace(dataY.ToString(), "");

            }

            // 比较  
            compareResult = ObjectCompare.Compare(dataX, dataY);
            // 根据上面的比较结果返回正确的比较结果  
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending returns the comparer's sign unchanged.
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending flips the sign, so a result of 1 (x after y) becomes -1 and x sorts
                // first.
                return (-compareResult);
            }
            else
            {
                // SortOrder.None makes every pair compare equal, so the sort has no key to order
                // the rows by.
                return 0;
            }
        }

        /// <summary>  
        /// 获取或设置按照哪一列排序.  
        /// </summary>  
        public int SortColumn
        {
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>  
        /// 获取或设置排序方式.  
        /// </summary>  
        public SortOrder Order
        {
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }

        /// <summary>
        /// String is 0 on purpose, because it is the type an unassigned ColumnDataType falls back
        /// to.
        /// </summary>
        public enum ColumnType
        {
            String = 0,
            Int = 1,
            DateTime = 2
        }

        public ColumnType ColumnDataType
        {
            get { return DataTypeOfColumn; }
            set { DataTypeOfColumn = value; }
        }
    }
}
