namespace cssnf.Slots
{
    /// <summary>
    /// The mailslots between this program and the new shop program: every message, either way, is
    /// a SERIAL_PORT_JSON_TYPE as JSON.
    /// </summary>
    public static class Mailslot
    {
        // This program's slot, which the shop program writes to.
        public const string MAILSLOT_SERVER_NAME_RECEIPT = @"\\.\mailslot\cssnf_receipt";

        // The shop program's slot.
        public const string MAILSLOT_SERVER_NAME_FOODSHOP = @"\\.\mailslot\foodshop";

        public enum PROTOCOL
        {
            OPEN,
            SHOP_INFO,
            SHOW,
            CLOSING,
            SERIAL_PORT_DATA
        }

        public class SERIAL_PORT_JSON_TYPE
        {
            public string type { get; set; }
            public string data { get; set; }
            public string code { get; set; }
            public string message { get; set; }
            public PROTOCOL protocol { get; set; }
        }

        public class SERIAL_RECEIPT_JSON_TYPE
        {
            public string address { get; set; } = "";
            public string amount { get; set; } = "";
            public string detail { get; set; } = "";
            public string memo { get; set; } = "";
            public string telno { get; set; } = "";
            public string pay_method { get; set; } = "";
            public string tip { get; set; } = "";
            public string order_from { get; set; } = "";
            public string order_id { get; set; } = "";
        }
    }
}
