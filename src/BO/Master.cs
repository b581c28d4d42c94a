/*
 * Sets up the data controls of accounts, budget lines, their funding sources, units and funding
 * sources. Each constructor hands the table, key fields and data fields to the base class. It then
 * fills the columns ("Property=Caption"), form fields, filter keys and view properties that the
 * pages read. UnitAnggaranControl and UnitAnggaranDanaControl keep their base class's table and
 * fields and change only how rows are shown and entered.
 */
using System;
using System.Web.UI.WebControls;
using CoreNET.Common.Base;

namespace Talteno.Valid49.BO
{
    /// <summary>Accounts (REKENING), a tab for each type: Neraca, Pendapatan, Belanja, Pembiayaan.</summary>
    [Serializable]
    public class RekeningControl : BaseDataControlUI
    {
        public string Kdrek { get; set; }
        public string Nmrek { get; set; }
        public int? Tipe { get; set; }

        public RekeningControl() : base("REKENING", "Kdrek", "Kdrek,Nmrek,Tipe")
        {
            Columns = new string[] { "Kdrek=Kode Rekening", "Nmrek=Nama Rekening" };
            // The Tipe items are value:text pairs that the entry form splits, 1 to 4, in the same
            // order as TitleLinks.
            FormFields = new string[] { "Kdrek=Kode Rekening;text;;;;1", "Nmrek=Nama Rekening;text;;;;1", "Tipe=Jenis;list;;;1:Neraca,2:Pendapatan,3:Belanja,4:Pembiayaan;1" };
            LinkKey = "Tipe";
            ReportName = "LapRekening";
            Properties.TitlePage = "Rekening";
            Properties.TitleList = "Daftar Rekening";
            Properties.TitleLinks = new string[] { "Neraca", "Pendapatan", "Belanja", "Pembiayaan" };
            Properties.FindFields = new string[] { "Nmrek=Nama Rekening", "Kdrek=Kode Rekening" };
            Properties.ForceOtentikasi = true;
            // Five rows a page instead of the default ten.
            Properties.PageSize = 5;
        }
    }

    /// <summary>Budget lines (ANGGARAN) of an account, by unit: the tree filter chooses the unit.</summary>
    [Serializable]
    public class AnggaranControl : BaseDataControlUI
    {
        public string Kdrek { get; set; }
        public string Kdunit { get; set; }
        public decimal? Nilai { get; set; }

        /// <summary>The unit that the tree filter chose (TreeKeys), empty for all.</summary>
        public string UnitFilter
        {
            get { return Filter.ContainsKey("Kdunit") ? (string)Filter["Kdunit"] : null; }
            set
            {
                // An empty choice removes the entry instead of storing null. A null value would
                // still add KDUNIT = @w with DBNull, which matches no row, while no entry lists
                // every unit.
                if (string.IsNullOrEmpty(value))
                    Filter.Remove("Kdunit");
                else
                    Filter["Kdunit"] = value;
            }
        }

        /// <summary>
        /// The key is the pair of account and unit, so Load, Update and Delete match on both
        /// columns.
        /// </summary>
        public AnggaranControl() : base("ANGGARAN", "Kdrek,Kdunit", "Kdrek,Kdunit,Nilai")
        {
            Columns = new string[] { "Kdunit=Unit", "Nilai=Nilai Anggaran" };
            FormFields = new string[] { "Kdunit=Kode Unit;text;;;;1", "Nilai=Nilai Anggaran;text;;;;1" };
            FilterKeys = new string[] { "Kdrek", "Kdunit" };
            TreeSql = "SELECT KDUNIT, NMUNIT, KDINDUK FROM UNIT ORDER BY KDUNIT";
            Properties.TitleList = "Anggaran Unit";
            // A non-empty TreeKeys makes Ascx_ViewList2.Selected show the tree filter for this
            // level.
            Properties.TreeKeys = new string[] { "UnitFilter" };
            Properties.FindFields = new string[] { "Kdunit=Kode Unit" };
            // After a row of this list is updated in place, the parent level's list is bound again
            // too.
            Properties.RefreshParent = true;
        }
    }

    /// <summary>Funding sources (ANGGARANDANA) of a budget line.</summary>
    [Serializable]
    public class AnggaranDanaControl : BaseDataControlUI
    {
        public string Kdrek { get; set; }
        public string Kdunit { get; set; }
        public string Kddana { get; set; }
        public decimal? Nilai { get; set; }

        public AnggaranDanaControl() : base("ANGGARANDANA", "Kdrek,Kdunit,Kddana", "Kdrek,Kdunit,Kddana,Nilai")
        {
            Columns = new string[] { "Kddana=Sumber Dana", "Nilai=Nilai" };
            FormFields = new string[] { "Kddana=Kode Sumber Dana;text;;;;1", "Nilai=Nilai;text;;;;1" };
            FilterKeys = new string[] { "Kdrek", "Kdunit" };
            Properties.TitleList = "Sumber Dana Anggaran";
            Properties.FindFields = new string[] { "Kddana=Kode Sumber Dana" };
        }
    }

