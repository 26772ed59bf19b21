/*
 * Runs a hidden form whose tray icon polls a mail feed over HTTP with basic authentication, both
 * on a timer and on demand. Each poll parses the XML into a DataSet and counts entries issued
 * after the persisted LastSeen. It rebuilds up to five preview items at the top of the tray menu,
 * updates the tooltip and icon, and may show a balloon. LastSeen, lastPopup and
 * mostRecentEntryIssued together decide what counts as unread and what has already been announced.
 * Opening the inbox or a message first gets a signed-in link from BuildAuthUrl, then starts the
 * chosen browser. Load must create Program.OptionsForm and SendMailForm before Shown, which reads
 * the command line to pick a startup mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;

namespace Notify2
{
    public partial class NotifierTrayHiddenForm : Form
    {
        /// <summary>
        /// Position at which the bold summary header is put back, above the preview items, when
        /// there is unread mail.
        /// </summary>
        private const int EMAIL_SUMMARY_MENU_INDEX = 0;

        /// <summary>
        /// Unread total taken from the feed's fullcount value on the last successful check.
        /// </summary>
        private int fullcount = 0;
        /// <summary>
        /// Number of entries issued after LastSeen on the last check; reset to 0 when the unread
        /// mark is cleared.
        /// </summary>
        private int lastSeenCount = 0;
        /// <summary>
        /// Issue time of the newest entry already announced by a balloon or by opening the menu; a
        /// balloon is shown only for a first entry newer than this.
        /// </summary>
        private DateTime lastPopup = DateTime.MinValue;
        /// <summary>
        /// Issue time of the first entry row in the last fetched feed; becomes LastSeen when the
        /// unread mark is cleared.
        /// </summary>
        private DateTime mostRecentEntryIssued = DateTime.MinValue;
        /// <summary>
        /// Message of the last error shown in a balloon, so a repeat of the same failure shows no
        /// new balloon; cleared after a successful check.
        /// </summary>
        string lastError = "";

        /// <summary>
        /// Backed by the LastSeen setting, so the seen mark carries over between runs; the setter
        /// only assigns the in-memory setting value.
        /// </summary>
        private DateTime LastSeen
        {
            get
            {
                return Properties.Settings.Default.LastSeen;
            }
            set
            {
                Properties.Settings.Default.LastSeen = value;
            }
        }


        public NotifierTrayHiddenForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer sets the interval to 120000 ms, so once enabled this polls every two
        /// minutes.
        /// </summary>
        private void checkMailTimer_Tick(object sender, EventArgs e)
        {
            CheckMail();
        }

        /// <summary>
        /// Picks a startup mode: with no argument the settings dialog opens and polling starts only
        /// on OK; "/tray" and "/send", compared case-insensitively, first make sure a login and
        /// password exist. Any other argument does nothing here.
        /// </summary>
        private void NotifierTrayHiddenForm_Shown(object sender, EventArgs e)
        {
            string[] args = Environment.GetCommandLineArgs();
            // Element 0 is the program path, so a length of 1 means no arguments were given.
            if (args.Length == 1)
            {
                // no arguments, open the settings window
                if (DialogResult.OK == Program.OptionsForm.ShowDialog())
                {
                    CheckMail();
                    checkMailTimer.Enabled = true;
                }
            }
            else if (args[1].ToLower() == "/tray")
            {
                // Polling starts here even if the credentials dialog was cancelled with a field
                // still empty.
                EnsureLoginPwd();
                CheckMail();
                checkMailTimer.Enabled = true;
            }
            else if (args[1].ToLower() == "/send")
            {
                EnsureLoginPwd();
                Program.SendMailForm.Show();
            }
        }

        /// <summary>
        /// Reopens the settings dialog until both the login and password boxes are non-empty;
        /// Cancel ends the loop at once, even with a field still empty.
        /// </summary>
        private void EnsureLoginPwd()
        {
            while (Program.OptionsForm.loginTextBox.Text == "" || Program.OptionsForm.pwdTextBox.Text == "")
            {
                if (DialogResult.Cancel == Program.OptionsForm.ShowDialog())
                    return;
            }
        }

        /// <summary>
        /// Only when Program.FirstInstance is set is the send form passed to
        /// Program.RegisterSingleInstanceChannelAndController.
        /// </summary>
        private void NotifierTrayHiddenForm_Load(object sender, EventArgs e)
        {
            this.Visible = false;

            Program.OptionsForm = new OptionsForm();
            Program.SendMailForm = new SendMailForm();

            if (Program.FirstInstance)
                Program.RegisterSingleInstanceChannelAndController(Program.SendMailForm);

            // Both timestamps start at the persisted LastSeen, so mail marked seen in an earlier
            // run is neither counted nor announced again.
            lastPopup = LastSeen;
            mostRecentEntryIssued = LastSeen;
            // Icon resources are named by the Color setting plus a suffix: "1" highlighted, "2"
            // normal, "3" error; e.g. a Color of "red" gives "red2". A missing resource gives null
            // through the as cast.
            trayIcon.Icon = Properties.Resources.ResourceManager.GetObject(Properties.Settings.Default.Color + "2") as Icon;
            trayIcon.Text = "Initializing ...";
            // Program.StayInTray decides whether the icon is shown at all.
            trayIcon.Visible = Program.StayInTray;
        }

        /// <summary>
        /// Refreshes the tooltip as connected and asks for a 10000 ms info balloon with both
        /// counts; the caller then moves lastPopup.
        /// </summary>
        private void PoupNewMail()
        {
            UpdateIconText(true);
            trayIcon.BalloonTipTitle = "You have new mail";
            trayIcon.BalloonTipText = "Count since last seen: " + lastSeenCount + "\r\nUnread count: " + fullcount;
            trayIcon.BalloonTipIcon = ToolTipIcon.Info;
            trayIcon.ShowBalloonTip(10000);
        }

        private void HiglightTrayIcon(bool p)
        {
            if (p)
                trayIcon.Icon = Properties.Resources.ResourceManager.GetObject(Properties.Settings.Default.Color + "1") as Icon;
            else
                trayIcon.Icon = Properties.Resources.ResourceManager.GetObject(Properties.Settings.Default.Color + "2") as Icon;
        }

        /// <summary>
        /// Treats everything up to the first entry of the last check as seen: LastSeen and
        /// lastPopup move to mostRecentEntryIssued, previews go and the icon returns to normal.
        /// Nothing is refetched, so fullcount keeps its last value.
        /// </summary>
        private void ClearUnreadMark()
        {
            LastSeen = mostRecentEntryIssued;
            lastPopup = mostRecentEntryIssued;
            lastSeenCount = 0;
            CleanSummaryItems();
            UpdateIconText(HasNetwork());
            HiglightTrayIcon(false);
        }

        /// <summary>
        /// Builds "Last seen" and "Unread count" lines, with a disconnected line in front when
        /// there is no network, then cuts the text to at most 63 characters.
        /// </summary>
        private void UpdateIconText(bool hasNetwork)
        {
            string text = "";
            if (!hasNetwork)
                text += " Network disconnected\r\n";
            text += " Last seen: " + lastSeenCount + " " + "\r\n Unread count: " + fullcount + " ";
            trayIcon.Text = LimitLength(text, 63, false);
        }

        /// <summary>
        /// With appendSuffix and text longer than length, it keeps length - 4 characters and adds "
        /// ...", e.g. a 60-character title limited to 50 becomes 46 characters plus " ...", 50 in
        /// all. Otherwise it cuts at length, and shorter text comes back unchanged.
        /// </summary>
        private static string LimitLength(string text, int length, bool appendSuffix)
        {
            if (appendSuffix && text.Length > length)
            {
                string buildText = text.Substring(0, length - 4);
                return buildText + " ...";
            }
            else
                return text.Substring(0, Math.Min(text.Length, length));
        }

        /// <summary>
        /// Does one poll: with no network it only updates the tooltip; otherwise it fetches and
        /// parses the feed, rebuilds previews, updates counts, icon and tooltip, and may show a
        /// balloon. Any exception inside the try shows the error icon and, unless its message
        /// equals the previous error, an error balloon.
        /// </summary>
        private void CheckMail()
        {
            // If we do not have any network it is no point on trying to check mail
            if (!HasNetwork())
            {
                UpdateIconText(false);
                return;
            }

            // Declared outside the try so the finally block can close it after a failure part-way
            // through.
            HttpWebResponse response = null;
            try
            {
                // Show a icon to tell user we are checking mail, this will be replaced when it is finished
                trayIcon.Icon = Properties.Resources.checking;

                // Build the credentials for basic authentication
                StringBuilder paramBuilder = new StringBuilder(Program.OptionsForm.loginTextBox.Text);
                paramBuilder.Append(":");
                paramBuilder.Append(Program.OptionsForm.pwdTextBox.Text);
                // The basic authentication value is login:password as ASCII, which turns non-ASCII
                // characters into '?', then Base64 encoded in the header below.
                byte[] data = Encoding.ASCII.GetBytes(paramBuilder.ToString());

                // Build the request to Gmail webservice
                CookieContainer cookies = new CookieContainer();
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Properties.Settings.Default.FeedUrl);
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(data));
                request.CookieContainer = cookies;
                response = (HttpWebResponse)request.GetResponse();

                Stream receiveStream = response.GetResponseStream();

                // Load the result XML to DataSet
                DataSet dsXml = new DataSet();
                XmlReader xreader = XmlReader.Create(receiveStream);
                xreader.ReadString();
                dsXml.ReadXml(xreader);
                response.Close();
                // ReadXml infers a "feed" table from the root element; a missing table or
                // non-numeric count throws and ends in the error branch.
                fullcount = int.Parse(dsXml.Tables["feed"].Rows[0]["fullcount"] as String);

                // Lets clean off old summary items on our tray binding context menu
                CleanSummaryItems();

                // Suspend layout while the menu items are resized and added
                trayMenu.AutoSize = true;
                trayMenu.SuspendLayout();
                // Non-preview items get AutoSize back, undoing the fixed widths set by the
                // previous check so their natural size is measured again.
                foreach (ToolStripItem itemMenu in trayMenu.Items)
                {
                    if (!(itemMenu is PreviewMenuItem))
                        itemMenu.AutoSize = true;
                }

                // Width in pixels of each preview; the whole menu is later set to this width plus
                // its right padding and margin.
                int widthHeadBody = 270;

                // Traverse the unread mail of last messages and populate preview list with those
                int index = 0;
                int nunreaded = 0;
                // The tables exist only when the feed had entries with authors; ReadXml links each
                // author row to its entry through the generated entry_Id column.
                if (dsXml.Tables["author"] != null && dsXml.Tables["entry"] != null)
                {
                    // Create an index on the entry ids, so authors are quickly located
                    dsXml.Tables["author"].PrimaryKey = new DataColumn[1]{ dsXml.Tables["author"].Columns["entry_Id"] };
                    foreach (DataRow row in dsXml.Tables["entry"].Rows)
                    {
                        // An hour written as "T24:" is changed to "T00:" before parsing, because
                        // DateTime.Parse rejects hour 24.
                        DateTime issued = DateTime.Parse((row["issued"] as String).Replace("T24:", "T00:"));

                        // Only entries issued after the persisted LastSeen count here, independent
                        // of the feed's fullcount.
                        if (issued > LastSeen)
                        {
                            // Every newer entry is counted, but only the first five get a preview
                            // item; later ones just raise the count.
                            nunreaded++;

                            // Skip creating preview nodes if we have more than 5, 5 previews should be enought
                            if (nunreaded > 5) continue;

                            // Identificar para quando for necessario depois
                            int id = (int)row["entry_Id"];
                            // Build the id tag
                            string msgId = row["id"] as String;
                            // The message number is the third colon-separated part of the entry
                            // id, e.g. "a:b:12345" gives "12345"; fewer than three parts throws.
                            msgId = msgId.Split(':')[2];

                            // Build the tag for the node
                            SummaryTag emailId = new SummaryTag();
                            // Formatted as uppercase hexadecimal for the message link, e.g. 255
                            // becomes "FF"; non-numeric text throws and ends the check in the
                            // error branch.
                            emailId.Id = string.Format("{0:X}", long.Parse(msgId));

                            // Search the same id on authors
                            DataRow authorRow = dsXml.Tables["author"].Rows.Find(id);
                            string headerText = authorRow["name"] as String;
                            // The header reads "author: title", with the title cut to 50
                            // characters including the " ..." suffix.
                            headerText = headerText + ": " + LimitLength((row["title"] as String), 50, true);
                            string bodyText = row["summary"] as String;
                            
                            // A preview menu item for the message
                            PreviewMenuItem nodeEmailFile = new PreviewMenuItem();
                            // A fixed 270×48 size gives every preview the same width, which the
                            // menu sizing below relies on.
                            nodeEmailFile.AutoSize = false;
                            nodeEmailFile.Size = new Size(widthHeadBody, 48);
                            nodeEmailFile.Text = "";
                            nodeEmailFile.TextHeader = headerText;
                            nodeEmailFile.TextContent = bodyText;
                            // Each preview owns its Font, which CleanSummaryItems disposes along
                            // with the item.
                            nodeEmailFile.Font = new Font("Arial narrow", 9.0f); 
                            nodeEmailFile.LineHeight = 15;
                            // The SummaryTag marks this item as a preview for CleanSummaryItems
                            // and carries the id the click handler opens.
                            nodeEmailFile.Tag = emailId;
                            nodeEmailFile.Click += new System.EventHandler(this.openEmailToolStripMenuItem_Click);
                            // Previews are inserted from index 0 in feed order, ahead of the fixed
                            // menu items.
                            trayMenu.Items.Insert(index, nodeEmailFile);
                            index++;
                        }
                    }
                }

                // Check if we have any menu to show
                if (nunreaded > 0)
                {
                    trayMenu.Items.Remove(unreadMailSummaryToolStripMenuItem);
                    // The summary header goes back to the top, above the previews.
                    trayMenu.Items.Insert(EMAIL_SUMMARY_MENU_INDEX, unreadMailSummaryToolStripMenuItem);
                    // Layout is resumed once so auto sizing measures the menu height, then
                    // suspended again before the width is fixed.
                    trayMenu.ResumeLayout(true);
                    
                    trayMenu.SuspendLayout();

                    Size sSaveMenu = trayMenu.Size;
                    trayMenu.AutoSize = false;
                    // Width becomes the preview width plus right padding and margin, e.g. 270 + 2
                    // + 0 = 272; the measured height is kept.
                    int rFinalWidth = widthHeadBody + 
                        trayMenu.Padding.Right + trayMenu.Margin.Right;
                    trayMenu.Size = new Size(rFinalWidth, sSaveMenu.Height); // Resize now with fix size on all context menu
                    // Non-preview items are stretched to the menu width minus the same padding and
                    // margin, lining them up with the 270-pixel previews.
                    int rTrimWidth = trayMenu.Size.Width - trayMenu.Padding.Right - trayMenu.Margin.Right;

                    // Resize the width of the other menu items to fill the menu
                    foreach (ToolStripItem itemEmail in trayMenu.Items)
                    {
                        if (!(itemEmail is PreviewMenuItem))
                        {
                            Size sSaveItem = itemEmail.Size;
                            itemEmail.AutoSize = false;
                            itemEmail.Size = new Size(rTrimWidth, sSaveItem.Height); // Resize now with fix size on all context menu
                        }
                    }

                    trayMenu.ResumeLayout(false);
                }
                else
                {
                    // With no unread entries the header stays out and the menu keeps auto sizing.
                    trayMenu.Items.Remove(unreadMailSummaryToolStripMenuItem);
                    trayMenu.ResumeLayout(true);
                }

                if (dsXml.Tables["entry"] != null && dsXml.Tables["entry"].Rows.Count > 0)
                    mostRecentEntryIssued = DateTime.Parse((dsXml.Tables["entry"].Rows[0]["issued"] as String).Replace("T24:", "T00:"));

                lastSeenCount = nunreaded;
                // Status, updadte the tray string
                UpdateIconText(true);
                // Steamroll the control icon with a highlight version
                HiglightTrayIcon(mostRecentEntryIssued > LastSeen && nunreaded > 0);

                // Lets see if we need to popup something
                if (nunreaded > 0)
                {
                    QUERY_USER_NOTIFICATION_STATE pquns = QUERY_USER_NOTIFICATION_STATE.QUNS_UNINITIALIZED;
                    int iResult = 0;
                    // SHQueryUserNotificationState exists only from Windows Vista, major version
                    // 6; older systems are treated as accepting notifications.
                    if (Environment.OSVersion.Version.Major > 5)
                        iResult = SHQueryUserNotificationState(ref pquns);
                    else
                        pquns = QUERY_USER_NOTIFICATION_STATE.QUNS_ACCEPTS_NOTIFICATIONS;

                    // A balloon needs a first entry newer than the last one announced, a shell
                    // accepting notifications and a call result of 0; busy, full-screen,
                    // presentation or quiet-time states suppress it.
                    if (mostRecentEntryIssued > lastPopup && pquns == QUERY_USER_NOTIFICATION_STATE.QUNS_ACCEPTS_NOTIFICATIONS && iResult == 0)
                    {
                        PoupNewMail();
                        // Recording it stops the next poll repeating the balloon for the same
                        // entry.
                        lastPopup = mostRecentEntryIssued;
                    }
                }

                // Clearing it lets the same error show its balloon again after a later failure.
                lastError = "";
            }
            catch (Exception ex)
            {
                Exception x = ex.GetBaseException();
                trayIcon.Icon = Properties.Resources.ResourceManager.GetObject(Properties.Settings.Default.Color + "3") as Icon;
                // The error icon is set every time, but a message equal to the last one returns
                // before a repeat balloon.
                if (lastError == x.Message)
                    return;

                trayIcon.BalloonTipTitle = "Error";
                lastError = x.Message;

                trayIcon.BalloonTipText = x.Message;
                // At most 57 message characters plus three characters on each side keep the
                // tooltip within 63.
                trayIcon.Text = "\r\n " + LimitLength(x.Message, 57, false) + " \r\n";

                trayIcon.BalloonTipIcon = ToolTipIcon.Error;
                trayIcon.ShowBalloonTip(10000);
            }
            finally
            {
                // Closes the response on every path, including failures after GetResponse.
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Removes the summary header and every item tagged with SummaryTag, walking backwards so
        /// removals don't shift items not yet visited, and disposes each removed item and its Font;
        /// the fixed menu items stay.
        /// </summary>
        private void CleanSummaryItems()
        {
            trayMenu.Items.Remove(unreadMailSummaryToolStripMenuItem);
            for (int i = trayMenu.Items.Count - 1; i >= 0; i--)
            {
                ToolStripItem item = trayMenu.Items[i];
                if (item != null && item.Tag is SummaryTag)
                {
                    trayMenu.Items.Remove(item);
                    item.Font.Dispose();
                    item.Dispose();
                }
            }
        }

        private void OpenInbox()
        {
            OpenInbox(Properties.Settings.Default.MailUrl);
        }

        /// <summary>
        /// Opens the given mail URL (the inbox or one message) signed in, in the chosen browser.
        /// </summary>
        private void OpenInbox(string url)
        {

            // BuildAuthUrl ends with "continue=", so the target URL is appended unescaped as that
            // parameter's value.
            string urlAuthUrl = this.BuildAuthUrl() + url;
            ChooseBrowser cbObj = Program.OptionsForm.browserComboBox.SelectedItem as ChooseBrowser;
            string openTabOption = "";
            // A profile option is added only for browsers supporting profiles when the profile box
            // isn't "<Default>"; ProfileOption is formatted with the profile name as argument 0.
            if (cbObj.SupportsProfiles && Program.OptionsForm.profileTextBox.Text != "<Default>")
                openTabOption = String.Format(cbObj.ProfileOption, Program.OptionsForm.profileTextBox.Text);

            // The default browser is reached by starting the URL itself; otherwise the browser
            // executable gets the profile option and URL as arguments.
            if (cbObj.IsDefault)
                System.Diagnostics.Process.Start(urlAuthUrl);
            else
                System.Diagnostics.Process.Start(cbObj.ApplicationPath, openTabOption + " " + urlAuthUrl);
        }

        /// <summary>
        /// A message opens as a fragment under MailUrl, e.g. id "FF" gives MailUrl + "/#inbox/FF".
        /// </summary>
        private void OpenEmail(string id)
        {
            OpenInbox(Properties.Settings.Default.MailUrl + "/#inbox/" + id);
        }

        /// <summary>
        /// Signs in with a form POST to ClientLogin, reads the SID and LSID lines of the reply,
        /// exchanges them at IssueAuthToken for a token and returns a TokenAuth URL ending in an
        /// empty continue parameter. GetResponse throws on HTTP error codes; another non-OK first
        /// reply throws a SystemException.
        /// </summary>
        private string BuildAuthUrl()
        {
            string login = Program.OptionsForm.loginTextBox.Text;
            string pwd = Program.OptionsForm.pwdTextBox.Text;

            string paramStr = "";
            paramStr += "accountType=GOOGLE";
            paramStr += "&";
            // Login and password are escaped so characters such as & or = can't split the form
            // fields.
            paramStr += "Email=" + Uri.EscapeDataString(login);
            paramStr += "&";
            paramStr += "Passwd=" + Uri.EscapeDataString(pwd);
            paramStr += "&";
            paramStr += "service=mail";
            paramStr += "&";
            paramStr += "source=googletalk";

            byte[] data = Encoding.ASCII.GetBytes(paramStr);

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Properties.Settings.Default.AccountsUrl + "/ClientLogin");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength must be set before GetRequestStream and match the bytes written.
            request.ContentLength = data.Length;
            Stream newStream = request.GetRequestStream();

            // Send the data.
            newStream.Write(data, 0, data.Length);
            newStream.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK)
            {
                Stream receiveStream = response.GetResponseStream();
                StreamReader readStream = new StreamReader(receiveStream, Encoding.ASCII);
                string responseStr = readStream.ReadToEnd();
                response.Close();

                // The reply holds one key=value pair per line; a key that doesn't appear leaves
                // its value empty.
                string[] lines = responseStr.Split(new char[2] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                string auth = "";
                string sid = "";
                string lsid = "";
                foreach (string s in lines)
                {
                    if (s.StartsWith("Auth="))
                        auth = s.Substring(5);
                    else if (s.StartsWith("SID="))
                        sid = s.Substring(4);
                    else if (s.StartsWith("LSID="))
                        lsid = s.Substring(5);
                }

                // Now request the tokens
                paramStr = "";
                paramStr += "SID=" + sid;
                paramStr += "&";
                paramStr += "LSID=" + lsid;
                paramStr += "&";
                paramStr += "service=gaia&Session=true";
                data = Encoding.ASCII.GetBytes(paramStr);
                request = (HttpWebRequest)HttpWebRequest.Create(Properties.Settings.Default.AccountsUrl + "/IssueAuthToken");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                newStream = request.GetRequestStream();

                // Send the data.
                newStream.Write(data, 0, data.Length);
                newStream.Close();
                string tokenQuery = "";
                response = (HttpWebResponse)request.GetResponse();
                // If this reply isn't OK, tokenQuery stays empty and the URL is still built with
                // an empty auth value.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    receiveStream = response.GetResponseStream();
                    readStream = new StreamReader(receiveStream, Encoding.ASCII);
                    tokenQuery = readStream.ReadToEnd();
                    response.Close();
                }
                else
                    response.Close();

                // Now the auth url
                string authUrl = Properties.Settings.Default.AccountsUrl + "/TokenAuth?auth=";
                // TrimEnd drops the trailing line break of the token reply before it goes into the
                // query string.
                authUrl += tokenQuery.TrimEnd();
                authUrl += "&service=mail&source=googletalk";
                authUrl += "&continue=";

                return authUrl;
            }
            else
            {
                response.Close();
                throw new SystemException("Auth url cannot be build");
            }
        }

        /// <summary>
        /// Reports a network when the local host name resolves to at least one address not starting
        /// with "5."; exceptions from Dns go to the caller.
        /// </summary>
        private bool HasNetwork()
        {
            IPAddress[] addrs = Dns.GetHostAddresses(Dns.GetHostName());
            bool hasNet = false;

            foreach (IPAddress addr in addrs)
            {
                string s = addr.ToString();
                if (s.StartsWith("5."))
                    // This is ignored 5.x.x.x is used on remote windows connections
                    continue;
                hasNet = true;
            }
            return hasNet;
        }

        private void clearUnreadMarkToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            ClearUnreadMark();
        }

        private void openInboxToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenInbox();
        }

        /// <summary>
        /// Every preview routes here; its SummaryTag supplies the hexadecimal message id.
        /// </summary>
        private void openEmailToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ToolStripItem menuSender = sender as ToolStripItem;

            // Get the message id, saved on the mail summary item as Tag
            String id = (menuSender.Tag as SummaryTag).Id;
            OpenEmail(id);
        }

        private void checkMailNowToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            CheckMail();
        }

        private void propertiesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.OK == Program.OptionsForm.ShowDialog()) // Only check mail if the settings dialog returns OK result
                CheckMail();
        }

        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            About.Default.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// A left click marks everything seen, then polls again so counts and previews follow the
        /// new LastSeen.
        /// </summary>
        private void trayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ClearUnreadMark();
                CheckMail();
            }
        }

        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenInbox();
        }

        /// <summary>
        /// Refreshes the counts line and shows the login in the Exit item just before the menu
        /// appears.
        /// </summary>
        private void trayMenu_Opening(object sender, CancelEventArgs e)
        {
            lastSeenCountMenuItem.Text = "Last seen count: " + lastSeenCount + " / Unread count: " + fullcount;

            if (Program.OptionsForm.loginTextBox.Text.Trim() != "")
                exitToolStripMenuItem.Text = "Exit  (" + Program.OptionsForm.loginTextBox.Text + ")";
            else
                exitToolStripMenuItem.Text = "Exit";
        }

        /// <summary>
        /// Opening the menu counts as seeing the newest entry, so no balloon follows for it.
        /// </summary>
        private void trayMenu_Opened(object sender, EventArgs e)
        {
            lastPopup = mostRecentEntryIssued;
        }

        /// <summary>
        /// Values 1 to 6 match the shell's notification states; -1 only marks a state not yet
        /// queried.
        /// </summary>
        private enum QUERY_USER_NOTIFICATION_STATE
        {
            QUNS_UNINITIALIZED = -1,
            QUNS_NOT_PRESENT = 1,
            QUNS_BUSY = 2,
            QUNS_RUNNING_D3D_FULL_SCREEN = 3,
            QUNS_PRESENTATION_MODE = 4,
            QUNS_ACCEPTS_NOTIFICATIONS = 5,
            QUNS_QUIET_TIME = 6
        }

        /// <summary>
        /// Returns an HRESULT, 0 on success, and writes the state through the ref argument.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        private static extern int SHQueryUserNotificationState(ref QUERY_USER_NOTIFICATION_STATE state);

        /// <summary>
        /// Marks preview items and holds the hexadecimal message id used to open the message.
        /// </summary>
        private class SummaryTag
        {
            public String Id;
        }
    }
    
}
