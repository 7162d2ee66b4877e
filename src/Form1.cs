/*
 * Watches a serial port through the sniffer control and collects each written chunk until the port
 * has been quiet for SERIAL_PORT_CATCH_TIME, then turns the joined bytes into receipt fields. With
 * server use on, the raw bytes are posted to the server, which returns the fields; otherwise the
 * two local filter sets (a target text plus one extraction rule per field, kept in per-set ini
 * files) are run over the receipt's lines, and the address may be split by the server. Results go
 * to the caller window as WM_COPYDATA JSON and, from the server path, also over a mailslot; the
 * bytes can also be forwarded to a USB serial or LPT printer. The form stays hidden until asked to
 * show, and then serves as an editor and tester for the filter rules. Form1_Load must find the
 * caller first; InitShopInfo then supplies the port and shop codes, loads the filters and starts
 * sniffing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using cssnf.Slots;

namespace cssnf
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Byte count since the last reset. The tick handler sizes the joined array from it, so it
        /// has to be reset together with m_Listbyte, as the tick's finally block and
        /// btnClearBuffer_Click do.
        /// </summary>
        private int iSent = 0;
        /// <summary>
        /// Write chunks in arrival order. The tick handler joins them into one receipt, and the
        /// list grows until it is cleared.
        /// </summary>
        private List<byte[]> m_Listbyte;

        /// <summary>
        /// The receipt split into lines by MakeCharsToStringList. It stays null until the first
        /// build, and every search reads lines from it by index.
        /// </summary>
        private List<string> m_ListData;
        /// <summary>
        /// Always two sets: index 0 is named "filter" and index 1 "filter2". The index matches the
        /// radio buttons' Tag and GetCurrentReceipt, and the name gives the ini file
        /// "&lt;name&gt;.ini".
        /// </summary>
        private List<FILTERS> m_listFilterInfo;

        /// <summary>
        /// Win32 ShowWindow command values, passed to Utils.ShowWindow.
        /// </summary>
        const int SW_MINIMIZED = 6;
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;
        /// <summary>
        /// Tags carried in COPYDATASTRUCT.dwData. WndProc acts only on COPY_DATA_INIT_SHOP_DATA,
        /// and results are sent out tagged COPY_DATA_RECV_ADDRESS_DATA.
        /// </summary>
        const int COPY_DATA_SAVE_FILTER = 1;
        const int COPY_DATA_RECV_PORT_DATA = 2;
        const int COPY_DATA_INIT_SHOP_DATA = 3;
        const int COPY_DATA_RECV_ADDRESS_DATA = 4;
        /// <summary>
        /// Private window messages. FILTER_SETTING is received in WndProc, and OPENED is sent to an
        /// old-type caller in Form1_Load.
        /// </summary>
        const int WM_USER = 0x0400;
        const int UM_AUTO_RECEIPT_FILTER_SETTING = WM_USER + 100;
        const int UM_AUTO_RECEIPT_INIT_SHOP_DATA = WM_USER + 101;
        const int UM_AUTO_RECEIPT_OPENED = WM_USER + 102;
        /// <summary>
        /// True while the settings window is meant to be shown. It enables message boxes, stops the
        /// buffers from being reset after each receipt, and stops local results from being sent to
        /// the caller. WndProc and the mailslot SHOW message set it; btnCloseForm_Click clears it.
        /// </summary>
        private bool mShowWindow = false;

        /// <summary>
        /// How the caller was found in Form1_Load, and so how it is told this program opened: by
        /// SendMessage (APP_OLD) or over the mailslot (APP_NEW).
        /// </summary>
        private enum SYNC_APP_TYPE
        {
            APP_OLD,
            APP_NEW,
            APP_NONE
        }

        /// <summary>
        /// Url starts from HttpsUrl unless the ini URL key overrides it. Endpoint names are
        /// appended straight after it, so a configured value has to end with a slash.
        /// </summary>
        private readonly string HttpUrl = "http://192.168.1.69:8735/";
        private readonly string HttpsUrl = "https://receipt-api.example:8734/";
        private string Url = "";
        /// <summary>
        /// Shop codes set by InitShopInfo and sent in every server request body. They stay empty
        /// until shop info arrives.
        /// </summary>
        private string cccode = "";
        private string shopcd = "";
        /// <summary>
        /// The window that receives WM_COPYDATA results. It is found by process name in Form1_Load;
        /// if none is found the form closes.
        /// </summary>
        private IntPtr hwndCaller = IntPtr.Zero;

        /// <summary>
        /// The quiet period in milliseconds. OnWrite restarts the timer on every chunk, so chunks
        /// at 0, 300 and 900 ms make the tick fire at 2900 ms.
        /// </summary>
        private int SERIAL_PORT_CATCH_TIME = 2000;
        /// <summary>
        /// A one-shot timer whose Tick is attached in axSerialPortMonitorAx1_OnWrite, not here.
        /// </summary>
        private System.Windows.Forms.Timer mSerialPortDataEnd;
        private const int SECOND = 1000;

        /// <summary>
        /// Read from the ini by GetPortPassSetting. "U" sends the bytes to a USB serial port and
        /// "L" to an LPT port; the default "N" forwards nothing. PortPassNo keeps 9600 when the ini
        /// value is empty or not a number.
        /// </summary>
        private string PortPass = "";
        private string PortPassName = "";
        private int PortPassNo = 9600;

        private SYNC_APP_TYPE SyncType = SYNC_APP_TYPE.APP_NONE;

        /// <summary>
        /// Static and created in Form1_Load only for a caller of the new type, so it stays null for
        /// the old type; Form1_FormClosing checks for that.
        /// </summary>
        private static MailslotServer slotServer;

        /// <summary>
        /// Same layout as the Win32 COPYDATASTRUCT, with lpData marshalled as a pointer to an ANSI
        /// string. Senders set cbData to the Encoding.Default byte count plus one for the
        /// terminating null.
        /// </summary>
        internal struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        internal const int WM_COPYDATA = 0x004A;
        private RichTextBox richTextBox1;
        private Label label1;
        private Label lbWaitForComport;
        private RadioButton rdFilterSet1;
        private RadioButton rdFilterSet2;
        private Label label3;
        private GroupBox groupBox1;
        private RadioButton rbCustTelno;
        private RadioButton rbMemo;
        private RadioButton rbAddrDetail;
        private RadioButton rbAmount;
        private RadioButton rbAddr;
        private GroupBox groupBox2;
        private GroupBox groupBox4;
        private RadioButton rbDown;
        private RadioButton rbUp;
        private Label label5;
        private GroupBox groupBox3;
        private Label label4;
        private GroupBox groupBox5;
        private Label label7;
        private Label label6;
        private TextBox tbComport;
        private TextBox tbTarget;
        private TextBox tbSearchText;
        private TextBox tbSearchText2;
        private TextBox tbSpecial4;
        private TextBox tbSpecial3;
        private TextBox tbSpecial2;
        private TextBox tbSpecial1;
        private TextBox tbSpecial5;
        private Button button3;
        private Button btnStart;
        private Button btnStop;
        private Button button4;
        private TextBox tbLineno;
        private Button button7;
        private Button button6;
        private Button button5;
        private AxspsnifferLib.AxSerialPortMonitorAx axSerialPortMonitorAx1;
        private CheckBox chkAddSerialPortData;
        private Button button1;
        private TextBox tbWaitTime;
        private CheckBox chkCRUse;
        private CheckBox chkUseServer;
        private Button btnClearBuffer;
        private RadioButton rdPayMethod;
        private Button btnUseBaemin;
        private Button btnCloseForm;
        private Button btnRemoveBaemin;
        private Button btnPassThrough;
        private ComboBox cbPreset;

        public Form1()
        {
            InitializeComponent();
            // FoodShop.ini's URL key (설정) points the program at another receipt server.
            StringBuilder sbUrl = new StringBuilder(0xff);
            // sbUrl.Capacity (255) is passed as the buffer size. Like every ini path in this
            // class, the file is looked up in the current working directory, not the executable's
            // folder.
            Utils.GetPrivateProfileString("설정", "URL", HttpsUrl, sbUrl, sbUrl.Capacity, Path.Combine(Directory.GetCurrentDirectory(), "FoodShop.ini"));
            Url = sbUrl.ToString();
            m_listFilterInfo = new List<FILTERS>();
            // The order of these two adds fixes which set is index 0 and which is index 1.
            // GetServerFilter rebuilds them in the same order.
            m_listFilterInfo.Add(new FILTERS("filter"));
            m_listFilterInfo.Add(new FILTERS("filter2"));
            m_Listbyte = new List<byte[]>();
            // Only the interval is set here. The Tick handler is attached on the first write.
            mSerialPortDataEnd = new System.Windows.Forms.Timer();
            mSerialPortDataEnd.Interval = SERIAL_PORT_CATCH_TIME;
            tbWaitTime.Text = SERIAL_PORT_CATCH_TIME.ToString();
            // Index 0 is the placeholder entry, for which GetPresetName returns "" and the preset
            // buttons stop.
            cbPreset.SelectedIndex = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Runs once the port has been quiet for the timer interval, and treats everything buffered
        /// as one receipt. The receipt goes either to the server or through the local filter sets,
        /// then is optionally forwarded to a printer port. Exceptions are logged, and the finally
        /// block decides whether the buffers are kept.
        /// </summary>
        private void mSerialPortDataEnd_Tick(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
                // The timer is stopped so this runs once per quiet period; the next write starts
                // it again.
                timer.Stop();
        
                // offset runs through the chunks in arrival order, so allBytes is their
                // concatenation. For chunks of 3 and 5 bytes, iSent is 8 and the second chunk
                // fills offsets 3 to 7. This needs iSent to equal the sum of the chunk lengths.
                byte[] allBytes = new byte[this.iSent];
                int offset = 0;
                foreach (byte[] buf in m_Listbyte)
                {
                    for (int i = 0; i < buf.Length; i++, ++offset)
                    {
                        allBytes[offset] = buf[i];
                    }
                }
                
                // The joined bytes are kept through Utils so that the hidden "read file" button
                // can replay them with Utils.ReadAllIncommingBytes.
                Utils.WriteAllIncommingBytes(allBytes);
        
                // Server mode skips the local filters, the address split and the mShowWindow
                // check. The server both parses and answers.
                if (chkUseServer.Checked)
                {
                    SendPortData(allBytes);
                }
                else
                {
                    // Each set whose target text appears in the receipt clicks its radio button,
                    // which loads that set into the controls. When both sets match, set 2 is
                    // clicked last and stays selected.
                    foreach (var filter in m_listFilterInfo)
                    {
                        if (filter.target != null && filter.target.Length > 0)
                        {
                            if (new string(Utils.ConvertSpecialChars(allBytes, false)).Contains(filter.target))
                            {
                                if (filter.filter_name.Equals("filter"))
                                {
                                    rdFilterSet1.PerformClick();
                                }
                                else if (filter.filter_name.Equals("filter2"))
                                {
                                    rdFilterSet2.PerformClick();
                                }
                            }
                        }
                    }
                    
                    // m_ListData has to be filled before SearchTextAll runs, because every search
                    // reads those lines. allBytes holds every receipt kept in the buffer, so the
                    // lines are built anew from it.
                    if (m_ListData != null)
                        m_ListData.Clear();
                    MakeCharsToStringList(Utils.ConvertSpecialChars(allBytes, false));
                    
                    // Results come from every set whose target is found on some line, not only
                    // from the selected set.
                    var listResult = SearchTextAll();
                    var rSplit = new RTN_ORG_ADDR();
                    string address = "";
                    // The last ADDR result wins when both sets give one. When there is none, "" is
                    // still sent to the splitter.
                    foreach (var result in listResult)
                    {
                        if (result.subject.Equals("ADDR"))
                        {
                            address = result.value;
                        }   
                    }
                    
                    // When the request fails or returns null, the address and detail read from the
                    // receipt are kept as they are.
                    if (RequestSplitAddress(address, ref rSplit))
                    {
                        foreach (var result in listResult)
                        {
                            if (result.subject.Equals("ADDR"))
                            {
                                result.value = rSplit.addr;
                            }
                            else if (result.subject.Equals("ADDR_DETAIL"))
                            {
                                // A detail result that found text is replaced by "addr detail" from
                                // the splitter. An empty one takes the splitter's detail alone, so the
                                // text read from the receipt itself is not kept.
                                if (result.value.Length > 0)
                                    result.value = string.Format("{0} {1}", rSplit.addr, rSplit.detail);
                                else
                                    result.value = rSplit.detail;
                            }
                        }
                    }
                    
                    // Korean display names become the JSON keys the caller receives. The subject
                    // strings are the FILTER enum names produced in SearchTextAll.
                    JObject jo = new JObject();
                    foreach (var result in listResult)
                    {
                        string subject = "";
                        switch (result.subject)
                        {
                            case "ADDR":
                                subject = "주소";
                                break;
                            case "AMOUNT":
                                subject = "주문금액";
                                break;
                            case "ADDR_DETAIL":
                                subject = "상세주소";
                                break;
                            case "MEMO":
                                subject = "메모";
                                break;
                            case "TELNO":
                                subject = "고객 전화번호";
                                break;
                            case "PAY_METHOD":
                                subject = "결제 수단";
                                break;
                        }
                        // A subject outside the switch is set under an empty key. When both filter
                        // sets match, a subject comes twice and the later set's value is kept.
                        jo[subject] = result.value;
                    }
                    
                    // An empty object means no set matched, and then nothing is sent.
                    if (jo.Count > 0)
                    {
                        byte[] abyte = Encoding.Default.GetBytes(jo.ToString());

                        // While the settings window is shown, matches are only displayed and
                        // tested, not forwarded.
                        if (!mShowWindow)
                        {
                            COPYDATASTRUCT cd = new COPYDATASTRUCT();
                            cd.dwData = (IntPtr) COPY_DATA_RECV_ADDRESS_DATA;
                            // cbData counts the ANSI bytes of the JSON plus one for the null
                            // terminator of the LPStr marshalled lpData.
                            cd.cbData = abyte.Length + 1;
                            cd.lpData = jo.ToString();
                            UIntPtr response;
                            // This blocks the UI thread until the caller answers or 5000 ms pass.
                            // The response value is not read.
                            Utils.SendMessageTimeout(hwndCaller, WM_COPYDATA, this.Handle, ref cd,
                                Utils.SendMessageTimeoutFlags.SMTO_NORMAL, 5000, out response);
                        }
                    }
                }
                
                //간편영수증 출력이 활성화 되어 있으면 에뮬레이션
                if (PortPass.Equals("U"))
                {
                    // Forwarding happens in both server and local mode, with the same joined
                    // bytes, after the receipt has been processed.
                    Utils.PrintToUSBSerail(allBytes, PortPassName, PortPassNo);
                }
                else if (PortPass.Equals("L"))
                {
                    Utils.PrintToLPT(allBytes, PortPassName);
                }
            }
            catch (Exception ex)
            {
                LogManager lm = new LogManager();
                lm.writeLine(ex.ToString());
            }
            finally
            {
                // The buffers are reset only while hidden, also after a failed receipt. While the
                // settings window is open, receipts keep adding to them so they can be tested
                // against filters.
                if (!mShowWindow)
                {
                    iSent = 0;
                    if (m_ListData != null)
                        m_ListData.Clear();
                    if (m_Listbyte != null)
                        m_Listbyte.Clear();
                }
            }
        }

        /// <summary>
        /// Stops any running capture first and starts a new one only if that stop succeeded. Invoke
        /// runs the start and the label updates on the form's thread; when the caller is already on
        /// that thread, the delegate runs directly.
        /// </summary>
        private void StartSniff()
        {
            try
            {
                if (StopSniff())
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // The port name comes from tbComport, which InitShopInfo fills from shop
                        // info before calling this method.
                        if (axSerialPortMonitorAx1.Start(tbComport.Text))
                        {
                            lbWaitForComport.Text = "에 연결 되었습니다.";
                            lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0xff, 0, 0);
                        }
                        else
                        {
                            lbWaitForComport.Text = "에 연결 대기 중 입니다.";
                            lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0, 0, 0xff);

                            // A non-empty port name that failed to start is reported as already
                            // open. An empty name means no port information was received.
                            if (tbComport.Text.Length > 0)
                            {
                                string msg = string.Format("[{0}] 포트 접근에 실패 했습니다. 이미 열려 있습니다.", tbComport.Text);
                                lbWaitForComport.Text = "포트가 이미 열려 있습니다.";
                                lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0, 0, 0xff);

                                this.BringToFront();
                                // The box is shown on a new thread so this method returns without
                                // waiting. The box has no owner window.
                                new Thread(() =>
                                {
                                    MessageBox.Show(msg, "오류", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                }).Start();
                            }
                            else
                            {
                                this.BringToFront();
                                new Thread(() => { MessageBox.Show("포트 정보를 수신하지 못 했습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }).Start();
                            }
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0, 0, 0);
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Returns true when nothing was being captured or the stop succeeded. It returns false
        /// only when Stop fails or throws, and in that case StartSniff does not try to start.
        /// </summary>
        private bool StopSniff()
        {
            try
            {
                if (axSerialPortMonitorAx1.IsSniffed)
                {
                    if (axSerialPortMonitorAx1.Stop())
                    {
                        lbWaitForComport.Text = "에 연결 대기 중 입니다.";
                        lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0, 0, 0xff);
                        return true;
                    }
                    else
                    {
                        // The label text tells the user the port may stay held for up to ten
                        // minutes after a failed release.
                        this.BringToFront();
                        new Thread(() => { MessageBox.Show("출력 포트를 정지 할 수 없습니다.", "오류", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }).Start();
                        lbWaitForComport.Text = "을 해제 할 수 없었습니다. (최대 10분 후 연결 가능)";
                        lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0xff, 0, 0);
                        return false;
                    }
                }
                else
                {
                    lbWaitForComport.Text = "에 연결 대기 중 입니다.";
                    lbWaitForComport.ForeColor = Color.FromArgb(0xff, 0, 0, 0xff);

                    return true;
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// CR LF가 필요한 문장에서 CR를 제거한 List를 만듬
        /// </summary>
        /// <param name="chars"></param>
        private void MakeCharsToStringList(char[] chars)
        {
            try
            {
                // Lines are appended, not replaced. A caller that wants only this text has to
                // clear m_ListData first, as the tick handler does.
                if (m_ListData == null)
                    m_ListData = new List<string>();

                string jstring = new string(chars);
                // Split on LF only. With CR removal, "A\r\nB\r\n" gives "A", "B" and a trailing
                // "". Without it, each line keeps its '\r', which then takes part in Contains
                // matches and in the extracted text.
                string[] strTokens = jstring.Split('\n');

                if (chkCRUse.Checked)
                {
                    foreach (var token in strTokens)
                    {
                        var str = token.Replace("\r", "");
                        m_ListData.Add(str);
                    }
                }
                else
                {
                    foreach (var token in strTokens)
                    {
                        m_ListData.Add(token);
                    }
                }

                // The box shows the lines as the searches see them, one per line.
                StringBuilder sb = new StringBuilder();
                foreach (var token in m_ListData)
                {
                    sb.AppendFormat("{0}{1}", token, Environment.NewLine);
                }

                richTextBox1.Text = sb.ToString();
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// The address is POSTed to the AddrSplitter service. rtnAddr is changed, and true returned,
        /// only when a non-null result comes back. A non-OK status leaves it as it was, and so does
        /// any exception, which is printed to the console and not logged.
        /// </summary>
        private bool RequestSplitAddress(string address, ref RTN_ORG_ADDR rtnAddr)
        {
            try
            {
                // The request body is {"addr": address}, serialized from ORG_ADDR.
                string json = JsonConvert.SerializeObject(new ORG_ADDR
                {
                    addr = address
                });

                var buffer = Encoding.UTF8.GetBytes(json);
                var httpWebRequest =
                    (HttpWebRequest) WebRequest.Create(Url + "AddrSplitter");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json; ; charset=utf-8 ";
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                // GetResponse throws WebException for error statuses, so those end in the catch
                // below. The else branch only sees non-OK statuses that do not throw.
                var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader =
                        new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        using (var sr = new StringReader(streamReader.ReadToEnd()))
                        {
                            using (var jtr = new JsonTextReader(sr))
                            {
                                var jser = new JsonSerializer();
                                // The reply must deserialize to RTN_ORG_ADDR. A JSON null gives a
                                // null result, and the method then falls through to return false.
                                var result = jser.Deserialize<RTN_ORG_ADDR>(jtr);
                                if (result != null)
                                {
                                    rtnAddr.addr = result.addr;
                                    rtnAddr.detail = result.detail;
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (mShowWindow)
                    {
                        new Thread(() =>
                        {
                            MessageBox.Show("서버 통신에 실패 했습니다", "오류", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        }).Start();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return false;
        }

        /// <summary>
        /// The matched fields of every filter set whose target appears on any line are collected.
        /// Sets with an empty target are skipped. A set with a null target, or a line offset outside
        /// the lines, throws; the results found before it are returned. Callers iterate over them.
        /// </summary>
        private List<SEARCH_RESULT> SearchTextAll()
        {
            List<SEARCH_RESULT> listResult = new List<SEARCH_RESULT>();
            try
            {
                // Sets are searched in list order, so set 1's results come before set 2's. The
                // tick handler relies on that order when it keeps the later value.
                foreach (var sub in m_listFilterInfo)
                {
                    bool bFound = false;
                    if (sub.target.Length > 0)
                    {
                        for (int i = 0; i < m_ListData.Count; i++)
                        {
                            if (m_ListData[i].Contains(sub.target))
                            {
                                bFound = true;
                            }
                        }

                        if (bFound)
                        {
                            foreach (var filter in sub.FilterList)
                            {
                                // method -1 means the rule was never set. The field is still
                                // reported, with "", so it appears in the JSON sent out.
                                if (filter.method == -1)
                                {
                                    listResult.Add(new SEARCH_RESULT
                                    {
                                        subject = filter.subject.ToString(),
                                        value = ""
                                    });

                                    continue;
                                }

                                // Method 1 uses the first search group, whose label says it takes
                                // the text to the right of searchText. Each value is then cleaned
                                // by RemoveSpecials and has leading and trailing spaces trimmed.
                                if (filter.method == 1)
                                {
                                    string strFound = Utils.FindString(m_ListData, filter.searchText);
                                    strFound = RemoveSpecials(strFound, filter);
                                    strFound = Utils.RemovePrespace(strFound);
                                    strFound = Utils.RemoveEndspace(strFound);
                                    // While the window is shown, every field pops a modal box, and
                                    // the tick handler waits on each one.
                                    if (mShowWindow)
                                    {
                                        MessageBox.Show(strFound);
                                    }

                                    listResult.Add(new SEARCH_RESULT
                                    {
                                        subject = filter.subject.ToString(),
                                        value = strFound
                                    });
                                }
                                else if (filter.method == 2)
                                {
                                    // Method 2 takes the line that lies lineNo lines away from the
                                    // line holding locator. A locator not found gives an empty
                                    // value rather than ending the search.
                                    int pos = Utils.FindStringPos(m_ListData, filter.locator);
                                    if (pos == -1)
                                    {
                                        listResult.Add(new SEARCH_RESULT
                                        {
                                            subject = filter.subject.ToString(),
                                            value = ""
                                        });
                                    }
                                    else
                                    {
                                        string strFound;
                                        if (filter.updown.Equals("u"))
                                        {
                                            // An offset that lands outside m_ListData throws. That
                                            // ends the search in the catch, with the results found
                                            // so far.
                                            strFound = m_ListData[pos - filter.lineNo];
                                        }
                                        else
                                        {
                                            strFound = m_ListData[pos + filter.lineNo];
                                        }

                                        strFound = RemoveSpecials(strFound, filter);
                                        strFound = Utils.RemovePrespace(strFound);
                                        strFound = Utils.RemoveEndspace(strFound);
                                        if (mShowWindow)
                                        {
                                            MessageBox.Show(strFound);
                                        }

                                        listResult.Add(new SEARCH_RESULT
                                        {
                                            subject = filter.subject.ToString(),
                                            value = strFound
                                        });
                                    }
                                }
                            }
                        }
                    }
                }

                return listResult;
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }

            return listResult;
        }

        /// <summary>
        /// Tests every rule of the selected set against the current lines and shows each value in a
        /// box. Nothing is collected or returned. It stops at the first method-2 rule whose locator
        /// is missing, so later fields are not shown.
        /// </summary>
        private void SearchText()
        {
            try
            {
                FILTERS filter = m_listFilterInfo[GetCurrentReceipt()];

                bool bFound = false;
                for (int i = 0; i < m_ListData.Count; i++)
                {
                    if (m_ListData[i].Contains(filter.target))
                    {
                        bFound = true;
                    }
                } 

                // Nothing is shown when the target is absent from every line, not even a message.
                if (bFound == false)
                    return;
                
                foreach (var filter_info in filter.FilterList)
                {
                    if (filter_info.method == -1)
                        continue;
                    
                    if (filter_info.method == 1)
                    {
                        string strFound = Utils.FindString(m_ListData, filter_info.searchText);
                        strFound = RemoveSpecials(strFound, filter_info);
                        strFound = Utils.RemovePrespace(strFound);
                        strFound = Utils.RemoveEndspace(strFound);
                        if (mShowWindow)
                            MessageBox.Show(strFound);
                    }
                    else if (filter_info.method == 2)
                    {
                        int pos = Utils.FindStringPos(m_ListData, filter_info.locator);
                        if (pos == -1)
                        {
                            if (mShowWindow)
                                MessageBox.Show("문자열 위치를 찾지 못했습니다.");
                            return;
                        }

                        string strFound;
                        if (filter_info.updown.Equals("u"))
                        {
                            strFound = m_ListData[pos - filter_info.lineNo];
                        }
                        else
                        {
                            strFound = m_ListData[pos + filter_info.lineNo];
                        }

                        strFound = RemoveSpecials(strFound, filter_info);
                        strFound = Utils.RemovePrespace(strFound);
                        strFound = Utils.RemoveEndspace(strFound);
                        if (mShowWindow)
                            MessageBox.Show(strFound);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Tests the one rule picked by the selected set and the checked field radio. The search
        /// methods call it right after SetMethod, so it tries the rule just stored.
        /// </summary>
        private void SearchTextItem()
        {
            try
            {
                // The checked field's FILTER value is used directly as the FilterList index, as in
                // the other callers of CurrentSubjectInt.
                FILTER_INFO filter = m_listFilterInfo[GetCurrentReceipt()].FilterList[CurrentSubjectInt()];
                if (filter.method == 1)
                {
                    string strFound = Utils.FindString(m_ListData, filter.searchText);
                    strFound = RemoveSpecials(strFound, filter);
                    strFound = Utils.RemovePrespace(strFound);
                    strFound = Utils.RemoveEndspace(strFound);
                    if (mShowWindow)
                        MessageBox.Show(strFound);
                }
                else if (filter.method == 2)
                {
                    int pos = Utils.FindStringPos(m_ListData, filter.locator);
                    if (pos == -1)
                    {
                        if (mShowWindow)
                            MessageBox.Show("문자열 위치를 찾지 못했습니다.");
                        return;
                    }

                    string strFound;
                    if (filter.updown.Equals("u"))
                    {
                        strFound = m_ListData[pos - filter.lineNo];
                    }
                    else
                    {
                        strFound = m_ListData[pos + filter.lineNo];
                    }

                    strFound = RemoveSpecials(strFound, filter);
                    strFound = Utils.RemovePrespace(strFound);
                    strFound = Utils.RemoveEndspace(strFound);
                    if (mShowWindow)
                        MessageBox.Show(strFound);
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Copies the control values into one field rule of filterInfo. It refuses when no field
        /// radio is checked or the target box is empty. The target and CR flag are written for the
        /// whole set, and the fields of the method not in use are blanked so only the active rule's
        /// values are saved.
        /// </summary>
        private void SetMethod(FILTERS filterInfo, int method)
        {
            try
            {
                int indexFilterItem = CurrentSubjectInt();
                // FILTER.MAX is CurrentSubject's answer when no field radio is checked.
                if (indexFilterItem == (int)FILTER.MAX)
                {
                    if (mShowWindow)
                        MessageBox.Show("필터 항목을 설정 해 주세요");
                    return;
                }

                if (tbTarget.Text.Length <= 0)
                {
                    if (mShowWindow)
                        MessageBox.Show("현재 필터 설정의 타겟이 설정 되지 않았습니다. 타겟을 설정해 주세요");
                    tbTarget.Focus();
                    return;
                }

                filterInfo.target = tbTarget.Text;
                filterInfo.CR = chkCRUse.Checked ? "Y" : "N";
                filterInfo.FilterList[indexFilterItem].method = method;
                if (method == 1)
                {
                    filterInfo.FilterList[indexFilterItem].searchText = tbSearchText.Text;
                    filterInfo.FilterList[indexFilterItem].locator = "";
                    filterInfo.FilterList[indexFilterItem].lineNo = 0;
                    filterInfo.FilterList[indexFilterItem].updown = "";
                }
                else
                {
                    filterInfo.FilterList[indexFilterItem].locator = tbSearchText2.Text;
                    // With neither direction radio checked, updown stays "", which the searches
                    // treat as downward.
                    string updown = "";
                    if (rbUp.Checked)
                        updown = "u";
                    else if (rbDown.Checked)
                        updown = "d";

                    filterInfo.FilterList[indexFilterItem].updown = updown;
                    int lineno = 0;
                    try
                    {
                        // Non-numeric text leaves lineNo at 0 after logging, and 0 picks the
                        // locator line itself.
                        lineno = Convert.ToInt32(tbLineno.Text);
                    }
                    catch (Exception e)
                    {
                        LogManager lm = new LogManager();
                        lm.writeLine(e.ToString());
                    }

                    filterInfo.FilterList[indexFilterItem].lineNo = lineno;
                    filterInfo.FilterList[indexFilterItem].searchText = "";
                }

                // Empty special boxes store "" and are skipped by RemoveSpecials.
                filterInfo.FilterList[indexFilterItem].special1 = tbSpecial1.Text;
                filterInfo.FilterList[indexFilterItem].special2 = tbSpecial2.Text;
                filterInfo.FilterList[indexFilterItem].special3 = tbSpecial3.Text;
                filterInfo.FilterList[indexFilterItem].special4 = tbSpecial4.Text;
                filterInfo.FilterList[indexFilterItem].special5 = tbSpecial5.Text;
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Stores the method-1 rule from the controls and then tests it.
        /// </summary>
        private void SearchMethod1()
        {
            try
            {
                int indexFilter = GetCurrentReceipt();
                FILTERS filterInfo = m_listFilterInfo[indexFilter];
                // SearchTextItem runs even when SetMethod returned early, and then tests the rule
                // that was stored before.
                SetMethod(filterInfo, 1);
                SearchTextItem();
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Checks the field radio and that the locator occurs in the current lines before anything
        /// is stored. A locator missing from the loaded receipt is therefore never saved.
        /// </summary>
        private void SearchMethod2()
        {
            try
            {
                if (CurrentSubjectInt() == (int) FILTER.MAX)
                {
                    if (mShowWindow)
                        MessageBox.Show("필터 항목을 설정 해 주세요");
                    return;
                }

                if (Utils.FindStringPos(m_ListData, tbSearchText2.Text) == -1)
                {
                    if (mShowWindow)
                        MessageBox.Show("문자열 위치를 찾지 못했습니다.");
                    return;
                }

                int indexFilter = GetCurrentReceipt();
                FILTERS filterInfo = m_listFilterInfo[indexFilter];
                SetMethod(filterInfo, 2);
                SearchTextItem();
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Removes each non-empty special string in order 1 to 5, so each one works on the output
        /// of the one before. With specials "[Amount]" and ",", "[Amount] 12,000" becomes " 12000"
        /// and is then trimmed by the callers. If a special is null or str is null, the exception
        /// is logged and the text as processed so far is returned.
        /// </summary>
        private string RemoveSpecials(string str, FILTER_INFO filter)
        {
            string sRtn = str;

            try
            {
                if (filter.special1.Length > 0)
                    sRtn = sRtn.Replace(filter.special1, "");
                if (filter.special2.Length > 0)
                    sRtn = sRtn.Replace(filter.special2, "");
                if (filter.special3.Length > 0)
                    sRtn = sRtn.Replace(filter.special3, "");
                if (filter.special4.Length > 0)
                    sRtn = sRtn.Replace(filter.special4, "");
                if (filter.special5.Length > 0)
                    sRtn = sRtn.Replace(filter.special5, "");
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }

            return sRtn;
        }

        /// <summary>
        /// Returns 0 when neither set radio is checked, so set 1 is the default everywhere this is
        /// used.
        /// </summary>
        private int GetCurrentReceipt()
        {
            int indexFilter = 0;
            try
            {
                if (rdFilterSet1.Checked)
                    indexFilter = 0;
                else if (rdFilterSet2.Checked)
                    indexFilter = 1;
                else
                    indexFilter = 0;
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }

            return indexFilter;
        }

        /// <summary>
        /// Writes every field rule of the selected set to "&lt;filter_name&gt;.ini", one section
        /// per FILTER name, plus a TARGET section. It then posts the whole set with the shop codes
        /// to SetShopFilter. The ini is written first, so a failed post still leaves the local file
        /// saved.
        /// </summary>
        private void SaveFilterProfile()
        {
            try
            {
                int indexFilter = GetCurrentReceipt();
                FILTERS filter = m_listFilterInfo[indexFilter];
                string iniName = filter.filter_name + ".ini";
                string rel_path = Path.Combine(Directory.GetCurrentDirectory(), iniName);
                for (int i = 0; i < filter.FilterList.Count; i++)
                {
                    FILTER_INFO fi = filter.FilterList[i];
                    // The section names are the FILTER enum names, which ReadFilter uses to find
                    // each rule again.
                    string section = fi.subject.ToString();

                    Utils.WritePrivateProfileString(section, "method", fi.method.ToString(), rel_path);
                    Utils.WritePrivateProfileString(section, "searchtext", fi.searchText, rel_path);
                    Utils.WritePrivateProfileString(section, "locator", fi.locator, rel_path);
                    Utils.WritePrivateProfileString(section, "updown", fi.updown, rel_path);
                    Utils.WritePrivateProfileString(section, "lineno", fi.lineNo.ToString(), rel_path);
                    Utils.WritePrivateProfileString(section, "special1", fi.special1, rel_path);
                    Utils.WritePrivateProfileString(section, "special2", fi.special2, rel_path);
                    Utils.WritePrivateProfileString(section, "special3", fi.special3, rel_path);
                    Utils.WritePrivateProfileString(section, "special4", fi.special4, rel_path);
                    Utils.WritePrivateProfileString(section, "special5", fi.special5, rel_path);
                }

                Utils.WritePrivateProfileString("TARGET", "TARGET", filter.target, rel_path);
                // CR is taken from the checkbox, not from filter.CR, so the saved value is
                // whatever the box shows at save time.
                Utils.WritePrivateProfileString("TARGET", "CR", chkCRUse.Checked ? "Y" : "N", rel_path);

                // The server gets the in-memory set, whose CR was last set by SetMethod or
                // ReadFilter and can differ from the CR just written to the ini.
                string postData = JsonConvert.SerializeObject(new FilterData
                {
                    cccode = cccode.ToString(),
                    shop_cd = shopcd.ToString(),
                    Filter = filter
                });

                var buffer = Encoding.UTF8.GetBytes(postData);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Url + "SetShopFilter");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json; ; charset=utf-8 "; 
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                // The server's reply body is read and thrown away. Only a non-OK status, when it
                // does not throw, leads to a message.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader =
                        new StreamReader(httpResponse.GetResponseStream()))
                    {
                        streamReader.ReadToEnd();
                    }
                }
                else
                {
                    if (mShowWindow)
                        MessageBox.Show("서버 통신에 실패 했습니다");
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }
        /// <summary>
        /// Loads a set's rules from its ini with the same keys SaveFilterProfile writes. Missing
        /// keys give method -1, lineNo 0 and empty strings. One StringBuilder is reused, and each
        /// read overwrites its content before the value is copied out.
        /// </summary>
        private void ReadFilter(FILTERS filterinfo)
        {
            try
            {
                string iniName = filterinfo.filter_name + ".ini";
                string rel_path = Path.Combine(Directory.GetCurrentDirectory(), iniName);
                foreach (FILTER_INFO fi in filterinfo.FilterList)
                {
                    StringBuilder sb = new StringBuilder(0xff);
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "method", "-1", sb, sb.Capacity, rel_path);
                    // A method or lineno value that is not a number throws. Reading then stops
                    // with the earlier fields already updated, and target and CR are not read for
                    // this set.
                    fi.method = Convert.ToInt32(sb.ToString());
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "searchtext", "", sb, sb.Capacity, rel_path);
                    fi.searchText = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "locator", "", sb, sb.Capacity, rel_path);
                    fi.locator = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "updown", "", sb, sb.Capacity, rel_path);
                    fi.updown = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "lineno", "0", sb, sb.Capacity, rel_path);
                    fi.lineNo = Convert.ToInt32(sb.ToString());
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "special1", "", sb, sb.Capacity, rel_path);
                    fi.special1 = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "special2", "", sb, sb.Capacity, rel_path);
                    fi.special2 = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "special3", "", sb, sb.Capacity, rel_path);
                    fi.special3 = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "special4", "", sb, sb.Capacity, rel_path);
                    fi.special4 = sb.ToString();
                    Utils.GetPrivateProfileString(fi.subject.ToString(), "special5", "", sb, sb.Capacity, rel_path);
                    fi.special5 = sb.ToString();
                }

                StringBuilder sb2 = new StringBuilder(0xff);
                Utils.GetPrivateProfileString("TARGET", "TARGET", "", sb2, sb2.Capacity, rel_path);
                filterinfo.target = sb2.ToString();

                // A 5-character buffer is enough for the "Y" or "N" that SaveFilterProfile writes.
                StringBuilder sb3 = new StringBuilder(5);
                Utils.GetPrivateProfileString("TARGET", "CR", "N", sb3, sb3.Capacity, rel_path);
                filterinfo.CR = sb3.ToString();
                
                // Setting Checked from code does not raise Click, so loading a set does not clear
                // the buffers the way a user click on the box does. When both sets are read, set
                // 2's CR ends up on the checkbox.
                this.Invoke(new MethodInvoker(() =>
                {
                    if (filterinfo.CR.Equals("Y"))
                    {
                        chkCRUse.Checked = true;
                    }
                    else
                    {
                        chkCRUse.Checked = false;
                    }
                }));
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }
        /// <summary>
        /// index -1 reloads both sets; any other value reloads only that slot of m_listFilterInfo.
        /// </summary>
        private void ReadFilterProfile(int index = -1)
        {
            try
            {
                if (index == -1)
                {
                    foreach (FILTERS filterinfo in m_listFilterInfo)
                    {
                        ReadFilter(filterinfo);
                    }
                }
                else
                {
                    ReadFilter(m_listFilterInfo[index]);
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// WM_COPYDATA is acted on only for the shop-info tag, and its lpData is marshalled back as
        /// an ANSI string. Every message, handled or not, still goes on to the base form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT cd = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                switch ((int)cd.dwData)
                {
                    case COPY_DATA_INIT_SHOP_DATA:
                        InitShopInfo(cd.lpData);
                        break;
                }
            }
            else if (m.Msg == UM_AUTO_RECEIPT_FILTER_SETTING)
            {
                // This only sets the flag. The window itself appears through Form1_Activated on
                // its next activation.
                mShowWindow = true;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Posts the raw receipt to SetPortData and receives the parsed fields. They go to the
        /// caller window as Korean-keyed JSON and, when an address is present, over the mailslot as
        /// well. Both are sent whatever mShowWindow and SyncType are.
        /// </summary>
        private void SendPortData(byte[] bytes)
        {
            try
            {
                // Each byte is written as a decimal number followed by a space, so {0x41, 0x0D}
                // becomes "65 13 ". The capacity is only an initial size.
                StringBuilder sb = new StringBuilder(bytes.Length);
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.AppendFormat("{0} ", bytes[i]);
                }

                string json = JsonConvert.SerializeObject(new PortData()
                {
                    cccode = cccode.ToString(),
                    shop_cd = shopcd.ToString(),
                    data = sb.ToString()
                });

                var buffer = Encoding.UTF8.GetBytes(json);
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(Url + "SetPortData");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        var response = streamReader.ReadToEnd();
                        if(mShowWindow)
                            this.BringToFront();

                        using (var sr = new StringReader(response))
                        {
                            using (var jtr = new JsonTextReader(sr))
                            {
                                var jser = new JsonSerializer();
                                // The server names each field by a string index from "0" to "8",
                                // not by the FILTER names used locally.
                                List<SEARCH_RESULT> results = jser.Deserialize<List<SEARCH_RESULT>>(jtr);
                                if (results != null)
                                {
                                    JObject jo = new JObject();
                                    foreach (var result in results)
                                    {
                                        string subject = "";
                                        switch (result.subject)
                                        {
                                            case "0":
                                                subject = "주소";
                                                break;
                                            case "1":
                                                subject = "주문금액";
                                                break;
                                            case "2":
                                                subject = "상세주소";
                                                break;
                                            case "3":
                                                subject = "메모";
                                                break;
                                            case "4":
                                                subject = "고객 전화번호";
                                                break;
                                            case "5":
                                                subject = "결제방법";
                                                break;
                                            case "6":
                                                subject = "배달팁";
                                                break;
                                            case "7":
                                                subject = "접수처";
                                                break;
                                            case "8":
                                                subject = "접수번호";
                                                break;
                                        }

                                        // JObject.Add throws when a key already exists. A repeated
                                        // subject, or two subjects outside the switch (both mapped
                                        // to ""), therefore ends the method in the catch with
                                        // nothing sent.
                                        jo.Add(subject, result.value);
                                    }

                                    if (jo.Count > 0)
                                    {
                                        byte[] abyte = Encoding.Default.GetBytes(jo.ToString());

                                        // Unlike the local path, this send does not check
                                        // mShowWindow, so results also go out while the settings
                                        // window is open.
                                        COPYDATASTRUCT cd = new COPYDATASTRUCT();
                                        cd.dwData = (IntPtr) COPY_DATA_RECV_ADDRESS_DATA;
                                        cd.cbData = abyte.Length + 1;
                                        cd.lpData = jo.ToString();
                                        UIntPtr response2;
                                        Utils.SendMessageTimeout(hwndCaller, WM_COPYDATA, this.Handle, ref cd,
                                            Utils.SendMessageTimeoutFlags.SMTO_NORMAL, 5000, out response2);
                                    }

                                    // The same values again as a typed record, for the mailslot
                                    // message.
                                    Mailslot.SERIAL_RECEIPT_JSON_TYPE jo2 = new Mailslot.SERIAL_RECEIPT_JSON_TYPE();
                                    foreach (var result in results)
                                    {
                                        switch (result.subject)
                                        {
                                            case "0":
                                                jo2.address = result.value;
                                                break;
                                            case "1":
                                                jo2.amount = result.value;
                                                break;
                                            case "2":
                                                jo2.detail = result.value;
                                                break;
                                            case "3":
                                                jo2.memo = result.value;
                                                break;
                                            case "4":
                                                jo2.telno = result.value;
                                                break;
                                            case "5":
                                                jo2.pay_method = result.value;
                                                break;
                                            case "6":
                                                jo2.tip = result.value;
                                                break;
                                            case "7":
                                                jo2.order_from = result.value;
                                                break;
                                            case "8":
                                                jo2.order_id = result.value;
                                                break;
                                        }
                                    }

                                    // data holds jo2 already serialized, so the receipt arrives as
                                    // a JSON string inside the outer JSON.
                                    Mailslot.SERIAL_PORT_JSON_TYPE jo3 = new Mailslot.SERIAL_PORT_JSON_TYPE
                                    {
                                        type = "RECEIPT",
                                        data = JsonConvert.SerializeObject(jo2),
                                        code = "0",
                                        message = "Need Make Order",
                                        protocol = Mailslot.PROTOCOL.SERIAL_PORT_DATA
                                    };

                                    
                                    // Only receipts with a non-empty address produce a mailslot
                                    // message.
                                    if(jo2.address.Length > 0)
                                    {
                                        SendMessageToSyncApp(JsonConvert.SerializeObject(jo3));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
                return;
            }
        }

        /// <summary>
        /// Returns the first checked field radio, tested in the order shown, or FILTER.MAX when
        /// none is checked. Callers use the enum's integer value as the FilterList index, so
        /// FilterList must be ordered like FILTER.
        /// </summary>
        private FILTER CurrentSubject()
        {
            try
            {
                if (rbAddr.Checked)
                    return FILTER.ADDR;
                if (rbAmount.Checked)
                    return FILTER.AMOUNT;
                if (rbAddrDetail.Checked)
                    return FILTER.ADDR_DETAIL;
                if (rbMemo.Checked)
                    return FILTER.MEMO;
                if (rbCustTelno.Checked)
                    return FILTER.TELNO;
                if (rdPayMethod.Checked)
                    return FILTER.PAY_METHOD;

                return FILTER.MAX;
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
                return FILTER.MAX;
            }
        }

        private int CurrentSubjectInt()
        {
            return (int)CurrentSubject();
        }

        #region EVENT

        /// <summary>
        /// The caller search is delayed 500 ms by a one-shot timer and runs on the UI thread when
        /// it fires. GetPortPassSetting runs at once, before that.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 500; //0.5초 지연 후 가맹점을 찾는다
            timer.Tick += (s, ex) =>
            {
                System.Windows.Forms.Timer t = s as System.Windows.Forms.Timer;
                t.Stop();
                
                // Only the first process with the first name is used. Its MainWindowHandle can be
                // zero, and then the search falls through to the fallback names below.
                Process[] processes = Process.GetProcessesByName("FoodShop");
                if (processes.Length > 0)
                {
                    hwndCaller = processes[0].MainWindowHandle;
                }

                if (hwndCaller == IntPtr.Zero)
                {
                    // The three loops run one after another and each overwrites hwndCaller on a
                    // match. A later name therefore takes precedence over an earlier one.
                    Process[] newProcesses = Process.GetProcesses();
                    foreach (var p in newProcesses)
                    {
                        if (p.ProcessName.Equals("AsUThink"))
                        {
                            if (p.MainWindowHandle != IntPtr.Zero)
                            {
                                hwndCaller = p.MainWindowHandle;
                                break;
                            }
                        }
                    }

                    foreach (var p in newProcesses)
                    {
                        if (p.ProcessName.Equals("ThinkPOS"))
                        {
                            if (p.MainWindowHandle != IntPtr.Zero)
                            {
                                hwndCaller = p.MainWindowHandle;
                                break;
                            }
                        }
                    }

                    foreach (var p in newProcesses)
                    {
                        if (p.ProcessName.Equals("ThinkPOS.vshost"))
                        {
                            if (p.MainWindowHandle != IntPtr.Zero)
                            {
                                hwndCaller = p.MainWindowHandle;
                                break;
                            }
                        }
                    }

                    // Without a caller, results would have nowhere to go, so the form closes.
                    if (hwndCaller == IntPtr.Zero)
                    {
                        MessageBox.Show("배달대행 가맹점 프로그램을 찾을 수 없습니다.");
                        this.Close();
                        return;
                    }

                    // The server is created with this form's handle and started before the event
                    // handler is attached.
                    SyncType = SYNC_APP_TYPE.APP_NEW;
                    slotServer = new MailslotServer(this.Handle, Mailslot.MAILSLOT_SERVER_NAME_RECEIPT);
                    slotServer.StartServer();
                    //Mailslot Received Event
                    slotServer.MAILSLOTEventHandler += (from, data) =>
                    {
                        // Only MAILSLOT_EventArgs payloads are handled; anything else is ignored.
                        MailslotServer.MAILSLOT_EventArgs msea = data as MailslotServer.MAILSLOT_EventArgs;
                        if(msea != null)
                        {
                            //mailslot data 정보 받았을 때
                            if (msea.protocol == Mailslot.PROTOCOL.SHOP_INFO)
                            {
                                if (msea.data.Length > 0)
                                {
                                    InitShopInfo(msea.data);
                                }
                                else
                                {
                                    MessageBox.Show("신버전 가맹점 프로그램 연동에 실패 했습니다");
                                }
                            }
                            else if (msea.protocol == Mailslot.PROTOCOL.SHOW)
                            {
                                //창을 활성화 시킴
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    // Sets the flag and shows the window in one step, unlike
                                    // WndProc, which only sets the flag.
                                    mShowWindow = true;
                                    this.TopMost = true;
                                    this.ShowInTaskbar = true;
                                    Utils.ShowWindow(this.Handle, SW_SHOW);
                                    Utils.SetForegroundWindow(this.Handle);
                                }));
                            }
                            else if (msea.protocol == Mailslot.PROTOCOL.CLOSING)
                            {
                                //창을 닫음
                                this.Invoke(new MethodInvoker(()=>
                                {
                                    this.Close();
                                }));
                            }
                        }
                    };
                    // Announces to the caller over its mailslot that this program is open, with no
                    // data attached.
                    Mailslot.SERIAL_PORT_JSON_TYPE jo = new Mailslot.SERIAL_PORT_JSON_TYPE
                    {
                        code = "1",
                        message = "OPENED",
                        type = "RECEIPT",
                        protocol = Mailslot.PROTOCOL.OPEN,
                        data = null
                    };

                    SendMessageToSyncApp(JsonConvert.SerializeObject(jo));
                }
                else
                {
                    // The form's handle goes in wParam. The shop info then comes back as
                    // WM_COPYDATA tagged COPY_DATA_INIT_SHOP_DATA and is handled in WndProc.
                    SyncType = SYNC_APP_TYPE.APP_OLD;
                    Utils.SendMessage(hwndCaller, UM_AUTO_RECEIPT_OPENED, this.Handle, new IntPtr());
                }
            };
            timer.Start();
            
            GetPortPassSetting();
        }

        /// <summary>
        /// Releases the port and stops the mailslot server. The close is never cancelled.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopSniff();
            if(slotServer != null)
                slotServer.StopServer();
        }

        /// <summary>
        /// Hides the window again on every activation unless mShowWindow is set, which keeps the
        /// form out of view and off the taskbar while it works.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            if (!mShowWindow)
            {
                Utils.ShowWindow(this.Handle, SW_HIDE);
                this.ShowInTaskbar = false;
            }
            else
            {
                Utils.ShowWindow(this.Handle, SW_SHOW);
                this.ShowInTaskbar = true;
            }
        }

        #endregion

        #region AxSniffer

        /// <summary>
        /// Buffers each captured write and restarts the quiet timer, so the receipt is handled only
        /// after writes stop for the full interval.
        /// </summary>
        private void axSerialPortMonitorAx1_OnWrite(object sender, AxspsnifferLib._ISerialPortMonitorAxEvents_OnWriteEvent e)
        {
            try
            {
                //잡힌 바이트를 파일로 저장한다
                System.Array data = (System.Array)e.data;
                byte[] buffer = data as byte[];

                if (buffer != null)
                {
                    m_Listbyte.Add(buffer);
                    if (this.mSerialPortDataEnd != null)
                    {
                        this.mSerialPortDataEnd.Stop();
                        // Removing and then adding the same handler keeps exactly one
                        // subscription, because removing a handler that is not attached does
                        // nothing. The tick then runs once per quiet period, however many chunks
                        // arrived.
                        this.mSerialPortDataEnd.Tick -= new EventHandler(this.mSerialPortDataEnd_Tick);
                        this.mSerialPortDataEnd.Tick += new EventHandler(this.mSerialPortDataEnd_Tick);
                        this.mSerialPortDataEnd.Start();
                    }
                }

                // The count grows by every chunk's length, and the tick handler sizes its joined
                // array from it.
                this.iSent += data.GetLength(0);
            }
            catch (Exception ex)
            {
                LogManager lm = new LogManager();
                lm.writeLine(ex.ToString());
            }
        }

        private void axSerialPortMonitorAx1_OnDTR(object sender, AxspsnifferLib._ISerialPortMonitorAxEvents_OnDTREvent e)
        {
        }

        private void axSerialPortMonitorAx1_OnDSR(object sender, AxspsnifferLib._ISerialPortMonitorAxEvents_OnDSREvent e)
        {
        }

        #endregion

        #region Button

        private void btnStart_Click(object sender, System.EventArgs e)
        {
            StartSniff();
        }

        private void btnStop_Click(object sender, System.EventArgs e)
        {
            StopSniff();
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            SearchMethod1();
        }

        private void button4_Click(object sender, System.EventArgs e)
        {
            SearchMethod2();
        }

        /// <summary>
        /// Replays the bytes saved by the tick handler. The lines are appended to whatever
        /// m_ListData already holds, and the bytes are posted to the server even when server use is
        /// off.
        /// </summary>
        private void button5_Click(object sender, System.EventArgs e)
        {
            //영수증 조각을 테스트함
            byte[] binArray = Utils.ReadAllIncommingBytes();
            MakeCharsToStringList(Utils.ConvertSpecialChars(binArray, true));
            SendPortData(binArray);
        }

        /// <summary>
        /// Saving needs a selected set and a target text. Otherwise the click does nothing, without
        /// a message.
        /// </summary>
        private void button6_Click(object sender, System.EventArgs e)
        {
            if (!rdFilterSet1.Checked && !rdFilterSet2.Checked)
            {
                return;
            }

            if (tbTarget.Text.Length <= 0)
            {
                return;
            }

            SaveFilterProfile();
        }

        /// <summary>
        /// Reloads both sets from their ini files, replacing unsaved edits and any filters loaded
        /// from the server. It then runs every set over the current lines; values appear only as
        /// message boxes.
        /// </summary>
        private void button7_Click(object sender, System.EventArgs e)
        {
            ReadFilterProfile();
            SearchTextAll();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            GetServerFilter();
        }

        private void InitControl()
        {
            try
            {
                tbTarget.Text = "";
                tbSearchText.Text = "";
                tbSearchText2.Text = "";
                tbLineno.Text = "";
                tbSpecial1.Text = "";
                tbSpecial2.Text = "";
                tbSpecial3.Text = "";
                tbSpecial4.Text = "";
                tbSpecial5.Text = "";
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
                return;
            }
        }

        /// <summary>
        /// indexFilter picks the field (subject index) from the current filter set's index. Only the
        /// target and CR of filterNo are shown here.
        /// </summary>
        private FILTER_INFO ReadSubjectFromFilter(int filterNo)
        {
            int indexFilter = GetCurrentReceipt();
            FILTERS filter = m_listFilterInfo[filterNo];
            tbTarget.Text = filter.target;
            // A set from the server can arrive with a null CR, which is stored back as "N" here.
            if (filter.CR == null) filter.CR = "N";
            chkCRUse.Checked = filter.CR.Equals("Y");
            return m_listFilterInfo[filterNo].FilterList[indexFilter];
        }
        #endregion

        #region RadioButton

        /// <summary>
        /// Shared by both set radios, whose Tag "0" or "1" gives the set index. The address field
        /// radio is then checked and clicked, so rbAddr_Click loads that field's rule into the
        /// controls.
        /// </summary>
        private void rdFilterSet1_Click(object sender, System.EventArgs e)
        {
            try
            {
                RadioButton rbut = sender as RadioButton;
                if (rbut != null)
                {
                    rbAddr.Checked = true;
                    // A missing or non-numeric Tag throws here; the error is logged and shown
                    // while the window is visible.
                    ReadSubjectFromFilter(Convert.ToInt32(rbut.Tag.ToString()));
                    rbAddr.PerformClick();
                }
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
                if (mShowWindow)
                    MessageBox.Show(exp.ToString());
            }
        }

        /// <summary>
        /// Shared by all six field radios. It reads whichever radio is checked rather than the
        /// sender, then shows that field's rule of the selected set.
        /// </summary>
        private void rbAddr_Click(object sender, System.EventArgs e)
        {
            if (sender is RadioButton)
            {
                int indexFilterItem = CurrentSubjectInt();
                int indexFilter = GetCurrentReceipt();
                FILTER_INFO fi = m_listFilterInfo[indexFilter].FilterList[indexFilterItem];
                SetFilterInfoToControl(fi);
            }
        }

        private void SetFilterInfoToControl(FILTER_INFO fi)
        {
            tbSearchText.Text = fi.searchText;
            tbSearchText2.Text = fi.locator;
            tbLineno.Text = fi.lineNo.ToString();
            // Any updown other than "d", including "", shows as Up. Saving such a rule without
            // changes stores "u", which then counts upward.
            if (fi.updown.Equals("d"))
                rbDown.Checked = true;
            else
                rbUp.Checked = true;
            
            tbSpecial1.Text = fi.special1;
            tbSpecial2.Text = fi.special2;
            tbSpecial3.Text = fi.special3;
            tbSpecial4.Text = fi.special4;
            tbSpecial5.Text = fi.special5;
        }

        #endregion

        /// <summary>
        /// Resets the byte count, the chunks and the lines together, so the next receipt starts
        /// empty.
        /// </summary>
        private void btnClearBuffer_Click(object sender, EventArgs e)
        {
            try
            {
                iSent = 0;
                if (m_ListData != null)
                    m_ListData.Clear();
                if (m_Listbyte != null)
                    m_Listbyte.Clear();
                richTextBox1.Text = "";
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// Copies a server set into a fixed slot but keeps the slot's own name. FilterList is taken
        /// by reference, not copied. A set without rules leaves the slot as GetServerFilter freshly
        /// created it.
        /// </summary>
        private void GetFilterInfoToLocalFilter(int indexOfFilter, FILTERS filter)
        {
            if (filter.FilterList != null)
            {
                m_listFilterInfo[indexOfFilter].CR = filter.CR == null ? "N" : filter.CR;
                m_listFilterInfo[indexOfFilter].serial_data = filter.serial_data;
                m_listFilterInfo[indexOfFilter].target = filter.target;
                m_listFilterInfo[indexOfFilter].FilterList = filter.FilterList;
            }
            else
            {
                if(mShowWindow)
                    switch (filter.filter_name)
                    {
                        case "filter":
                            MessageBox.Show("필터 1 정보가 설정되지 않았습니다. 필터 설정이 필요합니다");
                            break;
                        case "filter2":
                            MessageBox.Show("필터 2 정보가 설정되지 않았습니다. 필터 설정이 필요합니다");
                            break;
                    }
            }
        }
        private void GetServerFilter()
        {
            try
            {
                // The same PortData shape as the other requests, with data null, so only the shop
                // codes identify the request.
                string json = JsonConvert.SerializeObject(new PortData()
                {
                    cccode = cccode.ToString(),
                    shop_cd = shopcd.ToString(),
                    data = null
                });
                var buffer = Encoding.UTF8.GetBytes(json);
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(Url + "GetShopFilter");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        using (var sr = new StringReader(streamReader.ReadToEnd()))
                        {
                            using (var jtr = new JsonTextReader(sr))
                            {
                                var jser = new JsonSerializer();
                                List<FILTERS> filters = jser.Deserialize<List<FILTERS>>(jtr);
                                if (filters != null)
                                {
                                    // Both slots are rebuilt before copying. A set the server does
                                    // not return is left fresh instead of keeping its earlier
                                    // rules.
                                    m_listFilterInfo.Clear();
                                    m_listFilterInfo.Add(new FILTERS("filter"));
                                    m_listFilterInfo.Add(new FILTERS("filter2"));
                                    // Names other than "filter" and "filter2" are ignored, and a
                                    // repeated name lets its later entry overwrite the slot.
                                    if (filters.Count > 0)
                                    {
                                        foreach (var filter in filters)
                                        {
                                            switch (filter.filter_name)
                                            {
                                                case "filter":
                                                    GetFilterInfoToLocalFilter(0, filter);
                                                    break;
                                                case "filter2":
                                                    GetFilterInfoToLocalFilter(1, filter);
                                                    break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if(mShowWindow)
                                        MessageBox.Show("서버에 등록 된 필터 정보가 없습니다." + Environment.NewLine + "서버사용 체크를 해제 후 필터 설정 해 주시기 바랍니다");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Turning server use on loads the sets from the server; turning it off reloads them from
        /// the ini files. Either way the choice is saved and set 1 is clicked to refresh the
        /// controls. Receipts in server mode are still parsed by the server from raw bytes.
        /// </summary>
        private void chkUseServer_Click(object sender, EventArgs e)
        {
            try
            {
                if ((sender as CheckBox).Checked)
                    GetServerFilter();
                else
                    ReadFilterProfile();
                
                SaveUseServerInfo();
                rdFilterSet1.PerformClick();
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// Stores "Y" or "N" under the SERVER key, which GetUseServerInfo reads at startup.
        /// </summary>
        private void SaveUseServerInfo()
        {
            try
            {
                string iniName = "FoodShop.ini";
                string rel_path = Path.Combine(Directory.GetCurrentDirectory(), iniName);
                Utils.WritePrivateProfileString("설정", "SERVER", chkUseServer.Checked ? "Y" : "N", rel_path);
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// Only an exact "Y" turns the checkbox on. Setting Checked from code does not raise Click,
        /// so at startup the filters stay as ReadFilterProfile loaded them from the ini files.
        /// </summary>
        private void GetUseServerInfo()
        {
            try
            {
                string iniName = "FoodShop.ini";
                string rel_path = Path.Combine(Directory.GetCurrentDirectory(), iniName);
                StringBuilder sb3 = new StringBuilder(5);
                Utils.GetPrivateProfileString("설정", "SERVER", "N", sb3, sb3.Capacity, rel_path);

                this.Invoke(new MethodInvoker(() =>
                {
                    if (sb3.ToString().Equals("Y"))
                    {
                        chkUseServer.Checked = true;
                    }
                    else
                    {
                        chkUseServer.Checked = false;
                    }
                }));
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// Clears the buffers so the next receipt is split under the new CR setting, with no lines
        /// left from the old one.
        /// </summary>
        private void chkCRUse_Click(object sender, EventArgs e)
        {
            btnClearBuffer.PerformClick();
        }

        /// <summary>
        /// Asks the server to enable the selected preset by sending "Y|&lt;preset&gt;" as data. A
        /// message is shown only when result_code is "0".
        /// </summary>
        private void btnUseBaemin_Click(object sender, EventArgs e)
        {
            string presetName = GetPresetName(cbPreset.SelectedIndex);
            if (presetName.Length < 1)
            {
                // A box with only an OK button returns OK, so an unselected preset always ends the
                // method here.
                if (MessageBox.Show("미리 정의 된 영수증이 선택 되지 않았습니다. 사용하실 영수증을 선택해 주세요", "영수증 선택", MessageBoxButtons.OK) == DialogResult.OK)
                {
                    return;
                }
            }

            try
            {
                string setPreset = JsonConvert.SerializeObject(new PortData()
                {
                    cccode = cccode.ToString(),
                    shop_cd = shopcd.ToString(),
                    data = "Y|" + presetName
                });
                var buffer = Encoding.UTF8.GetBytes(setPreset);
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(Url + "SetPreset");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        using (var sr = new StringReader(streamReader.ReadToEnd()))
                        {
                            using (var jtr = new JsonTextReader(sr))
                            {
                                var jser = new JsonSerializer();
                                RESULT results = jser.Deserialize<RESULT>(jtr);
                                if (results != null)
                                {
                                    if(results.result_code.Equals("0"))
                                        MessageBox.Show(results.result_msg);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Hides the form instead of closing it. Clearing mShowWindow brings back the buffer reset
        /// after each receipt and the sending of local results.
        /// </summary>
        private void btnCloseForm_Click(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(()=>
            {
                this.TopMost = false;
                Utils.ShowWindow(this.Handle, SW_HIDE);
                this.ShowInTaskbar = false;
                mShowWindow = false;
            }));
        }

        /// <summary>
        /// Maps the combo box's selected index to a preset key. The placeholder at 0, no selection
        /// (-1) and any index not listed give "", which both preset buttons treat as nothing
        /// chosen.
        /// </summary>
        private string GetPresetName(int comboboxIndex)
        {
            string presetName = "";
            try
            {
                switch (cbPreset.SelectedIndex)
                {
                    case 1:
                        presetName = "Preset1";
                        break;
                    case 2:
                        presetName = "PresetLotte";
                        break;
                    case 3:
                        presetName = "PresetFoodTech";
                        break;
                    case 4:
                        presetName = "PresetKyochon";
                        break;
                    case 5:
                        presetName = "PresetYoGiYoPC";
                        break;
                    default:
                        return "";
                }
            }
            catch (Exception exp)
            {
                LogManager logMngr = new LogManager();
                logMngr.writeLine(exp.ToString());
            }
            return presetName;
        }
        /// <summary>
        /// Same request as the enable button, but with "N|&lt;preset&gt;" as data. An unexpected
        /// exception is only logged here, not shown.
        /// </summary>
        private void btnRemoveBaemin_Click(object sender, EventArgs e)
        {
            string presetName = GetPresetName(cbPreset.SelectedIndex);
            if (presetName.Length < 1)
            {
                if (MessageBox.Show("미리 정의 된 영수증이 선택 되지 않았습니다. 사용하실 영수증을 선택해 주세요", "영수증 선택", MessageBoxButtons.OK) == DialogResult.OK)
                {
                    return;
                }
            }

            try
            {
                string setPreset = JsonConvert.SerializeObject(new PortData()
                {
                    cccode = cccode.ToString(),
                    shop_cd = shopcd.ToString(),
                    data = "N|" + presetName
                });
                var buffer = Encoding.UTF8.GetBytes(setPreset);
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(Url + "SetPreset");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.ContentLength = buffer.Length;
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }

                var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                if (httpResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        using (var sr = new StringReader(streamReader.ReadToEnd()))
                        {
                            using (var jtr = new JsonTextReader(sr))
                            {
                                var jser = new JsonSerializer();
                                RESULT results = jser.Deserialize<RESULT>(jtr);
                                if (results != null && results.result_code.Equals("0"))
                                    MessageBox.Show(results.result_msg);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// A modal dialog for the port pass settings. The values used by the tick handler are the
        /// ones GetPortPassSetting read when Form1_Load ran.
        /// </summary>
        private void btnPassThrough_Click(object sender, EventArgs e)
        {
            var frmPortPass = new FormPortPass();
            frmPortPass.ShowDialog();
        }

        private void GetPortPassSetting()
        {
            try
            {
                string iniName = "FoodShop.ini";
                string rel_path = Path.Combine(Directory.GetCurrentDirectory(), iniName);
                // A capacity of 2 leaves room for one character and the terminator, which fits
                // "U", "L" or "N".
                StringBuilder sb2 = new StringBuilder(2);
                Utils.GetPrivateProfileString("설정", "PortPass", "N", sb2, sb2.Capacity, rel_path);

                // sb3 and sb4 use StringBuilder's default capacity of 16, and that is the size
                // passed for the port name and number.
                StringBuilder sb3 = new StringBuilder();
                Utils.GetPrivateProfileString("설정", "PortPassPortName", "", sb3, sb3.Capacity, rel_path);

                StringBuilder sb4 = new StringBuilder();
                Utils.GetPrivateProfileString("설정", "PortPassPort", "", sb4, sb4.Capacity, rel_path);

                PortPass = sb2.ToString();
                PortPassName = sb3.ToString();
                try
                {
                    // An empty or non-numeric number keeps PortPassNo at its 9600 default.
                    PortPassNo = Convert.ToInt32(sb4.ToString());
                }
                catch (Exception)
                {
                    //숫자형태가 아니면 기본값으로 셋팅함
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Writes "New" or "Old" under the current user's key, creating the key when missing. It
        /// then reads the value back to decide which message to show.
        /// </summary>
        private void SetSyncToShopRegistry(bool value)
        {
            try
            {
                string registrySubKey = @"Software\csISSniff";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registrySubKey, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(registrySubKey);
                }

                key.SetValue("NewVersionShop", value ? "New" : "Old");
                if (!(key.GetValue("NewVersionShop") is string))
                {
                    MessageBox.Show("정보가 저장 되지 않았습니다. 권한 문제 또는 윈도우 사용자 권한을 상승 시켜 주시기 바랍니다");
                }
                else
                {
                    MessageBox.Show("가맹점 신버전과 연동 됩니다.");
                }
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        /// <summary>
        /// Returns true only when the stored value is the string "New". A missing value, a
        /// non-string value or an exception gives false. The key is opened writable and created if
        /// missing even though it is only read.
        /// </summary>
        private bool GetSyncToShopRegistry()
        {
            try
            {
                string registrySubKey = @"Software\csISSniff";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registrySubKey, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(registrySubKey);
                }

                if (!(key.GetValue("NewVersionShop") is string))
                {
                    return false;
                }
                else
                {
                    return key.GetValue("NewVersionShop").Equals("New");
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Opens a new client for each message to the caller's mailslot name and disposes it
        /// afterward. Failures are logged and not reported to the caller.
        /// </summary>
        private void SendMessageToSyncApp(string msg)
        {
            try
            {
                using (MailslotClient client = new MailslotClient())
                {
                    client.CreateHandle(Mailslot.MAILSLOT_SERVER_NAME_FOODSHOP);
                    client.SendMessage(msg);
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }

        /// <summary>
        /// Parses shop info as JSON, puts the port and codes into place on the form's thread, then
        /// reloads the filters and the server flag and starts capture. StartSniff reads tbComport,
        /// so the Invoke has to finish before it runs. A missing ShopInfo object throws and is
        /// logged, and capture does not start.
        /// </summary>
        private void InitShopInfo(string info)
        {
            try
            {
                using (var sr = new StringReader(info))
                {
                    using (var jtr = new JsonTextReader(sr))
                    {
                        var jser = new JsonSerializer();
                        InitShop shop = jser.Deserialize<InitShop>(jtr);
                        if (shop == null)
                        {
                            if(mShowWindow)
                                MessageBox.Show("포트 정보를 수신하지 못 했습니다. 가맹점 프로그램에서 포트 정보를 확인 해 주세요.");
                        }
                        else
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                tbComport.Text = shop.ShopInfo.port;
                                cccode = shop.ShopInfo.cccode;
                                shopcd = shop.ShopInfo.shop_cd;
                            }));
                            ReadFilterProfile();
                            GetUseServerInfo();
                            StartSniff();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager lm = new LogManager();
                lm.writeLine(e.ToString());
            }
        }
    }
}
