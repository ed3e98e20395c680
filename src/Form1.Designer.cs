namespace YoutubeDownloaderStart
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbl_UpdateInfo;
        private System.Windows.Forms.Label lbl_CurrentVer;
        private System.Windows.Forms.Label lbl_LatestVere;
        private System.Windows.Forms.Label lbl_Value_CurrentVer;
        private System.Windows.Forms.Label lbl_Value_LatestVer;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lbl_Message;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbl_persent;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_UpdateInfo = new System.Windows.Forms.Label();
            this.lbl_CurrentVer = new System.Windows.Forms.Label();
            this.lbl_LatestVere = new System.Windows.Forms.Label();
            this.lbl_Value_CurrentVer = new System.Windows.Forms.Label();
            this.lbl_Value_LatestVer = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbl_Message = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_persent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_UpdateInfo
            // 
            this.lbl_UpdateInfo.AutoSize = true;
            this.lbl_UpdateInfo.Font = new System.Drawing.Font("MS Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_UpdateInfo.Location = new System.Drawing.Point(43, 32);
            this.lbl_UpdateInfo.Name = "lbl_UpdateInfo";
            this.lbl_UpdateInfo.Size = new System.Drawing.Size(170, 16);
            this.lbl_UpdateInfo.TabIndex = 0;
            this.lbl_UpdateInfo.Text = "Update Information";
            // 
            // lbl_CurrentVer
            // 
            this.lbl_CurrentVer.AutoSize = true;
            this.lbl_CurrentVer.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_CurrentVer.Location = new System.Drawing.Point(107, 74);
            this.lbl_CurrentVer.Name = "lbl_CurrentVer";
            this.lbl_CurrentVer.Size = new System.Drawing.Size(126, 14);
            this.lbl_CurrentVer.TabIndex = 1;
            this.lbl_CurrentVer.Text = "Current Version：";
            // 
            // lbl_LatestVere
            // 
            this.lbl_LatestVere.AutoSize = true;
            this.lbl_LatestVere.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_LatestVere.Location = new System.Drawing.Point(114, 112);
            this.lbl_LatestVere.Name = "lbl_LatestVere";
            this.lbl_LatestVere.Size = new System.Drawing.Size(119, 14);
            this.lbl_LatestVere.TabIndex = 2;
            this.lbl_LatestVere.Text = "Latest Version：";
            // 
            // lbl_Value_CurrentVer
            // 
            this.lbl_Value_CurrentVer.AutoSize = true;
            this.lbl_Value_CurrentVer.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_Value_CurrentVer.Location = new System.Drawing.Point(246, 74);
            this.lbl_Value_CurrentVer.Name = "lbl_Value_CurrentVer";
            this.lbl_Value_CurrentVer.Size = new System.Drawing.Size(0, 14);
            this.lbl_Value_CurrentVer.TabIndex = 3;
            // 
            // lbl_Value_LatestVer
            // 
            this.lbl_Value_LatestVer.AutoSize = true;
            this.lbl_Value_LatestVer.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_Value_LatestVer.Location = new System.Drawing.Point(246, 112);
            this.lbl_Value_LatestVer.Name = "lbl_Value_LatestVer";
            this.lbl_Value_LatestVer.Size = new System.Drawing.Size(0, 14);
            this.lbl_Value_LatestVer.TabIndex = 4;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpdate.Location = new System.Drawing.Point(67, 193);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(81, 28);
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSkip.Location = new System.Drawing.Point(203, 193);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(81, 28);
            this.btnSkip.TabIndex = 6;
            this.btnSkip.Text = "Skip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("MS Gothic", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(335, 193);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbl_Message
            // 
            this.lbl_Message.AutoSize = true;
            this.lbl_Message.Location = new System.Drawing.Point(67, 143);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new System.Drawing.Size(0, 12);
            this.lbl_Message.TabIndex = 8;
            this.lbl_Message.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(67, 164);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(276, 15);
            this.progressBar1.TabIndex = 9;
            this.progressBar1.Visible = false;
            // 
            // lbl_persent
            // 
            this.lbl_persent.AutoSize = true;
            this.lbl_persent.Location = new System.Drawing.Point(351, 166);
            this.lbl_persent.Name = "lbl_persent";
            this.lbl_persent.Size = new System.Drawing.Size(0, 12);
            this.lbl_persent.TabIndex = 10;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(467, 249);
            this.Controls.Add(this.lbl_persent);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbl_Message);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.lbl_Value_LatestVer);
            this.Controls.Add(this.lbl_Value_CurrentVer);
            this.Controls.Add(this.lbl_LatestVere);
            this.Controls.Add(this.lbl_CurrentVer);
            this.Controls.Add(this.lbl_UpdateInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
