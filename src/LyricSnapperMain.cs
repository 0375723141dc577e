/*
 * The main window gets lyrics from the web for a typed artist and song. While "Integrate with
 * iTunes" is checked and connected, it instead fills those fields from the track iTunes plays. The
 * constructor routes the iTunesManager play and track-change events to ShowPlayingTrack. That
 * method shows lyrics already stored on the track, or else searches through SearchLyrics, and can
 * write what it finds back to the track. Each change of the integrate box or of the connection
 * ends in UpdateSearchFields, which locks or unlocks the fields. Both checkboxes are restored from
 * Settings on load and saved on close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using iTunesLib;
using LyricSnapper.Properties;

namespace LyricSnapper
{
    /// <summary>
    /// LyricSnapperMain is the main window: it finds the lyrics of a typed song or of the track that
    /// iTunes plays.
    /// </summary>
    class LyricSnapperMain : Form
    {
        #region Private Fields

        /// <summary>
        /// Container that owns the tooltip, created with it in InitializeComponent, so Dispose
        /// frees it along with the form.
        /// </summary>
        private IContainer components;
        private Label _lblArtist;
        private TextBox _txtArtist;
        private Label _lblSong;
        private TextBox _txtSong;
        private Button _btnFind;
        private Label _lblSearchInfo;
        private TextBox _txtLyrics;
        private CheckBox _chkIntegrate;
        private CheckBox _chkSaveWhilePlaying;
        private Button _btnBulkUpdate;
        private LinkLabel _lnkDocumentation;
        private Label _lblStatus;
        private ToolTip _toolTip;

        /// <summary>
        /// The form's one manager, created in the constructor. It is connected from the integrate
        /// box's handler and disposed when the box is cleared, the connection is killed or the form
        /// closes. Every BulkUpdate window receives this same instance.
        /// </summary>
        private iTunesManager _iTunesManager;
        #endregion


        #region Form code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._lblArtist = new System.Windows.Forms.Label();
            this._txtArtist = new System.Windows.Forms.TextBox();
            this._lblSong = new System.Windows.Forms.Label();
            this._txtSong = new System.Windows.Forms.TextBox();
            this._btnFind = new System.Windows.Forms.Button();
            this._lblSearchInfo = new System.Windows.Forms.Label();
            this._txtLyrics = new System.Windows.Forms.TextBox();
            this._chkIntegrate = new System.Windows.Forms.CheckBox();
            this._chkSaveWhilePlaying = new System.Windows.Forms.CheckBox();
            this._btnBulkUpdate = new System.Windows.Forms.Button();
            this._lnkDocumentation = new System.Windows.Forms.LinkLabel();
            this._lblStatus = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // _lblArtist
            // 
            this._lblArtist.AutoSize = true;
            this._lblArtist.Location = new System.Drawing.Point(12, 15);
            this._lblArtist.Name = "_lblArtist";
            this._lblArtist.TabIndex = 0;
            this._lblArtist.Text = "Artist";
            // 
            // _txtArtist
            // 
            this._txtArtist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._txtArtist.Location = new System.Drawing.Point(60, 12);
            this._txtArtist.Name = "_txtArtist";
            this._txtArtist.Size = new System.Drawing.Size(318, 20);
            this._txtArtist.TabIndex = 1;
            // 
            // _lblSong
            // 
            this._lblSong.AutoSize = true;
            this._lblSong.Location = new System.Drawing.Point(12, 41);
            this._lblSong.Name = "_lblSong";
            this._lblSong.TabIndex = 2;
            this._lblSong.Text = "Song";
            // 
            // _txtSong
            // 
            this._txtSong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._txtSong.Location = new System.Drawing.Point(60, 38);
            this._txtSong.Name = "_txtSong";
            this._txtSong.Size = new System.Drawing.Size(318, 20);
            this._txtSong.TabIndex = 3;
            // 
            // _btnFind
            // 
            this._btnFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnFind.Location = new System.Drawing.Point(390, 36);
            this._btnFind.Name = "_btnFind";
            this._btnFind.Size = new System.Drawing.Size(78, 23);
            this._btnFind.TabIndex = 4;
            this._btnFind.Text = "Find";
            this._btnFind.Click += new System.EventHandler(this._btnFind_Click);
            // 
            // _lblSearchInfo
            // 
            this._lblSearchInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lblSearchInfo.Location = new System.Drawing.Point(12, 64);
            this._lblSearchInfo.Name = "_lblSearchInfo";
            this._lblSearchInfo.Size = new System.Drawing.Size(456, 28);
            this._lblSearchInfo.TabIndex = 5;
            // 
            // _txtLyrics
            // 
            this._txtLyrics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._txtLyrics.Location = new System.Drawing.Point(12, 96);
            this._txtLyrics.Multiline = true;
            this._txtLyrics.Name = "_txtLyrics";
            this._txtLyrics.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._txtLyrics.Size = new System.Drawing.Size(456, 228);
            this._txtLyrics.TabIndex = 6;
            // 
            // _chkIntegrate
            // 
            this._chkIntegrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._chkIntegrate.AutoSize = true;
            this._chkIntegrate.Location = new System.Drawing.Point(12, 334);
            this._chkIntegrate.Name = "_chkIntegrate";
            this._chkIntegrate.TabIndex = 7;
            this._chkIntegrate.Text = "Integrate with iTunes";
            this._toolTip.SetToolTip(this._chkIntegrate, Resources.AutoIntegrateWithITunesTooltip);
            this._chkIntegrate.CheckedChanged += new System.EventHandler(this._chkIntegrate_CheckedChanged);
            // 
            // _chkSaveWhilePlaying
            // 
            this._chkSaveWhilePlaying.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._chkSaveWhilePlaying.AutoSize = true;
            this._chkSaveWhilePlaying.Location = new System.Drawing.Point(170, 334);
            this._chkSaveWhilePlaying.Name = "_chkSaveWhilePlaying";
            this._chkSaveWhilePlaying.TabIndex = 8;
            this._chkSaveWhilePlaying.Text = "Save lyrics while playing";
            this._toolTip.SetToolTip(this._chkSaveWhilePlaying, Resources.SaveWhilePlayingTooltip);
            // 
            // _btnBulkUpdate
            // 
            this._btnBulkUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnBulkUpdate.Location = new System.Drawing.Point(390, 330);
            this._btnBulkUpdate.Name = "_btnBulkUpdate";
            this._btnBulkUpdate.Size = new System.Drawing.Size(78, 23);
            this._btnBulkUpdate.TabIndex = 9;
            this._btnBulkUpdate.Text = "Bulk Update";
            this._btnBulkUpdate.Click += new System.EventHandler(this._btnBulkUpdate_Click);
            // 
            // _lnkDocumentation
            // 
            this._lnkDocumentation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lnkDocumentation.AutoSize = true;
            this._lnkDocumentation.Location = new System.Drawing.Point(12, 362);
            this._lnkDocumentation.Name = "_lnkDocumentation";
            this._lnkDocumentation.TabIndex = 10;
            this._lnkDocumentation.TabStop = true;
            this._lnkDocumentation.Text = "Documentation";
            this._lnkDocumentation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._lnkDocumentation_LinkClicked);
            // 
            // _lblStatus
            // 
            this._lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._lblStatus.Location = new System.Drawing.Point(0, 384);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Size = new System.Drawing.Size(480, 36);
            this._lblStatus.TabIndex = 11;
            // 
            // LyricSnapperMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 420);
            this.Controls.Add(this._lblArtist);
            this.Controls.Add(this._txtArtist);
            this.Controls.Add(this._lblSong);
            this.Controls.Add(this._txtSong);
            this.Controls.Add(this._btnFind);
            this.Controls.Add(this._lblSearchInfo);
            this.Controls.Add(this._txtLyrics);
            this.Controls.Add(this._chkIntegrate);
            this.Controls.Add(this._chkSaveWhilePlaying);
            this.Controls.Add(this._btnBulkUpdate);
            this.Controls.Add(this._lnkDocumentation);
            this.Controls.Add(this._lblStatus);
            this.Icon = Resources.turtle_icon_32;
            this.Name = "LyricSnapperMain";
            this.Text = "LyricSnapper";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LyricSnapperMain_FormClosing);
            this.Load += new System.EventHandler(this.LyricSnapperMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Public Constructor(s)

        /// <summary>
        /// Initializes a new instance of the LyricSnapperMain class, with the iTunesManager that it
        /// and the bulk update share.
        /// </summary>
        public LyricSnapperMain()
        {
            InitializeComponent();
            _iTunesManager = new iTunesManager();
            // Playback starting and the track changing share one handler, so either one refreshes
            // the shown track.
            _iTunesManager.PlayerPlayEvent += new EventHandler(iTunesManager_PlayingTrackChanged);
            _iTunesManager.PlayerTrackChanged += new EventHandler(iTunesManager_PlayingTrackChanged);
            _iTunesManager.KillConnection += new EventHandler(iTunesManager_KillConnection);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Restores the saved choices. The order matters: the save box is set before the integrate
        /// box, because checking integrate can at once fetch and save lyrics for the playing track.
        /// </summary>
        private void LyricSnapperMain_Load(object sender, EventArgs e)
        {
            if (Settings.Default.FirstRun)
            {
                MessageBox.Show(Resources.CopyrightDisclaimer);
                // Saved to disk only in FormClosing, so the disclaimer reappears if the program
                // ends before the form closes.
                Settings.Default.FirstRun = false;
            }
            _chkSaveWhilePlaying.Checked = Settings.Default.SaveLyricsWhilePlaying;
            // Setting Checked to true raises CheckedChanged, which connects. When the value does
            // not change, no event fires, hence the explicit UpdateSearchFields call after it.
            _chkIntegrate.Checked = Settings.Default.IntegrateWithITunes;
            UpdateSearchFields();
        }

        private void LyricSnapperMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.IntegrateWithITunes = _chkIntegrate.Checked;
            Settings.Default.SaveLyricsWhilePlaying = _chkSaveWhilePlaying.Checked;
            Settings.Default.Save();
            // Disposes only a live connection; after an earlier Dispose nothing more is done.
            if (_iTunesManager.Connected)
            {
                _iTunesManager.Dispose();
            }
        }

        /// <summary>
        /// Connects when the box is checked and the manager is not connected, and disposes when it
        /// is cleared while connected. Any other combination only refreshes the fields.
        /// </summary>
        private void _chkIntegrate_CheckedChanged(object sender, EventArgs e)
        {
            if (_chkIntegrate.Checked && !_iTunesManager.Connected)
            {
                try
                {
                    _iTunesManager.Connect();
                }
                catch (COMException ex)
                {
                    // iTunes is not there: unchecking updates the fields.
                    _lblStatus.Text = ex.Message;
                    // Clearing the box here re-enters this handler with the box cleared. The early
                    // return avoids refreshing the fields a second time.
                    _chkIntegrate.Checked = false;
                    return;
                }
                // Connect can return without an exception yet leave Connected false, so the
                // playing track is read only after this check.
                if (_iTunesManager.Connected)
                {
                    ShowPlayingTrack();
                }
            }
            else if (!_chkIntegrate.Checked && _iTunesManager.Connected)
            {
                _iTunesManager.Dispose();
            }
            UpdateSearchFields();
        }

        private void iTunesManager_PlayingTrackChanged(object sender, EventArgs e)
        {
            // Events can still arrive before the box reflects the connection; they are ignored
            // unless it is checked.
            if (_chkIntegrate.Checked)
            {
                ShowPlayingTrack();
            }
        }

        private void iTunesManager_KillConnection(object sender, EventArgs e)
        {
            // The box stays checked. UpdateSearchFields also looks at Connected, which is what can
            // make the fields editable again.
            _iTunesManager.Dispose();
            UpdateSearchFields();
        }

        private void _btnFind_Click(object sender, EventArgs e)
        {
            // A song of only spaces counts as empty; the artist may be left blank.
            if (_txtSong.Text.Trim().Length == 0)
            {
                _lblStatus.Text = "Fill in a song to search for its lyrics";
                return;
            }
            SearchLyrics(_txtArtist.Text, _txtSong.Text);
        }

        private void _btnBulkUpdate_Click(object sender, EventArgs e)
        {
            // Each click opens another window without blocking this one; the window is owned by
            // this form.
            BulkUpdate bulkUpdate = new BulkUpdate();
            bulkUpdate.iTunesManager = _iTunesManager;
            bulkUpdate.Show(this);
        }

        private void _lnkDocumentation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Resources.DocumentationUrl);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Shows the track that iTunes plays with its lyrics, from iTunes or else from the web.
        /// </summary>
        private void ShowPlayingTrack()
        {
            // The cast yields null both when nothing plays and when the track is not a file track,
            // such as a stream. In that case the fields keep their old text.
            IITFileOrCDTrack track = _iTunesManager.iTunesApp.CurrentTrack as IITFileOrCDTrack;
            if (track == null)
            {
                _lblStatus.Text = Resources.ITunesPlayingNonSong;
                return;
            }
            _txtArtist.Text = track.Artist;
            _txtSong.Text = track.Name;
            string lyrics = track.Lyrics;
            // Lyrics stored in iTunes win, and no web search is made.
            if (!string.IsNullOrEmpty(lyrics))
            {
                _txtLyrics.Text = lyrics;
                _lblStatus.Text = Resources.UsingITunesTrackLyrics;
                return;
            }
            lyrics = SearchLyrics(track.Artist, track.Name);
            // Null means nothing was found or the download failed, so nothing is written. Writing
            // sets the track's stored lyrics.
            if (lyrics != null && _chkSaveWhilePlaying.Checked)
            {
                track.Lyrics = lyrics;
            }
        }

        /// <summary>
        /// Searches the web for a song's lyrics and shows them.
        /// </summary>
        /// <returns>The lyrics found, or null.</returns>
        private string SearchLyrics(string artist, string song)
        {
            string lyrics;
            try
            {
                lyrics = LyricSearch.FindLyrics(artist, song);
            }
            catch (WebException ex)
            {
                // Only the results page download reaches here; FindLyrics skips candidate pages
                // that fail. The lyrics box keeps its previous text.
                _lblStatus.Text = ex.Message;
                return null;
            }
            // When nothing is found this clears the box, since a null Text shows as empty.
            _txtLyrics.Text = lyrics;
            _lblStatus.Text = lyrics == null ? "No lyrics found for " + song : Resources.SongCopyrightDisclaimer;
            return lyrics;
        }

        /// <summary>
        /// Makes the search fields read-only while iTunes fills them, editable otherwise.
        /// </summary>
        private void UpdateSearchFields()
        {
            // Example: the box is still checked but the connection was killed, so integrated is
            // false and the fields become editable.
            bool integrated = _chkIntegrate.Checked && _iTunesManager.Connected;
            _txtArtist.ReadOnly = integrated;
            _txtSong.ReadOnly = integrated;
            _lblSearchInfo.Text = integrated ? Resources.SearchInstructions : Resources.SearchFieldsDisabled;
        }

        #endregion
    }
}
