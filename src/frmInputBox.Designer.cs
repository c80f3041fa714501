namespace RenvaNor
{
    partial class frmInputBox
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn1 = new System.Windows.Forms.Button();
            this.btn2 = new System.Windows.Forms.Button();
            this.lblMsg = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lnbottom = new System.Windows.Forms.Label();
            this.lntop = new System.Windows.Forms.Label();
            this.lnright = new System.Windows.Forms.Label();
            this.lnleft = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn1
            // 
            this.btn1.AutoSize = true;
            this.btn1.Location = new System.Drawing.Point(69, 92);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(90, 30);
            this.btn1.TabIndex = 5;
            this.btn1.Text = "button1";
            this.btn1.UseVisualStyleBackColor = true;
            this.btn1.Click += new System.EventHandler(this.btn1_Click);
            this.btn1.Resize += new System.EventHandler(this.btn1_Resize);
            // 
            // btn2
            // 
            this.btn2.AutoSize = true;
            this.btn2.Location = new System.Drawing.Point(185, 92);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(87, 30);
            this.btn2.TabIndex = 6;
            this.btn2.Text = "button2";
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new System.EventHandler(this.btn2_Click);
            this.btn2.Resize += new System.EventHandler(this.btn2_Resize);
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new System.Drawing.Point(44, 20);
            this.lblMsg.MaximumSize = new System.Drawing.Size(770, 100);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(41, 12);
            this.lblMsg.TabIndex = 9;
            this.lblMsg.Text = "label1";
            // 
            // txtInput
            // 
            this.txtInput.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtInput.Location = new System.Drawing.Point(69, 46);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(187, 31);
            this.txtInput.TabIndex = 10;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            // 
            // lnbottom
            // 
            this.lnbottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lnbottom.BackColor = System.Drawing.Color.White;
            this.lnbottom.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lnbottom.Location = new System.Drawing.Point(0, 159);
            this.lnbottom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lnbottom.Name = "lnbottom";
            this.lnbottom.Size = new System.Drawing.Size(339, 5);
            this.lnbottom.TabIndex = 136;
            this.lnbottom.Visible = false;
            // 
            // lntop
            // 
            this.lntop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lntop.BackColor = System.Drawing.Color.White;
            this.lntop.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lntop.Location = new System.Drawing.Point(0, 0);
            this.lntop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lntop.Name = "lntop";
            this.lntop.Size = new System.Drawing.Size(335, 5);
            this.lntop.TabIndex = 135;
            this.lntop.Visible = false;
            // 
            // lnright
            // 
            this.lnright.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lnright.BackColor = System.Drawing.Color.White;
            this.lnright.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lnright.Location = new System.Drawing.Point(334, 0);
            this.lnright.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lnright.Name = "lnright";
            this.lnright.Size = new System.Drawing.Size(5, 164);
            this.lnright.TabIndex = 134;
            this.lnright.Visible = false;
            // 
            // lnleft
            // 
            this.lnleft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lnleft.BackColor = System.Drawing.Color.White;
            this.lnleft.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lnleft.Location = new System.Drawing.Point(0, 0);
            this.lnleft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lnleft.Name = "lnleft";
            this.lnleft.Size = new System.Drawing.Size(5, 166);
            this.lnleft.TabIndex = 133;
            this.lnleft.Visible = false;
            // 
            // frmInputBox
            // 
            this.AcceptButton = this.btn1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(341, 164);
            this.Controls.Add(this.lnbottom);
            this.Controls.Add(this.lntop);
            this.Controls.Add(this.lnright);
            this.Controls.Add(this.lnleft);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmMsgBox";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmInputBox_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMsgBox_KeyDown);
            this.Load += new System.EventHandler(this.frmMsgBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn1;
        private System.Windows.Forms.Button btn2;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.Label lnbottom;
        private System.Windows.Forms.Label lntop;
        private System.Windows.Forms.Label lnright;
        private System.Windows.Forms.Label lnleft;
    }
}
