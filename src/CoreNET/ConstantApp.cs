// The session keys and position values of the framework.
namespace CoreNET.Common.Base
{
    /// <summary>Session keys (the SESSION_OBJECT_FOR_ keys are named in WEBMENU.OBJECTS without that prefix) and list positions.</summary>
    public static class ConstantApp
    {
        /// <summary>
        /// These four key values are their own constant names. As session keys they must differ
        /// from each other and from the object keys below, or a value stored under one key would
        /// replace another.
        /// </summary>
        public const string SESSION_DB = "SESSION_DB";
        public const string SESSION_LINK = "SESSION_LINK";
        public const string SESSION_LINK2 = "SESSION_LINK2";
        public const string SESSION_LINK3 = "SESSION_LINK3";
        /// <summary>
        /// From here on, the values drop the SESSION_OBJECT_FOR_ prefix: SESSION_OBJECT_FOR_LIST2
        /// holds "LIST2". LIST is the plain list-level key, followed by four numbered variants.
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST = "LIST";
        public const string SESSION_OBJECT_FOR_LIST1 = "LIST1";
        public const string SESSION_OBJECT_FOR_LIST2 = "LIST2";
        public const string SESSION_OBJECT_FOR_LIST3 = "LIST3";
        public const string SESSION_OBJECT_FOR_LIST4 = "LIST4";
        /// <summary>
        /// Detail-level keys, built like the list-level ones: the plain key and the numbers 1 to 4.
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST_DETIL = "LIST_DETIL";
        public const string SESSION_OBJECT_FOR_LIST_DETIL1 = "LIST_DETIL1";
        public const string SESSION_OBJECT_FOR_LIST_DETIL2 = "LIST_DETIL2";
        public const string SESSION_OBJECT_FOR_LIST_DETIL3 = "LIST_DETIL3";
        public const string SESSION_OBJECT_FOR_LIST_DETIL4 = "LIST_DETIL4";
        /// <summary>
        /// At the detail-detail level, each number 1 to 4 also has lettered variants a to d, giving
        /// 21 keys including the plain one.
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL = "LIST_DETIL_DETIL";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL1 = "LIST_DETIL_DETIL1";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL1a = "LIST_DETIL_DETIL1a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL1b = "LIST_DETIL_DETIL1b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL1c = "LIST_DETIL_DETIL1c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL1d = "LIST_DETIL_DETIL1d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL2 = "LIST_DETIL_DETIL2";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL2a = "LIST_DETIL_DETIL2a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL2b = "LIST_DETIL_DETIL2b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL2c = "LIST_DETIL_DETIL2c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL2d = "LIST_DETIL_DETIL2d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL3 = "LIST_DETIL_DETIL3";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL3a = "LIST_DETIL_DETIL3a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL3b = "LIST_DETIL_DETIL3b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL3c = "LIST_DETIL_DETIL3c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL3d = "LIST_DETIL_DETIL3d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL4 = "LIST_DETIL_DETIL4";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL4a = "LIST_DETIL_DETIL4a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL4b = "LIST_DETIL_DETIL4b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL4c = "LIST_DETIL_DETIL4c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL4d = "LIST_DETIL_DETIL4d";
        /// <summary>
        /// The plain key here is the one BaseViewListLookup reads at position 3
        /// (POSITION_DETIL_DETIL). Its variants follow the same number-and-letter pattern as the
        /// detail-detail keys, again 21 in all.
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP = "LIST_DETIL_DETIL_LOOKUP";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1 = "LIST_DETIL_DETIL_LOOKUP1";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1a = "LIST_DETIL_DETIL_LOOKUP1a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1b = "LIST_DETIL_DETIL_LOOKUP1b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1c = "LIST_DETIL_DETIL_LOOKUP1c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1d = "LIST_DETIL_DETIL_LOOKUP1d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2 = "LIST_DETIL_DETIL_LOOKUP2";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2a = "LIST_DETIL_DETIL_LOOKUP2a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2b = "LIST_DETIL_DETIL_LOOKUP2b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2c = "LIST_DETIL_DETIL_LOOKUP2c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2d = "LIST_DETIL_DETIL_LOOKUP2d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3 = "LIST_DETIL_DETIL_LOOKUP3";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3a = "LIST_DETIL_DETIL_LOOKUP3a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3b = "LIST_DETIL_DETIL_LOOKUP3b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3c = "LIST_DETIL_DETIL_LOOKUP3c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3d = "LIST_DETIL_DETIL_LOOKUP3d";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4 = "LIST_DETIL_DETIL_LOOKUP4";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4a = "LIST_DETIL_DETIL_LOOKUP4a";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4b = "LIST_DETIL_DETIL_LOOKUP4b";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4c = "LIST_DETIL_DETIL_LOOKUP4c";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4d = "LIST_DETIL_DETIL_LOOKUP4d";
        /// <summary>
        /// The plain key is the lookup object BaseViewListLookup reads at position 2
        /// (POSITION_DETIL).
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP = "LIST_DETIL_LOOKUP";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP1 = "LIST_DETIL_LOOKUP1";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP2 = "LIST_DETIL_LOOKUP2";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP3 = "LIST_DETIL_LOOKUP3";
        public const string SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP4 = "LIST_DETIL_LOOKUP4";
        /// <summary>
        /// The plain key is the lookup object BaseViewListLookup reads at position 1
        /// (POSITION_LIST).
        /// </summary>
        public const string SESSION_OBJECT_FOR_LIST_LOOKUP = "LIST_LOOKUP";
        public const string SESSION_OBJECT_FOR_LIST_LOOKUP1 = "LIST_LOOKUP1";
        public const string SESSION_OBJECT_FOR_LIST_LOOKUP2 = "LIST_LOOKUP2";
        public const string SESSION_OBJECT_FOR_LIST_LOOKUP3 = "LIST_LOOKUP3";
        public const string SESSION_OBJECT_FOR_LIST_LOOKUP4 = "LIST_LOOKUP4";
        /// <summary>
        /// SetParamReport reads the report object under this key and copies into it the list's
        /// filter values, or the chosen row's values, for each property the two share.
        /// </summary>
        public const string SESSION_OBJECT_FOR_REPORT = "REPORT";
        public const string SESSION_OBJECT_PREV = "SESSION_OBJECT_PREV";
        public const string SESSION_POSITION = "SESSION_POSITION";
        public const string SESSION_SERVER = "SESSION_SERVER";
        /// <summary>
        /// Level numbers. Used as a BaseViewList's Position, they end its session keys, so level 2
        /// keeps its list rows under "listrows2", its picks under "picks2" and its lookup rows
        /// under "lookuprows2". They also index BaseViewListLookup's table of lookup keys.
        /// </summary>
        public const int POSITION_LIST = 1;
        public const int POSITION_DETIL = 2;
        public const int POSITION_DETIL_DETIL = 3;
        /// <summary>
        /// The value that follows the three list levels.
        /// </summary>
        public const int POSITION_FORM = 4;
    }
}
