namespace cssnf
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbWaitForComport = new System.Windows.Forms.Label();
            this.rdFilterSet1 = new System.Windows.Forms.RadioButton();
            this.rdFilterSet2 = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdPayMethod = new System.Windows.Forms.RadioButton();
            this.rbCustTelno = new System.Windows.Forms.RadioButton();
            this.rbMemo = new System.Windows.Forms.RadioButton();
            this.rbAddrDetail = new System.Windows.Forms.RadioButton();
            this.rbAmount = new System.Windows.Forms.RadioButton();
            this.rbAddr = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnCloseForm = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tbSpecial5 = new System.Windows.Forms.TextBox();
            this.tbSpecial4 = new System.Windows.Forms.TextBox();
            this.tbSpecial3 = new System.Windows.Forms.TextBox();
            this.tbSpecial2 = new System.Windows.Forms.TextBox();
            this.tbSpecial1 = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.button4 = new System.Windows.Forms.Button();
            this.tbLineno = new System.Windows.Forms.TextBox();
            this.tbSearchText2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rbDown = new System.Windows.Forms.RadioButton();
            this.rbUp = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.button3 = new System.Windows.Forms.Button();
            this.tbSearchText = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.tbComport = new System.Windows.Forms.TextBox();
            this.tbTarget = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.chkAddSerialPortData = new System.Windows.Forms.CheckBox();
            this.tbWaitTime = new System.Windows.Forms.TextBox();
            this.axSerialPortMonitorAx1 = new AxspsnifferLib.AxSerialPortMonitorAx();
            this.chkCRUse = new System.Windows.Forms.CheckBox();
            this.chkUseServer = new System.Windows.Forms.CheckBox();
            this.btnClearBuffer = new System.Windows.Forms.Button();
            this.btnUseBaemin = new System.Windows.Forms.Button();
            this.btnRemoveBaemin = new System.Windows.Forms.Button();
            this.btnPassThrough = new System.Windows.Forms.Button();
            this.cbPreset = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axSerialPortMonitorAx1)).BeginInit();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(12, 45);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(383, 581);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(416, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "포트";
            // 
            // lbWaitForComport
            // 
            this.lbWaitForComport.AutoSize = true;
            this.lbWaitForComport.Location = new System.Drawing.Point(557, 31);
            this.lbWaitForComport.Name = "lbWaitForComport";
            this.lbWaitForComport.Size = new System.Drawing.Size(133, 12);
            this.lbWaitForComport.TabIndex = 2;
            this.lbWaitForComport.Text = "에 연결 대기 중 입니다.";
            // 
            // rdFilterSet1
            // 
            this.rdFilterSet1.AutoSize = true;
            this.rdFilterSet1.Location = new System.Drawing.Point(419, 118);
            this.rdFilterSet1.Name = "rdFilterSet1";
            this.rdFilterSet1.Size = new System.Drawing.Size(53, 16);
            this.rdFilterSet1.TabIndex = 3;
            this.rdFilterSet1.TabStop = true;
            this.rdFilterSet1.Tag = "0";
            this.rdFilterSet1.Text = "필터1";
            this.rdFilterSet1.UseVisualStyleBackColor = true;
            this.rdFilterSet1.Click += new System.EventHandler(this.rdFilterSet1_Click);
            // 
            // rdFilterSet2
            // 
            this.rdFilterSet2.AutoSize = true;
            this.rdFilterSet2.Location = new System.Drawing.Point(489, 118);
            this.rdFilterSet2.Name = "rdFilterSet2";
            this.rdFilterSet2.Size = new System.Drawing.Size(53, 16);
            this.rdFilterSet2.TabIndex = 4;
            this.rdFilterSet2.TabStop = true;
            this.rdFilterSet2.Tag = "1";
            this.rdFilterSet2.Text = "필터2";
            this.rdFilterSet2.UseVisualStyleBackColor = true;
            this.rdFilterSet2.Click += new System.EventHandler(this.rdFilterSet1_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(692, 146);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(181, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "이 포함 된 영수증만 출력합니다.";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdPayMethod);
            this.groupBox1.Controls.Add(this.rbCustTelno);
            this.groupBox1.Controls.Add(this.rbMemo);
            this.groupBox1.Controls.Add(this.rbAddrDetail);
            this.groupBox1.Controls.Add(this.rbAmount);
            this.groupBox1.Controls.Add(this.rbAddr);
            this.groupBox1.Location = new System.Drawing.Point(415, 174);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(547, 57);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "필터 항목 설정";
            // 
            // rdPayMethod
            // 
            this.rdPayMethod.AutoSize = true;
            this.rdPayMethod.Location = new System.Drawing.Point(395, 28);
            this.rdPayMethod.Name = "rdPayMethod";
            this.rdPayMethod.Size = new System.Drawing.Size(71, 16);
            this.rdPayMethod.TabIndex = 5;
            this.rdPayMethod.Text = "결제수단";
            this.rdPayMethod.UseVisualStyleBackColor = true;
            this.rdPayMethod.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // rbCustTelno
            // 
            this.rbCustTelno.AutoSize = true;
            this.rbCustTelno.Location = new System.Drawing.Point(289, 29);
            this.rbCustTelno.Name = "rbCustTelno";
            this.rbCustTelno.Size = new System.Drawing.Size(99, 16);
            this.rbCustTelno.TabIndex = 4;
            this.rbCustTelno.Text = "고객 전화번호";
            this.rbCustTelno.UseVisualStyleBackColor = true;
            this.rbCustTelno.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // rbMemo
            // 
            this.rbMemo.AutoSize = true;
            this.rbMemo.Location = new System.Drawing.Point(236, 29);
            this.rbMemo.Name = "rbMemo";
            this.rbMemo.Size = new System.Drawing.Size(47, 16);
            this.rbMemo.TabIndex = 3;
            this.rbMemo.Text = "메모";
            this.rbMemo.UseVisualStyleBackColor = true;
            this.rbMemo.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // rbAddrDetail
            // 
            this.rbAddrDetail.AutoSize = true;
            this.rbAddrDetail.Location = new System.Drawing.Point(155, 29);
            this.rbAddrDetail.Name = "rbAddrDetail";
            this.rbAddrDetail.Size = new System.Drawing.Size(75, 16);
            this.rbAddrDetail.TabIndex = 2;
            this.rbAddrDetail.Text = "상세 주소";
            this.rbAddrDetail.UseVisualStyleBackColor = true;
            this.rbAddrDetail.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // rbAmount
            // 
            this.rbAmount.AutoSize = true;
            this.rbAmount.Location = new System.Drawing.Point(74, 29);
            this.rbAmount.Name = "rbAmount";
            this.rbAmount.Size = new System.Drawing.Size(75, 16);
            this.rbAmount.TabIndex = 1;
            this.rbAmount.Text = "주문 금액";
            this.rbAmount.UseVisualStyleBackColor = true;
            this.rbAmount.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // rbAddr
            // 
            this.rbAddr.AutoSize = true;
            this.rbAddr.Location = new System.Drawing.Point(21, 29);
            this.rbAddr.Name = "rbAddr";
            this.rbAddr.Size = new System.Drawing.Size(47, 16);
            this.rbAddr.TabIndex = 0;
            this.rbAddr.Text = "주소";
            this.rbAddr.UseVisualStyleBackColor = true;
            this.rbAddr.Click += new System.EventHandler(this.rbAddr_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnCloseForm);
            this.groupBox2.Controls.Add(this.button7);
            this.groupBox2.Controls.Add(this.button6);
            this.groupBox2.Controls.Add(this.groupBox5);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Location = new System.Drawing.Point(415, 239);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(545, 383);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "검색 조건";
            // 
            // btnCloseForm
            // 
            this.btnCloseForm.Location = new System.Drawing.Point(449, 320);
            this.btnCloseForm.Name = "btnCloseForm";
            this.btnCloseForm.Size = new System.Drawing.Size(75, 23);
            this.btnCloseForm.TabIndex = 8;
            this.btnCloseForm.Text = "닫기";
            this.btnCloseForm.UseVisualStyleBackColor = true;
            this.btnCloseForm.Click += new System.EventHandler(this.btnCloseForm_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(449, 275);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 6;
            this.button7.Text = "전체 확인";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(449, 236);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 5;
            this.button6.Text = "설정 저장";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.tbSpecial5);
            this.groupBox5.Controls.Add(this.tbSpecial4);
            this.groupBox5.Controls.Add(this.tbSpecial3);
            this.groupBox5.Controls.Add(this.tbSpecial2);
            this.groupBox5.Controls.Add(this.tbSpecial1);
            this.groupBox5.Location = new System.Drawing.Point(15, 205);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(336, 163);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "가져 온 문장에서 아래 항목을 추가로 제거 합니다.";
            // 
            // tbSpecial5
            // 
            this.tbSpecial5.Location = new System.Drawing.Point(6, 128);
            this.tbSpecial5.Name = "tbSpecial5";
            this.tbSpecial5.Size = new System.Drawing.Size(188, 21);
            this.tbSpecial5.TabIndex = 4;
            // 
            // tbSpecial4
            // 
            this.tbSpecial4.Location = new System.Drawing.Point(6, 101);
            this.tbSpecial4.Name = "tbSpecial4";
            this.tbSpecial4.Size = new System.Drawing.Size(188, 21);
            this.tbSpecial4.TabIndex = 3;
            // 
            // tbSpecial3
            // 
            this.tbSpecial3.Location = new System.Drawing.Point(6, 74);
            this.tbSpecial3.Name = "tbSpecial3";
            this.tbSpecial3.Size = new System.Drawing.Size(188, 21);
            this.tbSpecial3.TabIndex = 2;
            // 
            // tbSpecial2
            // 
            this.tbSpecial2.Location = new System.Drawing.Point(6, 47);
            this.tbSpecial2.Name = "tbSpecial2";
            this.tbSpecial2.Size = new System.Drawing.Size(188, 21);
            this.tbSpecial2.TabIndex = 1;
            // 
            // tbSpecial1
            // 
            this.tbSpecial1.Location = new System.Drawing.Point(6, 20);
            this.tbSpecial1.Name = "tbSpecial1";
            this.tbSpecial1.Size = new System.Drawing.Size(188, 21);
            this.tbSpecial1.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.button4);
            this.groupBox4.Controls.Add(this.tbLineno);
            this.groupBox4.Controls.Add(this.tbSearchText2);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.rbDown);
            this.groupBox4.Controls.Add(this.rbUp);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Location = new System.Drawing.Point(15, 100);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(509, 99);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(415, 62);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 7;
            this.button4.Text = "설정 확인";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // tbLineno
            // 
            this.tbLineno.Location = new System.Drawing.Point(137, 64);
            this.tbLineno.Name = "tbLineno";
            this.tbLineno.Size = new System.Drawing.Size(100, 21);
            this.tbLineno.TabIndex = 6;
            // 
            // tbSearchText2
            // 
            this.tbSearchText2.Location = new System.Drawing.Point(6, 20);
            this.tbSearchText2.Name = "tbSearchText2";
            this.tbSearchText2.Size = new System.Drawing.Size(269, 21);
            this.tbSearchText2.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(243, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(145, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "번 째 문장을 가져 옵니다.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(102, 67);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 3;
            this.label6.Text = "으로";
            // 
            // rbDown
            // 
            this.rbDown.AutoSize = true;
            this.rbDown.Location = new System.Drawing.Point(35, 78);
            this.rbDown.Name = "rbDown";
            this.rbDown.Size = new System.Drawing.Size(47, 16);
            this.rbDown.TabIndex = 2;
            this.rbDown.TabStop = true;
            this.rbDown.Text = "하단";
            this.rbDown.UseVisualStyleBackColor = true;
            // 
            // rbUp
            // 
            this.rbUp.AutoSize = true;
            this.rbUp.Location = new System.Drawing.Point(35, 56);
            this.rbUp.Name = "rbUp";
            this.rbUp.Size = new System.Drawing.Size(47, 16);
            this.rbUp.TabIndex = 1;
            this.rbUp.TabStop = true;
            this.rbUp.Text = "상단";
            this.rbUp.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(282, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "의";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.button3);
            this.groupBox3.Controls.Add(this.tbSearchText);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Location = new System.Drawing.Point(15, 18);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(509, 77);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(415, 46);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "설정 확인";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tbSearchText
            // 
            this.tbSearchText.Location = new System.Drawing.Point(6, 19);
            this.tbSearchText.Name = "tbSearchText";
            this.tbSearchText.Size = new System.Drawing.Size(269, 21);
            this.tbSearchText.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(281, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(209, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "의 오른쪽에 있는 글자를 가져 옵니다.";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(981, 419);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(112, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "Get Server Filter";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(981, 460);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 4;
            this.button5.Text = "파일 읽기";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Visible = false;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // tbComport
            // 
            this.tbComport.Location = new System.Drawing.Point(451, 28);
            this.tbComport.Name = "tbComport";
            this.tbComport.Size = new System.Drawing.Size(100, 21);
            this.tbComport.TabIndex = 8;
            // 
            // tbTarget
            // 
            this.tbTarget.Location = new System.Drawing.Point(416, 143);
            this.tbTarget.Name = "tbTarget";
            this.tbTarget.Size = new System.Drawing.Size(270, 21);
            this.tbTarget.TabIndex = 9;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(704, 26);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 10;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(785, 26);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 11;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // chkAddSerialPortData
            // 
            this.chkAddSerialPortData.AutoSize = true;
            this.chkAddSerialPortData.Location = new System.Drawing.Point(1003, 146);
            this.chkAddSerialPortData.Name = "chkAddSerialPortData";
            this.chkAddSerialPortData.Size = new System.Drawing.Size(76, 16);
            this.chkAddSerialPortData.TabIndex = 13;
            this.chkAddSerialPortData.Text = "취합 필요";
            this.chkAddSerialPortData.UseVisualStyleBackColor = true;
            this.chkAddSerialPortData.Visible = false;
            // 
            // tbWaitTime
            // 
            this.tbWaitTime.Location = new System.Drawing.Point(451, 55);
            this.tbWaitTime.Name = "tbWaitTime";
            this.tbWaitTime.Size = new System.Drawing.Size(100, 21);
            this.tbWaitTime.TabIndex = 14;
            // 
            // axSerialPortMonitorAx1
            // 
            this.axSerialPortMonitorAx1.Enabled = true;
            this.axSerialPortMonitorAx1.Location = new System.Drawing.Point(964, 3);
            this.axSerialPortMonitorAx1.Name = "axSerialPortMonitorAx1";
            this.axSerialPortMonitorAx1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSerialPortMonitorAx1.OcxState")));
            this.axSerialPortMonitorAx1.Size = new System.Drawing.Size(32, 32);
            this.axSerialPortMonitorAx1.TabIndex = 12;
            this.axSerialPortMonitorAx1.OnDTR += new AxspsnifferLib._ISerialPortMonitorAxEvents_OnDTREventHandler(this.axSerialPortMonitorAx1_OnDTR);
            this.axSerialPortMonitorAx1.OnDSR += new AxspsnifferLib._ISerialPortMonitorAxEvents_OnDSREventHandler(this.axSerialPortMonitorAx1_OnDSR);
            this.axSerialPortMonitorAx1.OnWrite += new AxspsnifferLib._ISerialPortMonitorAxEvents_OnWriteEventHandler(this.axSerialPortMonitorAx1_OnWrite);
            // 
            // chkCRUse
            // 
            this.chkCRUse.AutoSize = true;
            this.chkCRUse.Location = new System.Drawing.Point(570, 119);
            this.chkCRUse.Name = "chkCRUse";
            this.chkCRUse.Size = new System.Drawing.Size(92, 16);
            this.chkCRUse.TabIndex = 15;
            this.chkCRUse.Text = "줄 바꿈 추가";
            this.chkCRUse.UseVisualStyleBackColor = true;
            this.chkCRUse.Click += new System.EventHandler(this.chkCRUse_Click);
            // 
            // chkUseServer
            // 
            this.chkUseServer.AutoSize = true;
            this.chkUseServer.Location = new System.Drawing.Point(882, 31);
            this.chkUseServer.Name = "chkUseServer";
            this.chkUseServer.Size = new System.Drawing.Size(76, 16);
            this.chkUseServer.TabIndex = 16;
            this.chkUseServer.Text = "서버 사용";
            this.chkUseServer.UseVisualStyleBackColor = true;
            this.chkUseServer.Click += new System.EventHandler(this.chkUseServer_Click);
            // 
            // btnClearBuffer
            // 
            this.btnClearBuffer.Location = new System.Drawing.Point(684, 115);
            this.btnClearBuffer.Name = "btnClearBuffer";
            this.btnClearBuffer.Size = new System.Drawing.Size(95, 23);
            this.btnClearBuffer.TabIndex = 17;
            this.btnClearBuffer.Text = "버퍼 클리어";
            this.btnClearBuffer.UseVisualStyleBackColor = true;
            this.btnClearBuffer.Click += new System.EventHandler(this.btnClearBuffer_Click);
            // 
            // btnUseBaemin
            // 
            this.btnUseBaemin.Location = new System.Drawing.Point(882, 59);
            this.btnUseBaemin.Name = "btnUseBaemin";
            this.btnUseBaemin.Size = new System.Drawing.Size(75, 23);
            this.btnUseBaemin.TabIndex = 18;
            this.btnUseBaemin.Text = "사용";
            this.btnUseBaemin.UseVisualStyleBackColor = true;
            this.btnUseBaemin.Click += new System.EventHandler(this.btnUseBaemin_Click);
            // 
            // btnRemoveBaemin
            // 
            this.btnRemoveBaemin.Location = new System.Drawing.Point(882, 88);
            this.btnRemoveBaemin.Name = "btnRemoveBaemin";
            this.btnRemoveBaemin.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveBaemin.TabIndex = 19;
            this.btnRemoveBaemin.Text = "제거";
            this.btnRemoveBaemin.UseVisualStyleBackColor = true;
            this.btnRemoveBaemin.Click += new System.EventHandler(this.btnRemoveBaemin_Click);
            // 
            // btnPassThrough
            // 
            this.btnPassThrough.ForeColor = System.Drawing.Color.Blue;
            this.btnPassThrough.Location = new System.Drawing.Point(583, 53);
            this.btnPassThrough.Name = "btnPassThrough";
            this.btnPassThrough.Size = new System.Drawing.Size(107, 23);
            this.btnPassThrough.TabIndex = 20;
            this.btnPassThrough.Text = "포트 패스 설정";
            this.btnPassThrough.UseVisualStyleBackColor = true;
            this.btnPassThrough.Click += new System.EventHandler(this.btnPassThrough_Click);
            // 
            // cbPreset
            // 
            this.cbPreset.FormattingEnabled = true;
            this.cbPreset.Items.AddRange(new object[] {
            "- 서버 필터 선택 -",
            "배달의 민족",
            "롯데리아_배민_요기요",
            "푸드테크",
            "교촌치킨",
            "요기요_PC"});
            this.cbPreset.Location = new System.Drawing.Point(704, 59);
            this.cbPreset.Name = "cbPreset";
            this.cbPreset.Size = new System.Drawing.Size(169, 20);
            this.cbPreset.TabIndex = 21;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1129, 674);
            this.Controls.Add(this.cbPreset);
            this.Controls.Add(this.btnPassThrough);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnRemoveBaemin);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.btnUseBaemin);
            this.Controls.Add(this.btnClearBuffer);
            this.Controls.Add(this.chkUseServer);
            this.Controls.Add(this.chkCRUse);
            this.Controls.Add(this.tbWaitTime);
            this.Controls.Add(this.chkAddSerialPortData);
            this.Controls.Add(this.axSerialPortMonitorAx1);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.tbTarget);
            this.Controls.Add(this.tbComport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rdFilterSet2);
            this.Controls.Add(this.rdFilterSet1);
            this.Controls.Add(this.lbWaitForComport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.richTextBox1);
            this.Name = "Form1";
            this.Text = "issnf";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axSerialPortMonitorAx1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
