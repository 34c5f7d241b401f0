namespace AlleTo
{
    partial class ConnForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tc_desk = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tc_desk
            // 
            this.tc_desk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_desk.Location = new System.Drawing.Point(0, 0);
            this.tc_desk.Name = "tc_desk";
            this.tc_desk.SelectedIndex = 0;
            this.tc_desk.Size = new System.Drawing.Size(1024, 700);
            this.tc_desk.TabIndex = 0;
            // 
            // ConnForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.tc_desk);
            this.Name = "ConnForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "远程桌面助手";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConnForm_FormClosed);
            this.Load += new System.EventHandler(this.ConnForm_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tc_desk;
    }
}
