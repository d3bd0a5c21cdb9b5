/*
 * Shows a small now-playing panel for the application's audio player. Player state changes drive
 * Update, which shows the panel only while a track is playing and no other player is open, then
 * fills in cover, title, artist, album and duration. A one-second timer refreshes the position
 * text, and the Visible setter starts or stops it. RegisterAudioPlayer must be called for the
 * panel ever to appear. A click on the cover opens the music view.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using CommonUIManaged;
using CommonUIManaged.UIObjects;
using CommonUIManaged.Engine;

using VelmeNix.App;
using VelmeNix.View;

namespace VelmeNix.Panes {
    public class MusicFollowMePane : Pane {
        public MusicFollowMePane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly) {
        }

        public override void Loaded() {
            base.Loaded();
            mCover = this["album.art"] as CommonUIManaged.UIObjects.Bitmap;
            mCover.MouseDown += new MouseEventHandler(OnClickAlbum);
            mTrackTitle = this["track.title"] as Text;
            mArtist = this["artist"] as Text;
            mAlbum = this["album"] as Text;
            mTime = this["time"] as Text;
            // This runs before the timer exists, so the setter's timer branch is skipped here. The
            // timer started below then ticks while the pane is hidden, and UpdateTime's visibility
            // check keeps it from writing.
            Visible = false;
            this.Enabled = true;
            clocktimer = new System.Windows.Forms.Timer();
            clocktimer.Interval = 1000;
            clocktimer.Tick += new EventHandler(UpdateProc);
            clocktimer.Start();
        }

        public override bool Visible {
            set {
                base.Visible = value;
                // The null check covers Visible being set before Loaded has created the timer.
                if(clocktimer != null) {
                    if(value) {
                        clocktimer.Start();
                    } else {
                        clocktimer.Stop();
                    }
                }
            }
            get {
                return base.Visible;
            }
        }

        public void RegisterAudioPlayer() {
            D3DApp.Player.OnAudioPlayerStateChanged += new AudioPlayer.AudioPlayerStateChanged(OnStateChanged);
        }

        private void Update(AudioPlayer.AudioPlayerState state) {
            // The panel is hidden unless playback is active and a player exists.
            if((state != AudioPlayer.AudioPlayerState.ePlaying) || (D3DApp.Player == null)) {
                Visible = false;
                return;
            }

            // While the application's own player object is open, the panel stays hidden.
            if(D3DApp.theApp.player != null) {
                Visible = false;
                return;
            }
            MediaTrack track = D3DApp.Player.CurrentTrack;
            if(track == null) {
                this.Visible = false;
                return;
            }

            SOLDANEXView view = SOLDANEXApp.theSOLDANEXApp.View as SOLDANEXView;

            this.Visible = true;
            DirectUITexture cover = track.Cover;
            // A track with no cover art gets the assembly's "default.album.cover" image.
            if(cover == null)
                cover = ResourceManager.theResourceManager.GetImage(base.Assembly, "default.album.cover");
            mCover.Image = cover;
            mTrackTitle.Name = track.Title;
            mArtist.Name = track.Artist;
            mAlbum.Name = track.Album;
            // The duration text is kept for UpdateTime, which adds it after the live position.
            mTotalTime = track.Duration;
        }

        /// <summary>
        /// Every hit test returns the cover, so a click anywhere on the pane is routed to the
        /// album-click handler.
        /// </summary>
        public override UIObject FindObjectHit(Point p) {
            return mCover;
        }

        public override void UpdateTime() {
            if(!(base.Visible))
                return;
            // For example, a position of "1:05" and a duration of "3:40" give "1:05/3:40".
            mTime.Name = D3DApp.Player.CurrentPositionString + "/" + mTotalTime;
        }

        protected void UpdateProc(object sender, EventArgs arg) {
            UpdateTime();
        }

        void OnStateChanged(AudioPlayer.AudioPlayerState state) {
            Update(state);
        }

        protected override void Destroy() {
            // A new delegate for the same method on this instance compares equal to the registered
            // one, so this removes the subscription.
            if(D3DApp.Player != null)
                D3DApp.Player.OnAudioPlayerStateChanged -= new AudioPlayer.AudioPlayerStateChanged(OnStateChanged);
        }

        void OnClickAlbum(object sender, MouseEventArgs e) {
            SOLDANEXView view = D3DApp.theApp.View as SOLDANEXView;
            // Launches the music view only when no player is already open and the pane is enabled.
            if(view != null && D3DApp.theApp.player == null && this.Enabled)
                view.LaunchMusic("View");
        }

        private CommonUIManaged.UIObjects.Bitmap mCover;
        private Text mTrackTitle;
        private Text mArtist;
        private Text mAlbum;
        private string mTotalTime;
        private Text mTime;
        System.Windows.Forms.Timer clocktimer;
    }
}
