/*
 * Covers one job of the program per test. Each test builds a Harness, drives Form1 the way the
 * shop program, the POS or the user would, and checks Form1's fields and controls, recorded
 * message boxes, ini files, the Win32 log and the receipt API server. Capture tests share one
 * path: SendShopInfo starts the monitor on a port file, a filter set is saved, Print appends a
 * receipt, and Pump waits for the JSON to reach the shop window. Tests that go through mail slots
 * register their own servers and remove them in finally blocks so nothing outlives the test.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AxspsnifferLib;
using cssnf.Slots;
using Newtonsoft.Json;
using Xunit;

namespace cssnf.Tests
{
    /// <summary>
    /// One test a job of the program (shared/NOTES.md), through Form1 as the program joins it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Runs the program's entry point on the test thread. Main returns only when its message
        /// loop ends, and the harness's box timer records the not-found box inside that loop.
        /// </summary>
        [Fact]
        public void Start_WithoutShopProgram_ShowsNotFoundAndCloses()
        {
            using (var h = new Harness())
            {
                Form1 started = null;
                bool stillOpen = false;
                // A Forms timer, since System.Threading isn't imported, so it ticks inside Main's
                // message loop.
                var watch = new Timer { Interval = 20 };
                DateTime giveUp = DateTime.Now.AddSeconds(8);
                watch.Tick += (s, e) =>
                {
                    started = started ?? Application.OpenForms.OfType<Form1>().FirstOrDefault();
                    // A Form1 still open after 8 seconds is recorded and closed, so Main returns
                    // and the test fails instead of hanging.
                    if (DateTime.Now > giveUp && started != null && !started.IsDisposed)
                    {
                        stillOpen = true;
                        started.Close();
                    }
                };
                watch.Start();
                typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
                watch.Stop();

                Assert.True(h.HasBox("배달대행 가맹점 프로그램을 찾을 수 없습니다."));
                Assert.False(stillOpen);
            }
        }

        [Fact]
        public void OldInterface_OpenedThenShopInfoStartsCaptureWithIniFilters()
        {
            using (var h = new Harness())
            {
                // Filter and server settings are written before Form1_Load, so the shop info that
                // follows has to pick them up from the ini files.
                Utils.WritePrivateProfileString("TARGET", "TARGET", "[주문서]", Path.Combine(h.Dir, "filter.ini"));
                Utils.WritePrivateProfileString("설정", "SERVER", "Y", Path.Combine(h.Dir, "FoodShop.ini"));
                // With this window handle set, Form1_Load sends its message there; the Win32 log
                // shows it with the same handle.
                h.Set("hwndCaller", new IntPtr(0x1234));
                h.Click("Form1_Load");
                Assert.True(h.Pump(() => h.StubLog().Contains("SendMessage hwnd=0x1234 msg=0x466")));

                // Only after the shop info does the port text, cccode and a running monitor
                // appear.
                h.SendShopInfo();

                Assert.Equal("COM3", h.Get<TextBox>("tbComport").Text);
                Assert.Equal("C001", h.Get<string>("cccode"));
                Assert.True(h.Get<AxSerialPortMonitorAx>("axSerialPortMonitorAx1").IsSniffed);
                Assert.Equal("[주문서]", h.Filters[0].target);
                Assert.True(h.Get<CheckBox>("chkUseServer").Checked);

                // Sent straight to WndProc with lParam zero; Form1 then counts as showing its
                // settings window.
                h.Send(Harness.UM_AUTO_RECEIPT_FILTER_SETTING, IntPtr.Zero);
                Assert.True(h.Get<bool>("mShowWindow"));
            }
        }

        [Fact]
        public void NewInterface_MailslotShopInfoShowAndClosing()
        {
            using (var h = new Harness())
            {
                // The handler that Form1_Load hands to its MailslotServer once a new shop program is found.
                MethodInfo handler = typeof(Form1).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.Name.StartsWith("<Form1_Load>") && m.GetParameters().Length == 2)
                    .OrderBy(m => m.Name).ElementAt(1);
                // The server gets Form1's handle and the receipt slot name, as Form1_Load would
                // give it.
                var server = new MailslotServer(h.Form.Handle, Mailslot.MAILSLOT_SERVER_NAME_RECEIPT);
                FieldInfo slotServer = typeof(Form1).GetField("slotServer", BindingFlags.NonPublic | BindingFlags.Static);
                // Form1 looks for its server in this static field. A static outlives the form, so
                // finally sets it back to null for later tests.
                slotServer.SetValue(null, server);
                server.StartServer();
                // The delegate is bound to h.Form, so the handler runs as that form's method.
                server.MAILSLOTEventHandler += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), h.Form, handler);
                // Created before SHOP_INFO, since the monitor can't start on a missing file.
                File.WriteAllBytes(Path.Combine(h.Dir, "COM4"), new byte[0]);
                try
                {
                    SendToSlot(Mailslot.PROTOCOL.SHOP_INFO, "{\"ShopInfo\":{\"port\":\"COM4\",\"cccode\":\"C001\",\"shop_cd\":\"S01\"}}");
                    // Mail slot messages arrive asynchronously, so every step waits with Pump.
                    Assert.True(h.Pump(() => h.Get<AxSerialPortMonitorAx>("axSerialPortMonitorAx1").IsSniffed));
                    Assert.Equal("COM4", h.Get<TextBox>("tbComport").Text);

                    SendToSlot(Mailslot.PROTOCOL.SHOW, "");
                    Assert.True(h.Pump(() => h.Get<bool>("mShowWindow")));

                    SendToSlot(Mailslot.PROTOCOL.CLOSING, "");
                    // CLOSING ends with the form disposed and the monitor stopped.
                    Assert.True(h.Pump(() => h.Form.IsDisposed));
                    Assert.False(h.Get<AxSerialPortMonitorAx>("axSerialPortMonitorAx1").IsSniffed);
                }
                finally
                {
                    slotServer.SetValue(null, null);
                    server.StopServer();
                }
            }
        }

        private static void SendToSlot(Mailslot.PROTOCOL protocol, string data)
        {
            // A new client for each message, closed by using once the JSON has been written.
            using (var client = new MailslotClient())
            {
                client.CreateHandle(Mailslot.MAILSLOT_SERVER_NAME_RECEIPT);
                client.SendMessage(JsonConvert.SerializeObject(new Mailslot.SERIAL_PORT_JSON_TYPE { protocol = protocol, data = data }));
            }
        }

        [Fact]
        public void Capture_LocalFilters_SendsKoreanJsonToShopWindowAndResets()
        {
            using (var h = new Harness())
            {
                h.SendShopInfo();
                h.SaveSampleFilter();

                // The receipt arrives as two writes, the first 40 bytes and then the rest, so a
                // receipt split over two OnWrite chunks still gives one result.
                h.Print(Harness.Receipt.Take(40).ToArray());
                h.Print(Harness.Receipt.Skip(40).ToArray());
                Assert.True(h.Pump(() => h.SentToShop() != null));

                var sent = h.SentToShop();
                // The address comes back split into 주소 and 상세주소 while the API server is reachable.
                Assert.Equal("서울시 강남구 역삼동 123-4", (string)sent["주소"]);
                Assert.Equal("한빛빌라 201호", (string)sent["상세주소"]);
                Assert.Equal("15,000", (string)sent["주문금액"]);
                Assert.Equal("010-1234-5678", (string)sent["고객 전화번호"]);
                // No filter is set for memo or payment, so both go out as empty strings.
                Assert.Equal("", (string)sent["메모"]);
                Assert.Equal("", (string)sent["결제 수단"]);
                // The capture file holds both chunks joined, byte for byte.
                Assert.Equal(Harness.Receipt, File.ReadAllBytes(Path.Combine(h.Dir, "IncommingBytes.dat")));
                // iSent back at zero shows the buffers were reset after sending.
                Assert.Equal(0, h.Get<int>("iSent"));

                // The splitter can't be reached and a field's line is out of range: the address as
                // read stays, what was read still goes out, and the buffers reset.
                h.Set("Url", "http://127.0.0.1:1/");
                // The memo field of set 1 is given a locator search 99 lines up from 전화번호, beyond
                // Receipt's few lines.
                var memo = h.Filters[0].FilterList[(int)FILTER.MEMO];
                memo.method = 2;
                memo.locator = "전화번호";
                memo.updown = "u";
                memo.lineNo = 99;
                h.Print(Harness.Receipt);
                // Waits for a second logged send, because SentToShop only returns the last one.
                Assert.True(h.Pump(() => h.StubLog().Split('\n').Count(l => l.Contains("dwData=4 data=")) == 2));
                Assert.Equal("서울시 강남구 역삼동 123-4 한빛빌라 201호", (string)h.SentToShop()["주소"]);
                Assert.Equal("15,000", (string)h.SentToShop()["주문금액"]);
                Assert.Equal(0, h.Get<int>("iSent"));
            }
        }

        [Fact]
        public void Capture_ServerMode_SendsServerFieldsToWindowAndReceiptToMailslot()
        {
            using (var h = new Harness())
            {
                var received = new ConcurrentQueue<MailslotServer.MAILSLOT_EventArgs>();
                // Receives what Form1 sends to the shop program's slot. It needs no window, and
                // its handler can run off the test thread, so messages are collected in a
                // ConcurrentQueue.
                var shop = new MailslotServer(IntPtr.Zero, Mailslot.MAILSLOT_SERVER_NAME_FOODSHOP);
                shop.MAILSLOTEventHandler += (s, e) => received.Enqueue((MailslotServer.MAILSLOT_EventArgs)e);
                shop.StartServer();
                try
                {
                    // Written before the shop info, which is when the test expects Form1 to read
                    // it.
                    Utils.WritePrivateProfileString("설정", "SERVER", "Y", Path.Combine(h.Dir, "FoodShop.ini"));
                    h.SendShopInfo();
                    h.SaveSampleFilter();
                    // Set 1 is cleared after being saved to the server, so any fields found must
                    // come from the server's copy.
                    h.Filters[0] = new FILTERS("filter");

                    h.Print(Harness.Receipt);
                    Assert.True(h.Pump(() => h.SentToShop() != null && received.Count > 0));

                    // In server mode the window gets the whole address line unsplit, and the
                    // amount travels in the mail slot receipt.
                    Assert.Equal("서울시 강남구 역삼동 123-4 한빛빌라 201호", (string)h.SentToShop()["주소"]);
                    Assert.Equal("010-1234-5678", (string)h.SentToShop()["고객 전화번호"]);
                    MailslotServer.MAILSLOT_EventArgs receipt;
                    received.TryDequeue(out receipt);
                    Assert.Equal(Mailslot.PROTOCOL.SERIAL_PORT_DATA, receipt.protocol);
                    var fields = JsonConvert.DeserializeObject<Mailslot.SERIAL_RECEIPT_JSON_TYPE>(receipt.data);
                    Assert.Equal("15,000", fields.amount);
                }
                finally
                {
                    shop.StopServer();
                }
            }
        }

        [Fact]
        public void PortPass_DialogSavesKeysAndCaptureGoesToLpt()
        {
            using (var h = new Harness())
            {
                string ini = Path.Combine(h.Dir, "FoodShop.ini");
                string lpt = Path.Combine(h.Dir, "LPT1");
                File.WriteAllBytes(lpt, new byte[0]);
                Utils.WritePrivateProfileString("설정", "PortPassPortName", "COM5", ini);
                string shown = null;
                // The dialog is expected to be modal: the click below returns only after Save, and
                // this timer acts inside the dialog's own message loop.
                var dialog = new Timer { Interval = 50 };
                dialog.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<FormPortPass>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    // Stopped at once so a second tick can't act on the same dialog.
                    dialog.Stop();
                    Func<string, Control> control = name => form.Controls.Find(name, true)[0];
                    // The values shown before any edit: port name from FoodShop.ini, port number,
                    // and whether "none" is selected.
                    shown = control("tbPortName").Text + "/" + control("tbPort").Text + "/" + ((RadioButton)control("rbNone")).Checked;
                    ((RadioButton)control("rbLpt")).Checked = true;
                    control("tbPortName").Text = "LPT1";
                    ((Button)control("btnSave")).PerformClick();
                };
                dialog.Start();
                h.Click("btnPassThrough_Click");

                // The ini sets only the port name, so 9600 and "none" are what the dialog shows
                // without settings.
                Assert.Equal("COM5/9600/True", shown);
                // Reloads the pass-through settings the dialog saved before the capture starts.
                h.Call("GetPortPassSetting");
                h.SendShopInfo();
                h.Print(Harness.Receipt);
                Assert.True(h.Pump(() => new FileInfo(lpt).Length > 0));
                // The LPT1 file receives exactly the bytes captured on COM3.
                Assert.Equal(Harness.Receipt, File.ReadAllBytes(lpt));
            }
        }

        [Fact]
        public void StartStop_OnThePortAndMissingPort()
        {
            using (var h = new Harness())
            {
                var monitor = h.Get<AxSerialPortMonitorAx>("axSerialPortMonitorAx1");
                var label = h.Get<Label>("lbWaitForComport");
                // COM7 exists as a file and COM9 never does, so the second start fails.
                File.WriteAllBytes(Path.Combine(h.Dir, "COM7"), new byte[0]);
                h.Get<TextBox>("tbComport").Text = "COM7";

                h.Click("btnStart_Click");
                Assert.True(monitor.IsSniffed);
                Assert.Equal("에 연결 되었습니다.", label.Text);

                h.Click("btnStop_Click");
                Assert.False(monitor.IsSniffed);
                Assert.Equal("에 연결 대기 중 입니다.", label.Text);

                h.Get<TextBox>("tbComport").Text = "COM9";
                h.Click("btnStart_Click");
                Assert.Equal("포트가 이미 열려 있습니다.", label.Text);
                // The box is waited for with Pump because it can open after the click returns.
                Assert.True(h.Pump(() => h.HasBox("[COM9] 포트 접근에 실패 했습니다. 이미 열려 있습니다.")));
            }
        }

        [Fact]
        public void FilterEditing_SetAndFieldButtonsLoadControls()
        {
            using (var h = new Harness())
            {
                var second = Harness.SampleFilter("T2");
                second.FilterList[(int)FILTER.MEMO].searchText = "요청:";
                h.Filters[1] = second;
                var set2 = h.Get<RadioButton>("rdFilterSet2");
                set2.Checked = true;

                // One handler serves the set radio buttons; the sender decides which set loads
                // into the controls, here set 2.
                h.Click("rdFilterSet1_Click", set2);
                Assert.Equal("T2", h.Get<TextBox>("tbTarget").Text);
                Assert.True(h.Get<CheckBox>("chkCRUse").Checked);
                // With no field button chosen, the search box shows the address field's text.
                Assert.Equal("주소:", h.Get<TextBox>("tbSearchText").Text);

                var memo = h.Get<RadioButton>("rbMemo");
                memo.Checked = true;
                // The field handler with the memo button as sender loads that field of the current
                // set.
                h.Click("rbAddr_Click", memo);
                Assert.Equal("요청:", h.Get<TextBox>("tbSearchText").Text);
            }
        }

        [Fact]
        public void Method1Check_StoresTextRightOfAndShowsFound()
        {
            using (var h = new Harness())
            {
                // Set as it is while the settings window is shown.
                h.Set("mShowWindow", true);
                h.LoadLines(Harness.Receipt);
                h.Get<RadioButton>("rdFilterSet1").Checked = true;
                h.Get<RadioButton>("rbAddr").Checked = true;
                h.Get<TextBox>("tbTarget").Text = "[주문서]";
                h.Get<TextBox>("tbSearchText").Text = "주소:";

                // Stores method 1 with the search text for the checked field, then shows what the
                // loaded lines give for it.
                h.Click("button3_Click");

                Assert.Equal(1, h.Filters[0].FilterList[(int)FILTER.ADDR].method);
                Assert.Equal("주소:", h.Filters[0].FilterList[(int)FILTER.ADDR].searchText);
                Assert.True(h.HasBox("서울시 강남구 역삼동 123-4 한빛빌라 201호"));
            }
        }

        [Fact]
        public void Method2Check_LocatorMustBeFoundThenStoresLineAndShowsIt()
        {
            using (var h = new Harness())
            {
                h.Set("mShowWindow", true);
                h.LoadLines(Harness.Receipt);
                h.Get<RadioButton>("rdFilterSet1").Checked = true;
                h.Get<RadioButton>("rbCustTelno").Checked = true;
                h.Get<TextBox>("tbTarget").Text = "[주문서]";
                h.Get<RadioButton>("rbDown").Checked = true;
                h.Get<TextBox>("tbLineno").Text = "1";
                var telno = h.Filters[0].FilterList[(int)FILTER.TELNO];

                h.Get<TextBox>("tbSearchText2").Text = "없는 글자";
                h.Click("button4_Click");
                Assert.True(h.HasBox("문자열 위치를 찾지 못했습니다."));
                // A locator that isn't in any line leaves the field at method -1 and stores
                // nothing.
                Assert.Equal(-1, telno.method);

                h.Get<TextBox>("tbSearchText2").Text = "전화번호";
                h.Click("button4_Click");
                Assert.Equal(2, telno.method);
                Assert.Equal("d", telno.updown);
                Assert.Equal(1, telno.lineNo);
                // Down one line from 전화번호 gives the phone number.
                Assert.True(h.HasBox("010-1234-5678"));
            }
        }

        [Fact]
        public void Save_WritesIniAndServer()
        {
            using (var h = new Harness())
            {
                // Sends C001/S01 so that the server copy can be fetched by those codes.
                h.SendShopInfo();
                h.Filters[0] = Harness.SampleFilter();
                h.Get<RadioButton>("rdFilterSet1").Checked = true;
                h.Get<TextBox>("tbTarget").Text = "[주문서]";

                h.Click("button6_Click");

                var value = new StringBuilder(255);
                Utils.GetPrivateProfileString("ADDR", "searchtext", "", value, value.Capacity, Path.Combine(h.Dir, "filter.ini"));
                Assert.Equal("주소:", value.ToString());
                // Reads back what the API server holds for the shop. Single also proves that
                // exactly one filter set was kept.
                string kept = new WebClient { Encoding = Encoding.UTF8 }.UploadString(h.Get<string>("Url") + "GetShopFilter",
                    JsonConvert.SerializeObject(new PortData { cccode = "C001", shop_cd = "S01" }));
                var filters = JsonConvert.DeserializeObject<FILTERS[]>(kept);
                Assert.Equal("주소:", filters.Single().FilterList[(int)FILTER.ADDR].searchText);
            }
        }

        [Fact]
        public void CheckAll_ReloadsIniAndShowsEveryFoundField()
        {
            using (var h = new Harness())
            {
                // Saved to filter.ini first, then cleared in memory, so set 1 can only return by
                // reloading the ini.
                h.SaveSampleFilter();
                h.Filters[0] = new FILTERS("filter");
                h.Set("mShowWindow", true);
                h.LoadLines(Harness.Receipt);

                // Reloads the sets and shows one box per field found in the loaded lines.
                h.Click("button7_Click");

                Assert.Equal("[주문서]", h.Filters[0].target);
                Assert.True(h.HasBox("서울시 강남구 역삼동 123-4 한빛빌라 201호"));
                Assert.True(h.HasBox("15,000"));
                Assert.True(h.HasBox("010-1234-5678"));
            }
        }

        [Fact]
        public void UseServer_CheckedLoadsServerFiltersUncheckedReloadsIni()
        {
            using (var h = new Harness())
            {
                string ini = Path.Combine(h.Dir, "FoodShop.ini");
                // The server copy gets target SERVER, then filter.ini is changed to LOCAL, so the
                // target shows where the filters came from.
                h.SaveSampleFilter("SERVER");
                Utils.WritePrivateProfileString("TARGET", "TARGET", "LOCAL", Path.Combine(h.Dir, "filter.ini"));
                var useServer = h.Get<CheckBox>("chkUseServer");
                var flag = new StringBuilder(5);

                // The box is set before the click, because the handler acts on its state.
                useServer.Checked = true;
                h.Click("chkUseServer_Click", useServer);
                Assert.Equal("SERVER", h.Filters[0].target);
                Utils.GetPrivateProfileString("설정", "SERVER", "", flag, flag.Capacity, ini);
                Assert.Equal("Y", flag.ToString());

                useServer.Checked = false;
                h.Click("chkUseServer_Click", useServer);
                Assert.Equal("LOCAL", h.Filters[0].target);
                Utils.GetPrivateProfileString("설정", "SERVER", "", flag, flag.Capacity, ini);
                Assert.Equal("N", flag.ToString());
            }
        }

        [Fact]
        public void ClearBuffer_ButtonAndCrBoxEmptyTheBuffers()
        {
            using (var h = new Harness())
            {
                // Shown as the program shows it, without the shop lookup that closes it here.
                h.Form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), h.Form, "Form1_Load");
                h.Form.Show();
                h.LoadLines(Harness.Receipt);
                // A non-zero count, so the reset to zero shows.
                h.Set("iSent", Harness.Receipt.Length);

                h.Click("btnClearBuffer_Click");
                Assert.Empty(h.Get<System.Collections.Generic.List<string>>("m_ListData"));
                Assert.Equal(0, h.Get<int>("iSent"));
                Assert.Equal("", h.Get<RichTextBox>("richTextBox1").Text);

                h.LoadLines(Harness.Receipt);
                // Clicking the CR checkbox also empties the line list.
                h.Click("chkCRUse_Click", h.Get<CheckBox>("chkCRUse"));
                Assert.Empty(h.Get<System.Collections.Generic.List<string>>("m_ListData"));
            }
        }

        [Fact]
        public void Preset_UseAndRemove()
        {
            using (var h = new Harness())
            {
                // Index 2 of the list is the preset whose name the assertions below expect.
                h.Get<ComboBox>("cbPreset").SelectedIndex = 2;

                h.Click("btnUseBaemin_Click");
                // With no shop info sent, the server keeps presets under the key "|".
                Assert.True(h.Api.Presets["|"]["PresetLotte"]);
                Assert.True(h.HasBox("PresetLotte 영수증을 사용합니다."));

                h.Click("btnRemoveBaemin_Click");
                Assert.False(h.Api.Presets["|"]["PresetLotte"]);
            }
        }

        [Fact]
        public void CloseSettings_HidesAndActivationKeepsItHidden()
        {
            using (var h = new Harness())
            {
                h.Set("mShowWindow", true);
                // Activation while the settings window counts as shown puts the form in the
                // taskbar.
                h.Click("Form1_Activated");
                Assert.True(h.Form.ShowInTaskbar);

                h.Click("btnCloseForm_Click");
                Assert.False(h.Get<bool>("mShowWindow"));
                Assert.False(h.Form.ShowInTaskbar);

                // Set by hand so that the next activation has to hide it again.
                h.Form.ShowInTaskbar = true;
                h.Click("Form1_Activated");
                Assert.False(h.Form.ShowInTaskbar);
            }
        }

        [Fact]
        public void HiddenButtons_GetServerFilterAndReadSavedCapture()
        {
            using (var h = new Harness())
            {
                h.SaveSampleFilter("SERVER");
                h.Filters[0] = new FILTERS("filter");
                // Reloads set 1 from the API server, where SaveSampleFilter stored target SERVER.
                h.Click("button1_Click");
                Assert.Equal("SERVER", h.Filters[0].target);

                byte[] capture = Encoding.GetEncoding(949).GetBytes("SERVER\n주소: 부산시 해운대구 우동 55 3층\n");
                // A saved capture whose first line matches the target, with an address line below
                // it.
                Utils.WriteAllIncommingBytes(capture);
                h.Click("button5_Click");

                Assert.Contains("주소: 부산시 해운대구 우동 55 3층", h.Get<RichTextBox>("richTextBox1").Text);
                // Replaying the saved capture runs set 1's filters and sends the whole address
                // line to the shop window.
                Assert.Equal("부산시 해운대구 우동 55 3층", (string)h.SentToShop()["주소"]);
            }
        }
    }
}
