/*
 * Lists iTunes playlists, shows the tracks of the ones selected with check boxes, and fills in
 * lyrics for the checked tracks. On load it connects the assigned iTunesManager if needed and
 * fills the playlist box. Choosing playlists rebuilds the song list, and each item keeps its track
 * in Tag. Selecting a song shows its stored lyrics. The update button asks LyricSearch for each
 * checked track's lyrics, saves any found back to the track, then refreshes the lyrics box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using iTunesLib;

namespace LyricSnapper
{
    /// <summary>
    /// BulkUpdate is the Form (User Interface) for updating many songs' lyrics from iTunes.
    /// </summary>
    class BulkUpdate : Form
    {
        #region Private Fields

        private IContainer components;
        private SplitContainer _splitMain;
        private SplitContainer _splitContainer;
        private SplitContainer _splitPlaylistSongs;
        private ListBox _lbPlaylists;
        private Label _lblPlaylist;
        private SplitContainer _containerSongsAndLyrics;
        private Label _lblSongs;
        private ListView _lvSongs;
        private ColumnHeader _ArtistName;
        private ColumnHeader _songName;
        private TextBox _txtSongLyrics;
        private Label _lblSelectedSongLyrics;
        private Button _btnUpdateLyrics;

        /// <summary>
        /// Set from outside through the iTunesManager property before the form loads; if it is
        /// still null at load, the form stays empty.
        /// </summary>
        private iTunesManager _iTunesManager;
        #endregion


        #region Form code

        /// <summary>
        /// Disposes the component container only on an explicit dispose, then lets the base Form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested splits: lists above and the button below, then playlists on the left
        /// and songs over lyrics on the right. Layout stays suspended until every control is added,
        /// so it is computed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkUpdate));
            this._splitMain = new System.Windows.Forms.SplitContainer();
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._splitPlaylistSongs = new System.Windows.Forms.SplitContainer();
            this._lbPlaylists = new System.Windows.Forms.ListBox();
            this._lblPlaylist = new System.Windows.Forms.Label();
            this._containerSongsAndLyrics = new System.Windows.Forms.SplitContainer();
            this._lblSongs = new System.Windows.Forms.Label();
            this._lvSongs = new System.Windows.Forms.ListView();
            this._ArtistName = new System.Windows.Forms.ColumnHeader();
            this._songName = new System.Windows.Forms.ColumnHeader();
            this._txtSongLyrics = new System.Windows.Forms.TextBox();
            this._lblSelectedSongLyrics = new System.Windows.Forms.Label();
            this._btnUpdateLyrics = new System.Windows.Forms.Button();
            this._splitMain.Panel1.SuspendLayout();
            this._splitMain.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this._splitPlaylistSongs.Panel1.SuspendLayout();
            this._splitPlaylistSongs.Panel2.SuspendLayout();
            this._splitPlaylistSongs.SuspendLayout();
            this._containerSongsAndLyrics.Panel1.SuspendLayout();
            this._containerSongsAndLyrics.Panel2.SuspendLayout();
            this._containerSongsAndLyrics.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitMain
            // 
            this._splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitMain.Location = new System.Drawing.Point(0, 0);
            this._splitMain.Name = "_splitMain";
            this._splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitMain.Panel1
            // 
            this._splitMain.Panel1.Controls.Add(this._splitContainer);
            // 
            // _splitMain.Panel2
            // 
            this._splitMain.Panel2.Controls.Add(this._btnUpdateLyrics);
            this._splitMain.Size = new System.Drawing.Size(645, 494);
            this._splitMain.SplitterDistance = 454;
            this._splitMain.TabIndex = 0;
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.Controls.Add(this._splitPlaylistSongs);
            this._splitContainer.Size = new System.Drawing.Size(645, 454);
            this._splitContainer.SplitterDistance = 96;
            this._splitContainer.TabIndex = 1;
            // 
            // _splitPlaylistSongs
            // 
            this._splitPlaylistSongs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitPlaylistSongs.Location = new System.Drawing.Point(0, 0);
            this._splitPlaylistSongs.Name = "_splitPlaylistSongs";
            // 
            // _splitPlaylistSongs.Panel1
            // 
            this._splitPlaylistSongs.Panel1.Controls.Add(this._lbPlaylists);
            this._splitPlaylistSongs.Panel1.Controls.Add(this._lblPlaylist);
            // 
            // _splitPlaylistSongs.Panel2
            // 
            this._splitPlaylistSongs.Panel2.Controls.Add(this._containerSongsAndLyrics);
            this._splitPlaylistSongs.Size = new System.Drawing.Size(645, 354);
            this._splitPlaylistSongs.SplitterDistance = 272;
            this._splitPlaylistSongs.TabIndex = 0;
            // 
            // _lbPlaylists
            // 
            this._lbPlaylists.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lbPlaylists.FormattingEnabled = true;
            this._lbPlaylists.Location = new System.Drawing.Point(6, 20);
            this._lbPlaylists.Name = "_lbPlaylists";
            this._lbPlaylists.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._lbPlaylists.Size = new System.Drawing.Size(263, 329);
            this._lbPlaylists.TabIndex = 1;
            this._lbPlaylists.SelectedValueChanged += new System.EventHandler(this._lbPlaylists_SelectedValueChanged);
            // 
            // _lblPlaylist
            // 
            this._lblPlaylist.AutoSize = true;
            this._lblPlaylist.Location = new System.Drawing.Point(3, 4);
            this._lblPlaylist.Name = "_lblPlaylist";
            this._lblPlaylist.Size = new System.Drawing.Size(77, 13);
            this._lblPlaylist.TabIndex = 0;
            this._lblPlaylist.Text = "Select Playlists";
            // 
            // _containerSongsAndLyrics
            // 
            this._containerSongsAndLyrics.Dock = System.Windows.Forms.DockStyle.Fill;
            this._containerSongsAndLyrics.Location = new System.Drawing.Point(0, 0);
            this._containerSongsAndLyrics.Name = "_containerSongsAndLyrics";
            this._containerSongsAndLyrics.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _containerSongsAndLyrics.Panel1
            // 
            this._containerSongsAndLyrics.Panel1.Controls.Add(this._lblSongs);
            this._containerSongsAndLyrics.Panel1.Controls.Add(this._lvSongs);
            // 
            // _containerSongsAndLyrics.Panel2
            // 
            this._containerSongsAndLyrics.Panel2.Controls.Add(this._txtSongLyrics);
            this._containerSongsAndLyrics.Panel2.Controls.Add(this._lblSelectedSongLyrics);
            this._containerSongsAndLyrics.Size = new System.Drawing.Size(369, 354);
            this._containerSongsAndLyrics.SplitterDistance = 164;
            this._containerSongsAndLyrics.TabIndex = 0;
            // 
            // _lblSongs
            // 
            this._lblSongs.AutoSize = true;
            this._lblSongs.Location = new System.Drawing.Point(3, 4);
            this._lblSongs.Name = "_lblSongs";
            this._lblSongs.Size = new System.Drawing.Size(166, 13);
            this._lblSongs.TabIndex = 3;
            this._lblSongs.Text = "Lists of songs that will be updated";
            // 
            // _lvSongs
            // 
            this._lvSongs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lvSongs.CheckBoxes = true;
            this._lvSongs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._ArtistName,
            this._songName});
            this._lvSongs.Location = new System.Drawing.Point(0, 23);
            this._lvSongs.MultiSelect = false;
            this._lvSongs.Name = "_lvSongs";
            this._lvSongs.Size = new System.Drawing.Size(366, 138);
            this._lvSongs.TabIndex = 2;
            this._lvSongs.UseCompatibleStateImageBehavior = false;
            this._lvSongs.View = System.Windows.Forms.View.Details;
            this._lvSongs.SelectedIndexChanged += new System.EventHandler(this._lvSongs_SelectedIndexChanged);
            // 
            // _ArtistName
            // 
            this._ArtistName.Text = "Artist";
            this._ArtistName.Width = 127;
            // 
            // _songName
            // 
            this._songName.Text = "Song";
            this._songName.Width = 147;
            // 
            // _txtSongLyrics
            // 
            this._txtSongLyrics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._txtSongLyrics.Location = new System.Drawing.Point(3, 21);
            this._txtSongLyrics.Multiline = true;
            this._txtSongLyrics.Name = "_txtSongLyrics";
            this._txtSongLyrics.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._txtSongLyrics.Size = new System.Drawing.Size(363, 154);
            this._txtSongLyrics.TabIndex = 1;
            // 
            // _lblSelectedSongLyrics
            // 
            this._lblSelectedSongLyrics.AutoSize = true;
            this._lblSelectedSongLyrics.Location = new System.Drawing.Point(6, 4);
            this._lblSelectedSongLyrics.Name = "_lblSelectedSongLyrics";
            this._lblSelectedSongLyrics.Size = new System.Drawing.Size(178, 13);
            this._lblSelectedSongLyrics.TabIndex = 0;
            this._lblSelectedSongLyrics.Text = "Selected Song\'s Lyrics (from iTunes)";
            // 
            // _btnUpdateLyrics
            // 
            this._btnUpdateLyrics.Location = new System.Drawing.Point(6, 6);
            this._btnUpdateLyrics.Name = "_btnUpdateLyrics";
            this._btnUpdateLyrics.Size = new System.Drawing.Size(100, 23);
            this._btnUpdateLyrics.TabIndex = 0;
            this._btnUpdateLyrics.Text = "Update Lyrics";
            this._btnUpdateLyrics.Click += new System.EventHandler(this._btnUpdateLyrics_Click);
            // 
            // BulkUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 494);
            this.Controls.Add(this._splitMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BulkUpdate";
            this.Text = "BulkUpdate";
            this.Load += new System.EventHandler(this.BulkUpdate_Load);
            this._splitMain.Panel1.ResumeLayout(false);
            this._splitMain.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            this._splitContainer.ResumeLayout(false);
            this._splitPlaylistSongs.Panel1.ResumeLayout(false);
            this._splitPlaylistSongs.Panel1.PerformLayout();
            this._splitPlaylistSongs.Panel2.ResumeLayout(false);
            this._splitPlaylistSongs.ResumeLayout(false);
            this._containerSongsAndLyrics.Panel1.ResumeLayout(false);
            this._containerSongsAndLyrics.Panel1.PerformLayout();
            this._containerSongsAndLyrics.Panel2.ResumeLayout(false);
            this._containerSongsAndLyrics.Panel2.PerformLayout();
            this._containerSongsAndLyrics.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Constructor(s)

        /// <summary>
        /// Initializes a new instance of the BulkUpdate class.
        /// </summary>
        public BulkUpdate()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the iTunesManager.
        /// </summary>
        public iTunesManager iTunesManager
        {
            get
            {
                return _iTunesManager;
            }
            set
            {
                _iTunesManager = value;
            }
        }

        #endregion
        
        #region Event Handling

        /// <summary>
        /// With no manager the form stays empty; Connect is called only when not already connected.
        /// </summary>
        private void BulkUpdate_Load(object sender, EventArgs e)
        {
            if (_iTunesManager == null)
            {
                return;
            }
            if (!_iTunesManager.Connected)
            {
                _iTunesManager.Connect();
            }
            LoadPlaylists();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Items are appended and the box is never cleared, so a second call would list every
        /// playlist twice.
        /// </summary>
        private void LoadPlaylists()
        {
            AddPlaylists(_iTunesManager.GetAllPlaylists());
        }

        private void AddPlaylists(IITPlaylistCollection playlists)
        {
            foreach (IITPlaylist entry in playlists)
            {
                _lbPlaylists.Items.Add(new PlaylistListBoxItem(entry));
            }
        }

        /// <summary>
        /// The ListBox shows ToString, so this wrapper displays the playlist name while keeping the
        /// playlist object for the selection handler.
        /// </summary>
        private class PlaylistListBoxItem
        {
            private IITPlaylist _playlist;

            public IITPlaylist Playlist
            {
                get
                {
                    return _playlist;
                }
            }

            public PlaylistListBoxItem(IITPlaylist playlist)
            {
                _playlist = playlist;
            }

            public override string ToString()
            {
                return _playlist.Name;
            }
        }

        #endregion

        private void _lbPlaylists_SelectedValueChanged(object sender, EventArgs e)
        {
            // The song list is rebuilt from every selected playlist; a track in two selected
            // playlists is listed once, known by its database id, as each look-up gives a new object.
            _lvSongs.Items.Clear();
            // Contains scans the list, so with 500 tracks already listed, each new track checks up
            // to 500 ids.
            List<int> listedTracks = new List<int>();
            foreach (Object selectedItem in _lbPlaylists.SelectedItems)
            {
                PlaylistListBoxItem playlistListBoxItem = selectedItem as PlaylistListBoxItem;
                // Selected items of any other type are skipped.
                if (playlistListBoxItem != null)
                {
                    foreach (IITTrack track in playlistListBoxItem.Playlist.Tracks)
                    {
                        if (listedTracks.Contains(track.TrackDatabaseID))
                        {
                            continue;
                        }
                        listedTracks.Add(track.TrackDatabaseID);
                        // Artist fills the first column and the added subitem fills the Song
                        // column; Tag keeps the track for the lyrics box and the update button.
                        ListViewItem newItem = new ListViewItem(track.Artist);
                        newItem.Tag = track;
                        newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, track.Name));
                        _lvSongs.Items.Add(newItem);
                    }
                }
            }
        }

        private void _lvSongs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSongLyrics();
        }

        /// <summary>
        /// Searches the web for the lyrics of each checked song and saves those found in iTunes.
        /// </summary>
        private void _btnUpdateLyrics_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in _lvSongs.CheckedItems)
            {
                // Items whose track is not a file or CD track are skipped, since only that
                // interface is used here for Lyrics.
                IITFileOrCDTrack track = item.Tag as IITFileOrCDTrack;
                if (track != null)
                {
                    string lyrics = LyricSearch.FindLyrics(track.Artist, track.Name);
                    // A null result leaves the track's existing lyrics unchanged.
                    if (lyrics != null)
                    {
                        track.Lyrics = lyrics;
                    }
                }
            }
            // Refreshes the box so a selected song that was just updated shows its new lyrics.
            UpdateSongLyrics();
        }

        private void UpdateSongLyrics()
        {
            // This event also fires when the selection is cleared, and the lyrics box is then
            // emptied.
            _txtSongLyrics.Text = "";
            if (_lvSongs.SelectedItems.Count <= 0)
            {
                return;
            }

            // Only file or CD tracks carry lyrics; for other track kinds the box stays empty.
            IITFileOrCDTrack currentTrack = _lvSongs.SelectedItems[0].Tag as IITFileOrCDTrack;
            if (currentTrack != null)
            {
                _txtSongLyrics.Text = currentTrack.Lyrics;
            }
        }
    }
}
