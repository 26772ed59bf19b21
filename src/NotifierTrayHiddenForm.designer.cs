using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Notify2
{
    partial class NotifierTrayHiddenForm : Form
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkMailTimer = new System.Windows.Forms.Timer(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.unreadMailSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lastSeenCountMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.clearUnreadMarkToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openInboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkMailNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkMailTimer
            // 
            this.checkMailTimer.Interval = 120000;
            this.checkMailTimer.Tick += new System.EventHandler(this.checkMailTimer_Tick);
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unreadMailSummaryToolStripMenuItem,
            this.lastSeenCountMenuItem,
            this.toolStripSeparator2,
            this.clearUnreadMarkToolStripMenuItem1,
            this.openInboxToolStripMenuItem,
            this.checkMailNowToolStripMenuItem,
            this.toolStripSeparator1,
            this.propertiesToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(203, 214);
            this.trayMenu.Opened += new System.EventHandler(this.trayMenu_Opened);
            this.trayMenu.Opening += new System.ComponentModel.CancelEventHandler(this.trayMenu_Opening);
            // 
            // unreadMailSummaryToolStripMenuItem
            // 
            this.unreadMailSummaryToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.unreadMailSummaryToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.unreadMailSummaryToolStripMenuItem.Name = "unreadMailSummaryToolStripMenuItem";
            this.unreadMailSummaryToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.unreadMailSummaryToolStripMenuItem.Text = "Unread mail summary:";
            this.unreadMailSummaryToolStripMenuItem.Click += new System.EventHandler(this.openInboxToolStripMenuItem_Click);
            // 
            // lastSeenCountMenuItem
            // 
            this.lastSeenCountMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.lastSeenCountMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lastSeenCountMenuItem.Name = "lastSeenCountMenuItem";
            this.lastSeenCountMenuItem.Size = new System.Drawing.Size(202, 22);
            this.lastSeenCountMenuItem.Text = "lastseencount";
            this.lastSeenCountMenuItem.Click += new System.EventHandler(this.openInboxToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
            // 
            // clearUnreadMarkToolStripMenuItem1
            // 
            this.clearUnreadMarkToolStripMenuItem1.Name = "clearUnreadMarkToolStripMenuItem1";
            this.clearUnreadMarkToolStripMenuItem1.Size = new System.Drawing.Size(202, 22);
            this.clearUnreadMarkToolStripMenuItem1.Text = "&Clear unread mark";
            this.clearUnreadMarkToolStripMenuItem1.Click += new System.EventHandler(this.clearUnreadMarkToolStripMenuItem1_Click);
            // 
            // openInboxToolStripMenuItem
            // 
            this.openInboxToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.openInboxToolStripMenuItem.Name = "openInboxToolStripMenuItem";
            this.openInboxToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.openInboxToolStripMenuItem.Text = "Open &Inbox";
            this.openInboxToolStripMenuItem.Click += new System.EventHandler(this.openInboxToolStripMenuItem_Click);
            // 
            // checkMailNowToolStripMenuItem
            // 
            this.checkMailNowToolStripMenuItem.Name = "checkMailNowToolStripMenuItem";
            this.checkMailNowToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.checkMailNowToolStripMenuItem.Text = "Check mail now";
            this.checkMailNowToolStripMenuItem.Click += new System.EventHandler(this.checkMailNowToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(199, 6);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.propertiesToolStripMenuItem.Text = "&Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayMenu;
            this.trayIcon.Visible = true;
            this.trayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseClick);
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseDoubleClick);
            // 
            // NotifierTrayHiddenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "NotifierTrayHiddenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "NotifierTrayHiddenForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.NotifierTrayHiddenForm_Load);
            this.Shown += new System.EventHandler(this.NotifierTrayHiddenForm_Shown);
            this.trayMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer checkMailTimer;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.ToolStripMenuItem unreadMailSummaryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lastSeenCountMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem clearUnreadMarkToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem openInboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkMailNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon trayIcon;
    }
}
