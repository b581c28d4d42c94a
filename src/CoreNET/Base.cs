using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AtlasControlToolkit;

namespace CoreNET.Common.Base
{
    /// <summary>Modes of a data control: 0 browses (and filters), the framework sets the others.</summary>
    public static class DataControlMode
    {
        public const int Search = 0;
        public const int Add = 1;
        public const int Edit = 2;
    }

    public static class ViewMode
    {
        public const int UMODE_BROWSE = DataControlMode.Search;
    }

    public interface IViewList
    {
        void Page_Load(object sender, EventArgs e);
        void SetTitleLinks(IBaseViewList basepage, int pos);
        void ubtn_Find_Click(object sender, ImageClickEventArgs args);
        IDataControl GetDataControl();
        IBaseViewList GetBasePage();
        GridView GetGrvList();
        GridView GetGrvForm();
        GridView GetGrvFilter();
    }

    public interface IViewList2
    {
    }

    /// <summary>A page whose controls take their hints (the master page calls AddTooltip on the first load).</summary>
    public interface IViewList3
    {
        void AddTooltip(Control ctrl, string ID, string menuid);
    }

    public interface IDataControl
    {
        System.Reflection.PropertyInfo GetProperty(string name);
        object GetValue(string name);
        void SetValue(string name, string value);
        string[] GetFields();
        void Insert(string key);
    }

    public interface IDataControlUI
    {
        void SetPageKey(HttpContext context);
        void SetFilterKey(CoreNET.Common.BO.BaseBO parent);
        void SetLinkKey(HttpContext context, int status);
        void SetDefaultKey();
        object GetProperties();
        string[] GetColumns();
        bool AllowAdd();
        void SetParamReport();
    }

    public interface IBaseViewList
    {
        ViewListProperties GetViewListProperties();
        Exception LoadFilter(GridView form, Panel panel, int position);
        Exception BindList(bool force);
        Exception BindList(bool selected, bool force);
        void RequestDrawForm(GridView form);
        void SetModePage();
        Exception Export();
        Exception ubtn_Add_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp, Label title);
        Exception ubtn_Add_Click(object sender, ImageClickEventArgs e);
        Exception ubtn_Save_Click(object sender, ImageClickEventArgs e, Label title, ModalPopupProperties mpp);
        Exception ubtn_Cancel_Click(object sender, ImageClickEventArgs e, ModalPopupProperties mpp);
        Exception ubtn_Delete_Click(object sender, ImageClickEventArgs e);
        Exception ugrv_form_RowCreated(object sender, GridViewRowEventArgs e);
    }

    public interface IBaseViewListLookup
    {
        Exception ubtn_FindLookup_Click(object sender, ImageClickEventArgs e);
        Exception uchk_Pilih_CheckedChanged(object sender, EventArgs e);
        Exception uchk_HPilih_CheckedChanged(object sender, EventArgs e);
        Exception ugrv_form_PageIndexChanging(object sender, GridViewPageEventArgs e);
    }

    /// <summary>The find of a list: the field chosen in the list and the value typed, as they were posted.</summary>
    [Serializable]
    public class BaseParameter
    {
        public readonly string Field;
        public readonly string Value;

        public BaseParameter(DropDownList field, TextBox value)
        {
            Field = field.SelectedValue;
            Value = value.Text.Trim();
        }
    }

    /// <summary>How the pages show a data control. Fields are "Property=Caption" pairs.</summary>
    [Serializable]
    public class ViewListProperties
    {
        /// <summary>ModeGrid bits: a Select link, an Edit link (the entry form), delete check boxes, editing in the row.</summary>
        public const int GRID_SELECT = 1, GRID_EDIT = 2, GRID_DELETE = 4, GRID_EDIT_ROW = 8;

        public string TitlePage = "";
        public string TitleList = "";
        public string TitleFilter = "";
        public string[] TitleLinks = new string[] { "" };
        public string[] TreeKeys = new string[0];
        public bool ForceOtentikasi;
        public bool CanExport;
        public bool ForcePageSize;
        public bool IsModePageAdd = true;
        public bool RefreshParent;
        public string[] FindFields = new string[0];
        public string[] LookupFindFields = new string[0];
        public int ModeGrid = GRID_SELECT | GRID_EDIT | GRID_DELETE;
        public int EntryStyle = 1;
        public int PageSize = 10;
        public int PageEntry = 20;
        public TreeNodeTypes TreeNodeType = TreeNodeTypes.None;
        /// <summary>The list's record is shown and edited in the filter form, with the Add0..Del0 buttons.</summary>
        public bool FormMode;

        public static bool IsModeGridDelete(int modeGrid)
        {
            return (modeGrid & GRID_DELETE) != 0;
        }
    }
}
