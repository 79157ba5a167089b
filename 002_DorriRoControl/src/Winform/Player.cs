/*
 * A WinForms user control that holds one Panel and exposes that panel's native handle through a
 * Handle property that hides the control's own handle. The constructor builds the panel and then
 * colours it from the WPF application resource "BlackBrush". It reads the text that the resource's
 * ToString returns and turns it into a System.Drawing colour. ChangePlayerSize moves the panel
 * back to the origin and resizes it. The constructor needs a running WPF Application with that
 * resource.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using WinForms = System.Windows.Forms;

namespace DorriRo.Control.Winform
{
    /// <summary>
    /// 播放窗口
    /// </summary>
    public partial class Player : WinForms.UserControl
    {
        /// <summary>
        /// 窗口句柄
        /// </summary>
        public new nint Handle => plPlayer.Handle;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 构造
        /// </summary>
        public Player()
        {
            InitializeComponent();
            // InitializeComponent must run first so that plPlayer exists before its BackColor is
            // set. FindResource throws if "BlackBrush" cannot be found.
            object brush = System.Windows.Application.Current.FindResource("BlackBrush");
            this.plPlayer.BackColor = ConvertToColor(brush.ToString());
        }

        /// <summary>
        /// 改变播放面板的大小
        /// </summary>
        /// <param name="width">窗口宽</param>
        /// <param name="height">窗口高</param>
        public void ChangePlayerSize(int width, int height)
        {
            // Width and height are applied as given, with no bounds check.
            this.plPlayer.Location = new Point(0, 0);
            this.plPlayer.Width = width;
            this.plPlayer.Height = height;
        }

        /// <summary>
        /// 转换颜色
        /// </summary>
        /// <param name="color">颜色字符</param>
        /// <returns>颜色</returns>
        private Color ConvertToColor(string color)
        {
            // Expects text like "#AARRGGBB", as a WPF Color or SolidColorBrush gives from
            // ToString. Text shorter than nine characters makes Substring throw.
            int alphaColor = Convert.ToInt32(color.Substring(1, 2), 16);
            // Each two-character pair is read as hex; for example, "#FF000000" gives alpha 255 and
            // red, green and blue 0.
            int redColor = Convert.ToInt32(color.Substring(3, 2), 16);
            int greenColor = Convert.ToInt32(color.Substring(5, 2), 16);
            int blueColor = Convert.ToInt32(color.Substring(7, 2), 16);
            return Color.FromArgb(alphaColor, redColor, greenColor, blueColor);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here it stays null and only the
            // base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.plPlayer = new WinForms.Panel();
            this.SuspendLayout();
            // 
            // plPlayer
            // 
            this.plPlayer.BackColor = System.Drawing.SystemColors.Control;
            this.plPlayer.Location = new System.Drawing.Point(0, 0);
            this.plPlayer.Margin = new WinForms.Padding(0);
            this.plPlayer.Name = "plPlayer";
            this.plPlayer.Size = new System.Drawing.Size(476, 387);
            this.plPlayer.TabIndex = 0;
            // 
            // Player
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = WinForms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.plPlayer);
            this.Margin = new WinForms.Padding(0);
            this.Name = "Player";
            this.Size = new System.Drawing.Size(476, 387);
            this.ResumeLayout(false);
        }

        #endregion


        private WinForms.Panel plPlayer;
    }
}