    /// <summary>Organisation units (UNIT), a tree by KDINDUK; the list's record is kept in the form.</summary>
    [Serializable]
    public class UnitControl : BaseDataControlUI
    {
        public string Kdunit { get; set; }
        public string Nmunit { get; set; }
        public string Kdinduk { get; set; }

        public UnitControl() : base("UNIT", "Kdunit", "Kdunit,Nmunit,Kdinduk")
        {
            Columns = new string[] { "Kdunit=Kode Unit", "Nmunit=Nama Unit", "Kdinduk=Unit Induk" };
            FormFields = new string[] { "Kdunit=Kode Unit;text;;;;1", "Nmunit=Nama Unit;text;;;;1", "Kdinduk=Unit Induk;text" };
            Properties.TitlePage = "Unit Organisasi";
            Properties.TitleFilter = "Data Unit Organisasi";
            Properties.TitleList = "Daftar Unit Organisasi";
            Properties.FindFields = new string[] { "Nmunit=Nama Unit", "Kdunit=Kode Unit" };
            // The filter form then shows the chosen record, read-only while the mode is Search.
            Properties.FormMode = true;
            // Keeps the Add button hidden where Ascx_ViewList2 shows this level below another.
            Properties.IsModePageAdd = false;
            // Only the Select link (value 1): no Edit link, delete boxes or row editing.
            Properties.ModeGrid = ViewListProperties.GRID_SELECT;
            Properties.PageSize = 5;
        }
    }

    /// <summary>A unit's budget lines, added by checking accounts in the tree of accounts by type (entry style 4).</summary>
    [Serializable]
    public class UnitAnggaranControl : AnggaranControl
    {
        /// <summary>
        /// AnggaranControl() runs first, so the table, keys, filter keys, titles and RefreshParent
        /// stay as set there; only the members below are replaced.
        /// </summary>
        public UnitAnggaranControl()
        {
            Columns = new string[] { "Kdrek=Rekening", "Nilai=Nilai Anggaran" };
            // Only Nilai is typed; Kdrek comes through TreeField from the checked accounts.
            FormFields = new string[] { "Nilai=Nilai Anggaran;text;;;;1" };
            // The rows keep the unit tree's code, name and parent shape: the four types as roots
            // with a NULL parent, and each account under its TIPE.
            TreeSql = "SELECT '1', 'Neraca', NULL UNION ALL SELECT '2', 'Pendapatan', NULL UNION ALL SELECT '3', 'Belanja', NULL"
                + " UNION ALL SELECT '4', 'Pembiayaan', NULL UNION ALL SELECT KDREK, NMREK, TIPE FROM REKENING";
            TreeField = "Kdrek";
            // Empty, so Ascx_ViewList2.Selected hides the tree filter for this level.
            Properties.TreeKeys = new string[0];
            Properties.FindFields = new string[] { "Kdrek=Rekening" };
            Properties.EntryStyle = 4;
            Properties.TreeNodeType = TreeNodeTypes.All;
        }
    }

    /// <summary>The funding sources of a unit's budget line, picked from the list of funding sources (entry style 2).</summary>
    [Serializable]
    public class UnitAnggaranDanaControl : AnggaranDanaControl
    {
        public UnitAnggaranDanaControl()
        {
            Properties.EntryStyle = 2;
            // Nmdana is a DANA column and not one of this table's fields, so this find searches
            // the list the funding sources are picked from.
            Properties.LookupFindFields = new string[] { "Nmdana=Nama Sumber Dana" };
            // 1 | 4 | 8 = 13: Select, delete boxes and editing in the row, but no Edit link to the
            // entry form.
            Properties.ModeGrid = ViewListProperties.GRID_SELECT | ViewListProperties.GRID_DELETE | ViewListProperties.GRID_EDIT_ROW;
        }
    }

    /// <summary>Funding sources (DANA): Add inserts a row with the next code, edited in the list.</summary>
    [Serializable]
    public class DanaControl : BaseDataControlUI
    {
        public string Kddana { get; set; }
        public string Nmdana { get; set; }

        public DanaControl() : base("DANA", "Kddana", "Kddana,Nmdana")
        {
            Columns = new string[] { "Kddana=Kode", "Nmdana=Nama Sumber Dana" };
            FormFields = new string[] { "Kddana=Kode;text;;;;1", "Nmdana=Nama Sumber Dana;text;;;;1" };
            Properties.TitlePage = "Sumber Dana";
            Properties.TitleList = "Daftar Sumber Dana";
            Properties.FindFields = new string[] { "Nmdana=Nama Sumber Dana" };
            Properties.EntryStyle = 2;
            // 4 | 8 = 12: rows are deleted or edited in place, with no Select or Edit link.
            Properties.ModeGrid = ViewListProperties.GRID_DELETE | ViewListProperties.GRID_EDIT_ROW;
        }
    }
}
