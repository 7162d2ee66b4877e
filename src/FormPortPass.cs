/*
 * Fills the dialog from three keys of FoodShop.ini when it opens, and writes the same three keys
 * back when Save is clicked, then closes; Close leaves without writing. Errors in either step are
 * logged, not shown.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace cssnf
{
    /// <summary>
    /// 포트 패스 설정: which printer each receipt is passed on to, kept in FoodShop.ini (설정:
    /// PortPass U / L / N, PortPassPortName, PortPassPort). Form1 reads the keys at its load.
    /// </summary>
    public partial class FormPortPass : Form
    {
        public FormPortPass()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The path is built from the working directory at each call, so starting the program from
        /// another folder reads and writes another ini file.
        /// </summary>
        private static string IniPath()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "FoodShop.ini");
        }

        private void FormPortPass_Load(object sender, EventArgs e)
        {
            try
            {
                // A capacity of 2 lets the API copy one character plus its terminator, so only the
                // first character of the stored value is compared below.
                StringBuilder sbPass = new StringBuilder(2);
                Utils.GetPrivateProfileString("설정", "PortPass", "N", sbPass, sbPass.Capacity, IniPath());
                StringBuilder sbName = new StringBuilder(0xff);
                Utils.GetPrivateProfileString("설정", "PortPassPortName", "", sbName, sbName.Capacity, IniPath());
                StringBuilder sbPort = new StringBuilder(0xff);
                Utils.GetPrivateProfileString("설정", "PortPassPort", "", sbPort, sbPort.Capacity, IniPath());

                rbUsbSerial.Checked = sbPass.ToString().Equals("U");
                rbLpt.Checked = sbPass.ToString().Equals("L");
                // Any value other than U or L, the default N included, leaves rbNone checked.
                rbNone.Checked = !rbUsbSerial.Checked && !rbLpt.Checked;
                tbPortName.Text = sbName.ToString();
                int port;
                // A blank or non-numeric speed shows 9600; a numeric one is shown as parsed, e.g.
                // "09600" becomes "9600".
                tbPort.Text = int.TryParse(sbPort.ToString(), out port) ? port.ToString() : "9600";
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                string pass = rbUsbSerial.Checked ? "U" : rbLpt.Checked ? "L" : "N";
                Utils.WritePrivateProfileString("설정", "PortPass", pass, IniPath());
                Utils.WritePrivateProfileString("설정", "PortPassPortName", tbPortName.Text, IniPath());
                Utils.WritePrivateProfileString("설정", "PortPassPort", tbPort.Text, IniPath());
            }
            catch (Exception exp)
            {
                LogManager lm = new LogManager();
                lm.writeLine(exp.ToString());
            }

            // Also reached after a logged failure, so the dialog closes either way.
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
