// Stand-in for the receipt server that cssnf posts to (Url + AddrSplitter, SetShopFilter,
// GetShopFilter, SetPortData, SetPreset). The real server can't be had here; this one serves the
// same five calls on http://127.0.0.1:PORT/ with HttpListener, keeps what it is told in memory and
// prints one line per request. FoodShop.ini's URL key (section 설정) points cssnf at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using cssnf;
using Newtonsoft.Json;

namespace ReceiptApi
{
    public class ReceiptApiServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, FILTERS>> filters = new Dictionary<string, Dictionary<string, FILTERS>>();

        // Preset names by shop, with whether each is in use (SetPreset Y / N).
        public readonly Dictionary<string, Dictionary<string, bool>> Presets = new Dictionary<string, Dictionary<string, bool>>();

        public ReceiptApiServer(int port)
        {
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8734;
            new ReceiptApiServer(port).Start();
            Console.WriteLine("receipt-api listening on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // Stop() closed the listener
                }

                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string call = context.Request.Url.AbsolutePath.Trim('/');
                int status = 200;
                string answer;
                lock (filters)
                {
                    answer = Answer(call, body, ref status);
                }

                Console.WriteLine("{0} {1} {2} -> {3}", DateTime.Now.ToString("HH:mm:ss"), call, body, status);
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(string call, string body, ref int status)
        {
            switch (call)
            {
                case "AddrSplitter":
                    return JsonConvert.SerializeObject(SplitAddress(JsonConvert.DeserializeObject<ORG_ADDR>(body).addr ?? ""));
                case "SetShopFilter":
                    var filterData = JsonConvert.DeserializeObject<FilterData>(body);
                    OfShop(filters, filterData.cccode, filterData.shop_cd)[filterData.Filter.filter_name] = filterData.Filter;
                    return JsonConvert.SerializeObject(new RESULT { result_code = "0", result_msg = "필터가 저장 되었습니다." });
                case "GetShopFilter":
                    var shop = JsonConvert.DeserializeObject<PortData>(body);
                    var kept = OfShop(filters, shop.cccode, shop.shop_cd).Values.ToList();
                    return JsonConvert.SerializeObject(kept.Count > 0 ? kept : null);
                case "SetPortData":
                    var portData = JsonConvert.DeserializeObject<PortData>(body);
                    return JsonConvert.SerializeObject(ReadReceipt(portData));
                case "SetPreset":
                    var preset = JsonConvert.DeserializeObject<PortData>(body);
                    string[] parts = preset.data.Split(new[] { '|' }, 2);
                    OfShop(Presets, preset.cccode, preset.shop_cd)[parts[1]] = parts[0] == "Y";
                    return JsonConvert.SerializeObject(new RESULT { result_code = "0", result_msg = parts[1] + (parts[0] == "Y" ? " 영수증을 사용합니다." : " 영수증을 사용하지 않습니다.") });
                default:
                    status = 404;
                    return "null";
            }
        }

        /// <summary>
        /// What is kept for one shop (cccode|shop_cd), made empty the first time.
        /// </summary>
        private static Dictionary<string, T> OfShop<T>(Dictionary<string, Dictionary<string, T>> byShop, string cccode, string shop_cd)
        {
            string key = cccode + "|" + shop_cd;
            if (!byShop.ContainsKey(key))
                byShop[key] = new Dictionary<string, T>();
            return byShop[key];
        }

        /// <summary>
        /// The address up to and including its first word that starts with a digit; the rest is the detail.
        /// </summary>
        public static RTN_ORG_ADDR SplitAddress(string address)
        {
            string[] words = address.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int last = Array.FindIndex(words, word => char.IsDigit(word[0]));
            if (last < 0)
                return new RTN_ORG_ADDR { addr = address.Trim(), detail = "" };
            return new RTN_ORG_ADDR
            {
                addr = string.Join(" ", words, 0, last + 1),
                detail = string.Join(" ", words, last + 1, words.Length - last - 1)
            };
        }

        private List<SEARCH_RESULT> ReadReceipt(PortData portData)
        {
            byte[] bytes = portData.data.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(byte.Parse).ToArray();
            string text = new string(Utils.ConvertSpecialChars(bytes, false));
            var results = new List<SEARCH_RESULT>();
            FILTERS set = OfShop(filters, portData.cccode, portData.shop_cd).Values
                .FirstOrDefault(f => !string.IsNullOrEmpty(f.target) && text.Contains(f.target));
            if (set == null || set.FilterList == null)
                return results;

            List<string> lines = text.Split('\n').Select(line => set.CR == "Y" ? line.Replace("\r", "") : line).ToList();
            foreach (FILTER_INFO field in set.FilterList.Where(f => f.method == 1 || f.method == 2))
            {
                string value = "";
                if (field.method == 1)
                {
                    value = Utils.FindString(lines, field.searchText);
                }
                else
                {
                    int pos = Utils.FindStringPos(lines, field.locator);
                    int line = field.updown == "u" ? pos - field.lineNo : pos + field.lineNo;
                    if (pos >= 0 && line >= 0 && line < lines.Count)
                        value = lines[line];
                }

                foreach (string special in new[] { field.special1, field.special2, field.special3, field.special4, field.special5 })
                {
                    if (!string.IsNullOrEmpty(special))
                        value = value.Replace(special, "");
                }

                results.Add(new SEARCH_RESULT { subject = ((int)field.subject).ToString(), value = value.Trim() });
            }

            return results;
        }
    }
}
