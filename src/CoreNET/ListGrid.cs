using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace CoreNET.Common.UI
{
    /// <summary>
    /// The grid of the lists: UtilityUI.AddFields gives it the columns of a data control after its markup's template
    /// columns (the check boxes), and a column list so changed comes back from view state without the templates.
    /// This grid gives its template columns their markup templates again.
    /// </summary>
    public class ListGrid : GridView
    {
        private readonly List<TemplateField> templates = new List<TemplateField>();

        protected override void OnInit(EventArgs e)
        {
            foreach (DataControlField f in Columns)
                if (f is TemplateField)
                    templates.Add((TemplateField)f);
            base.OnInit(e);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            for (int i = 0; i < templates.Count && i < Columns.Count; i++)
            {
                TemplateField f = Columns[i] as TemplateField;
                if (f != null && f.ItemTemplate == null)
                {
                    f.ItemTemplate = templates[i].ItemTemplate;
                    f.HeaderTemplate = templates[i].HeaderTemplate;
                }
            }
        }
    }
}

namespace CoreNET.Common.UI
{
    /// <summary>
    /// The tree of the tree entry: its TreeNodeCheckChanged is raised for the boxes that the user changed, and not
    /// again for the nodes that a handler checks (this host's TreeNode raises it on every change of Checked).
    /// </summary>
    public class CheckTree : TreeView
    {
        private bool raising;

        protected override void OnTreeNodeCheckChanged(TreeNodeEventArgs e)
        {
            if (raising)
                return;
            raising = true;
            try
            {
                base.OnTreeNodeCheckChanged(e);
            }
            finally
            {
                raising = false;
            }
        }
    }
}
