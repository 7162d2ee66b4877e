using System;
using System.Collections.Generic;

namespace cssnf
{
    /// <summary>
    /// The fields of a receipt, in the order of the field buttons. The numbers are the server's
    /// subject codes, the names the ini sections. MAX means none is checked.
    /// </summary>
    public enum FILTER
    {
        ADDR,
        AMOUNT,
        ADDR_DETAIL,
        MEMO,
        TELNO,
        PAY_METHOD,
        MAX
    }

    /// <summary>
    /// How one field is read: method 1 takes the text right of searchText, method 2 the line lineNo
    /// up ("u") or down ("d") from the locator line; -1 means not set.
    /// </summary>
    public class FILTER_INFO
    {
        public FILTER subject { get; set; }
        public int method { get; set; } = -1;
        public string searchText { get; set; } = "";
        public string locator { get; set; } = "";
        public string updown { get; set; } = "";
        public int lineNo { get; set; } = 0;
        public string special1 { get; set; } = "";
        public string special2 { get; set; } = "";
        public string special3 { get; set; } = "";
        public string special4 { get; set; } = "";
        public string special5 { get; set; } = "";
    }

    /// <summary>
    /// A filter set. new FILTERS(name) holds one FILTER_INFO per field in FILTER order; one read from
    /// JSON holds only the FilterList the JSON carries (null when none).
    /// </summary>
    public class FILTERS
    {
        public string filter_name { get; set; }
        public string target { get; set; } = "";
        public string CR { get; set; } = "N";
        public string serial_data { get; set; }
        public List<FILTER_INFO> FilterList { get; set; }

        public FILTERS()
        {
        }

        public FILTERS(string name)
        {
            filter_name = name;
            FilterList = new List<FILTER_INFO>();
            for (FILTER subject = FILTER.ADDR; subject < FILTER.MAX; subject++)
            {
                FilterList.Add(new FILTER_INFO { subject = subject });
            }
        }
    }

    public class SEARCH_RESULT
    {
        public string subject { get; set; }
        public string value { get; set; }
    }

    public class ORG_ADDR
    {
        public string addr { get; set; }
    }

    public class RTN_ORG_ADDR
    {
        public string addr { get; set; } = "";
        public string detail { get; set; } = "";
    }

    public class FilterData
    {
        public string cccode { get; set; }
        public string shop_cd { get; set; }
        public FILTERS Filter { get; set; }
    }

    public class PortData
    {
        public string cccode { get; set; }
        public string shop_cd { get; set; }
        public string data { get; set; }
    }

    public class RESULT
    {
        public string result_code { get; set; }
        public string result_msg { get; set; }
    }

    /// <summary>
    /// The shop program's JSON, e.g. {"ShopInfo":{"port":"COM3","cccode":"C001","shop_cd":"S01"}}.
    /// </summary>
    public class InitShop
    {
        public SHOP_INFO ShopInfo { get; set; }
    }

    public class SHOP_INFO
    {
        public string port { get; set; }
        public string cccode { get; set; }
        public string shop_cd { get; set; }
    }
}
