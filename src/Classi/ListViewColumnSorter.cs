/*
 * Compares ListView rows case-insensitively by the text of one sub-item column, for use as a
 * ListView's item sorter. SortColumn and Order are set before sorting and decide the column and
 * the direction.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace SolteDex.Classi
{
    public class ListViewColumnSorter : IComparer
    {
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private CaseInsensitiveComparer ObjectCompare;

        public ListViewColumnSorter()
        {
            ColumnToSort = 0;
            OrderOfSort = SortOrder.None;
            ObjectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            try
            {
                var elementoX = (ListViewItem)x;
                var elementoY = (ListViewItem)y;

                int confronto = ObjectCompare.Compare(elementoX.SubItems[ColumnToSort].Text, elementoY.SubItems[ColumnToSort].Text);

                if (OrderOfSort == SortOrder.Ascending)
                    return confronto;

                if (OrderOfSort == SortOrder.Descending)
                    return -confronto;

                // With Order left at None, every pair compares equal.
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure, such as a column index past a row's sub-items or an argument that
                // is not a ListViewItem, returns 0 so the sort goes on; the message is shown only
                // in debug mode.
                if (CIstanza.modalitaDebug)
                    CUtility.CaronteMessageBox(ex.Message, "Errore Compare/ListViewColumnSorter", MessageBoxButtons.OK, MessageBoxIcon.Hand, -1);

                return 0;
            }
        }

        public int SortColumn
        {
            get { return ColumnToSort; }
            set { ColumnToSort = value; }
        }

        public SortOrder Order
        {
            get { return OrderOfSort; }
            set { OrderOfSort = value; }
        }
    }
}
