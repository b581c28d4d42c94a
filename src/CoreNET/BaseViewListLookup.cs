/*
 * Gives a level two ways to add child rows by choosing them instead of typing. BaseViewListLookup
 * lists the rows of a lookup object kept in session, and records checked rows as absolute indexes.
 * BaseViewListTreeLookup fills a tree and inserts one row per checked leaf. Both start in
 * ubtn_Add_Click, which sets Add mode, opens the popup and runs the find step; the save override
 * then inserts through the data control and passes control to Saved, which reads the list again
 * and closes the popup. Lookup rows and picks sit in session under keys ending in Position, so
 * each level keeps its own state across postbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using AtlasControlToolkit;
using CoreNET.Common.BO;
using CoreNET.Common.UI;

namespace CoreNET.Common.Base
{
    /// <summary>
    /// Entry style 2: new rows are picked in the lookup grid (ugrv_form) from the rows of the lookup object of
    /// this level's session slot, found by Session["PARAMETER"]; the picks are kept across the grid's pages.
    /// </summary>
    public class BaseViewListLookup : BaseViewList, IBaseViewListLookup
    {
        /// <summary>
        /// Indexed by Position: slot 0 is null, so positions 1 to 3 (list, detail, detail-detail)
        /// select their matching lookup object key directly.
        /// </summary>
        private static readonly string[] LookupKeys = { null, ConstantApp.SESSION_OBJECT_FOR_LIST_LOOKUP,
            ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP, ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP };

        /// <summary>
        /// Picks are indexes into the whole of LookupRows, not row numbers within a grid page, so a
        /// pick stays valid when the grid changes page.
        /// </summary>
        private string PicksKey
        {
            get { return "picks" + Position; }
        }

        private IList LookupRows
        {
            get { return (IList)Session["lookuprows" + Position]; }
        }

        private List<int> Picks
        {
            get { return (List<int>)Session[PicksKey]; }
        }

        /// <summary>
        /// Resets the picks and the page before finding, so a popup opened again starts on page 0
        /// with nothing checked; the find step's status becomes this method's result.
        /// </summary>
        public override Exception ubtn_Add_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp, Label title)
        {
            Data.Mode = DataControlMode.Add;
            Session[PicksKey] = new List<int>();
            ugrv_form.PageIndex = 0;
            title.Text = "Tambah " + GetViewListProperties().TitleList;
            mpp.Show();
            return ubtn_FindLookup_Click(sender, e);
        }

        public Exception ubtn_FindLookup_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // The lookup object takes the shared find parameter before GetList, so the rows
                // follow the current search; a missing session object throws and comes back as a
                // -1 status.
                BaseBO lookup = (BaseBO)Session[LookupKeys[Position]];
                lookup.Parameter = (BaseParameter)Session["PARAMETER"];
                Session["lookuprows" + Position] = lookup.GetList();
                // A new find drops the old picks, because their indexes pointed into the previous
                // rows.
                Session[PicksKey] = new List<int>();
                ugrv_form.PageIndex = 0;
                Bind();
                return null;
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }

        /// <summary>Binds the lookup grid: its first column holds the pick boxes, then the lookup object's columns.</summary>
        private void Bind()
        {
            // The column definitions come from the same session slot as the rows, so that slot
            // must hold a BaseDataControlUI.
            UtilityUI.AddFields(ugrv_form, ((BaseDataControlUI)Session[LookupKeys[Position]]).GetColumns(), ViewListProperties.GRID_DELETE);
            ugrv_form.DataSource = LookupRows;
            ugrv_form.DataBind();
        }

        private static GridViewRow RowOf(object sender)
        {
            return (GridViewRow)((Control)sender).NamingContainer;
        }

        public Exception uchk_Pilih_CheckedChanged(object sender, EventArgs e)
        {
            GridViewRow row = RowOf(sender);
            // Example: with PageSize 10 on the second page (PageIndex 1), row 3 gives index 13.
            // Removing before adding leaves at most one entry per index, whatever the box was
            // before.
            int index = ugrv_form.PageIndex * ugrv_form.PageSize + row.RowIndex;
            Picks.Remove(index);
            if (((CheckBox)sender).Checked)
                Picks.Add(index);
            return null;
        }

        /// <summary>The header box picks every row of the lookup list, or none.</summary>
        public Exception uchk_HPilih_CheckedChanged(object sender, EventArgs e)
        {
            Picks.Clear();
            if (((CheckBox)sender).Checked)
                for (int i = 0; i < LookupRows.Count; i++)
                    Picks.Add(i);
            // Rebinding runs ugrv_form_RowCreated again, so the boxes on the shown page take their
            // checks from the new picks.
            Bind();
            return null;
        }

        public Exception ugrv_form_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            ugrv_form.PageIndex = e.NewPageIndex;
            Bind();
            return null;
        }

        /// <summary>Checks the picked rows as the grid shows them.</summary>
        public override Exception ugrv_form_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // DataItemIndex is the row's position in the whole data source, the same absolute
            // index kept in Picks; DataItem is set only while the grid binds.
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null)
                ((CheckBox)e.Row.FindControl("uchk_Pilih")).Checked = Picks.Contains(e.Row.DataItemIndex);
            return null;
        }

        /// <summary>Adds a row for each picked lookup row.</summary>
        public override Exception ubtn_Save_Click(object sender, ImageClickEventArgs e, Label title, ModalPopupProperties mpp)
        {
            try
            {
                // Rows are added in the order they were picked, and the message counts the picks.
                foreach (int i in Picks)
                    Data.AddPicked((BaseBO)LookupRows[i]);
                return Saved(mpp, Picks.Count + " data ditambahkan!");
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }
    }

    /// <summary>Entry style 4 and 5: new rows are the checked leaves of the data control's tree.</summary>
    public class BaseViewListTreeLookup : BaseViewList, IBaseViewListLookup
    {
        /// <summary>
        /// Set by the page; it must be in place before Add, Find or Save runs.
        /// </summary>
        public TreeView Tree;

        /// <summary>
        /// Unlike the grid version there are no picks to reset, because the find step rebuilds the
        /// tree from scratch.
        /// </summary>
        public override Exception ubtn_Add_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp, Label title)
        {
            Data.Mode = DataControlMode.Add;
            title.Text = "Tambah " + GetViewListProperties().TitleList;
            mpp.Show();
            return ubtn_FindLookup_Click(sender, e);
        }

        /// <summary>Fills the tree, keeping only the leaves whose text holds the find value.</summary>
        public Exception ubtn_FindLookup_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Clearing first keeps FillTree from appending a second copy of every node.
                Tree.Nodes.Clear();
                Data.FillTree(Tree.Nodes);
                BaseParameter find = (BaseParameter)Session["PARAMETER"];
                // A null parameter or an empty find value keeps the whole tree.
                if (find != null && find.Value != "")
                    Prune(Tree.Nodes, find.Value);
                Tree.ExpandAll();
                return null;
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }

        /// <summary>
        /// Works bottom-up and backward. Children are pruned first, so a branch whose leaves all
        /// fail becomes a leaf and is then tested on its own text. Walking the indexes downward
        /// keeps RemoveAt from shifting nodes that have not been visited yet. Example: with find
        /// "ab" on A with children "xab" and "y", "y" is removed and "xab" is kept, so A keeps a
        /// child and stays.
        /// </summary>
        private static void Prune(TreeNodeCollection nodes, string text)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                Prune(nodes[i].ChildNodes, text);
                if (nodes[i].ChildNodes.Count == 0 && nodes[i].Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
                    nodes.RemoveAt(i);
            }
        }

        /// <summary>A tree has no pick boxes.</summary>
        public Exception uchk_Pilih_CheckedChanged(object sender, EventArgs e)
        {
            return null;
        }

        /// <summary>A tree has no pick boxes.</summary>
        public Exception uchk_HPilih_CheckedChanged(object sender, EventArgs e)
        {
            return null;
        }

        /// <summary>A tree has no pages.</summary>
        public Exception ugrv_form_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            return null;
        }

        /// <summary>Adds a row for each checked leaf.</summary>
        public override Exception ubtn_Save_Click(object sender, ImageClickEventArgs e, Label title, ModalPopupProperties mpp)
        {
            try
            {
                int n = 0;
                // Only leaves add rows; a checked branch adds nothing by itself, and n counts the
                // inserted rows for the message.
                foreach (TreeNode node in Tree.CheckedNodes)
                    if (node.ChildNodes.Count == 0)
                    {
                        Data.AddTreeValue(node.Value);
                        n++;
                    }
                return Saved(mpp, n + " data ditambahkan!");
            }
            catch (Exception ex)
            {
                return Status(ex.Message, "-1");
            }
        }
    }
}
