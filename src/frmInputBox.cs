/*
 * Shows a modal input box. The static Show creates the form, optionally restyles it, fills the
 * texts through LoadData and blocks in ShowDialog. It then reads back the typed text and the
 * number of the closing button before disposing the form. The button handlers store both values
 * and close; Escape closes without storing them, so the caller gets 0 and an empty string. The
 * static m_bIsShowing flag is true from LoadData until FormClosed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenvaNor
{
    public partial class frmInputBox : Form
    {
        public frmInputBox()
        {
            InitializeComponent();
        }
        int m_BtnClick =0 ; //点击是哪个按钮0-没有点击 1-1号按钮 2-2号按钮
        public static bool m_bIsShowing = false;
        /// <summary>
        /// Stays "" unless a button handler copies txtInput.Text, so closing by Escape hands back
        /// "" even when the box was prefilled.
        /// </summary>
        string m_Input ="";
        public string GetInput()
        {
            return m_Input;
        }
        /// <summary>
        /// bPos switches to the borderless dark style, bPassword masks with '*', and input is both
        /// the prefilled text and the result.
        /// </summary>
        public static int Show(string msg, string caption, string button1, string button2, bool bPassword, bool bAcceptNumberOnly, bool bPos, ref string input)
        {

            frmInputBox frm = new frmInputBox();
            if (bPos)
            {
                frm.SetPosStyle();
            }
            frm.LoadData(msg, caption, button1, button2, input, bAcceptNumberOnly, bPassword);
            frm.ShowDialog();
            input = frm.GetInput();
            int ret = frm.GetBtnClick();
            frm.Dispose();  //ShowDialog关闭后窗体不会自动释放
            return ret;
        }
        public static int Show(string msg, string caption, string button1, string button2, ref string input)
        {
                   // Short form: plain text, no input method change and the normal window border.
                   return frmInputBox.Show(msg, caption, button1, button2, false, false, false,ref input);
        }
        public int GetBtnClick()
        {
            return m_BtnClick;
        }
        private void btn1_Click(object sender, System.EventArgs e)
        {
            m_BtnClick = 1;
            m_Input = txtInput.Text;
            Close();
        }

        private void btn2_Click(object sender, System.EventArgs e)
        {
            m_BtnClick = 2;
            m_Input = txtInput.Text;
            Close();
        }

        private void btn3_Click(object sender, System.EventArgs e)
        {
            m_BtnClick = 3;
            m_Input = txtInput.Text;
            Close();
        }

        public void LoadData(string msg, string caption, string button1, string button2, string input, bool bAcceptNumberOnly, bool bPassword)
        {
            m_bIsShowing = true;
            lblMsg.Text = msg;
            txtInput.Text = input;
            this.Text = caption;
            btn1.Text = button1;
            btn1.Visible = btn1.Text != "";
            // An empty first-button text hides that button and widens the layout: Width 500 with
            // Left 10 gives a text box 500 - 2*10 = 480 wide, multiline, 30 high, with a 9-point
            // font.
            if(btn1.Text == "")
            {
                this.Width = 500;
                txtInput.Left = 10;
                txtInput.Width = this.Width - 2 * txtInput.Left;
                txtInput.Multiline = true;
                txtInput.Height = 30;
                txtInput.Font = new Font("宋体", 9.0f);
            }
            if (bPassword)
            {
                txtInput.PasswordChar = '*';
            }
            btn2.Text = button2;
            // The second button is hidden in the same way when its text is empty.
            btn2.Visible = btn2.Text != "";
            txtInput.TabIndex = 0;
            btn1.TabIndex = 1;
            ResetWidth();
            txtInput.Focus();
            if(bAcceptNumberOnly)
            {
                // Turns off the input method editor, so keys arrive as plain characters.
                txtInput.ImeMode = ImeMode.Disable;
            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so Escape pressed in any control reaches here and closes
        /// the box with the button number still 0.
        /// </summary>
        private void frmMsgBox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void lblMsg_Resize(object sender, System.EventArgs e)
        {

        }

        void ResetWidth()
        {

        }

        private void btn1_Resize(object sender, System.EventArgs e)
        {

        }

        private void btn2_Resize(object sender, System.EventArgs e)
        {

        }

        private void frmMsgBox_Load(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Removes the border and shows the four 5-pixel white labels anchored to the edges, which
        /// then form the visible frame around a black form.
        /// </summary>
        public void SetPosStyle()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = System.Drawing.Color.Black;
            lnbottom.Visible = true;
            lntop.Visible = true;
            lnleft.Visible = true;
            lnright.Visible = true;
            lblMsg.BackColor = System.Drawing.Color.Black;
            lblMsg.ForeColor = System.Drawing.Color.White;
            btn1.BackColor = System.Drawing.Color.Black;
            btn1.ForeColor = System.Drawing.Color.White;
            btn2.BackColor = System.Drawing.Color.Black;
            btn2.ForeColor = System.Drawing.Color.White;
        }

        private void btn4_Click(object sender, System.EventArgs e)
        {
            m_BtnClick = 4; //4
            Close();
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts like the first button, recording 1 and the text, even when that button is
            // hidden.
            if (e.KeyCode == Keys.Return)
            {
                btn1_Click(null, null);
            }
        }

        private void frmInputBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared on every kind of close, including Escape.
            m_bIsShowing = false;
        }
    }
}
