namespace Simulater
{
    partial class Form1
    {
        /// <summary>
        /// 디자이너 지원에 필요한 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.FrameTimer = new System.Windows.Forms.Timer(this.components);
            this.inCircle = new System.Windows.Forms.PictureBox();
            this.outCircle = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.inCircle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outCircle)).BeginInit();
            this.SuspendLayout();
            // 
            // FrameTimer
            // 
            this.FrameTimer.Enabled = true;
            this.FrameTimer.Tick += new System.EventHandler(this.FrameTimer_Tick);
            // 
            // inCircle
            // 
            this.inCircle.Location = new System.Drawing.Point(0, 0);
            this.inCircle.Margin = new System.Windows.Forms.Padding(4);
            this.inCircle.Name = "inCircle";
            this.inCircle.Size = new System.Drawing.Size(0, 0);
            this.inCircle.TabIndex = 0;
            this.inCircle.TabStop = false;
            // 
            // outCircle
            // 
            this.outCircle.Location = new System.Drawing.Point(0, 0);
            this.outCircle.Margin = new System.Windows.Forms.Padding(4);
            this.outCircle.Name = "outCircle";
            this.outCircle.Size = new System.Drawing.Size(0, 0);
            this.outCircle.TabIndex = 1;
            this.outCircle.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.outCircle);
            this.Controls.Add(this.inCircle);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form1";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.inCircle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outCircle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer FrameTimer;
        private System.Windows.Forms.PictureBox inCircle;
        private System.Windows.Forms.PictureBox outCircle;
        private System.Windows.Forms.Label label1;
    }
}
