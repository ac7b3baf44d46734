/*
 * Lets the user search a camera's recorded clips between two times and play one in the viewer.
 * Search queries the camera, sorts the result into _clips and adds one row per clip in that order,
 * so a row's index is its clip's index. Play, also reached by double-clicking a row, looks the
 * selected row up in _clips and hands that clip to the viewer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VxSdkNet;

namespace Dranetia.NextGenConnectedProgram.Video.Client
{
    /// <summary>
    /// Searches the camera's recorded clips in a time range and plays the chosen one in the
    /// viewer. The form stays open, so several clips can be played in turn.
    /// </summary>
    public partial class PlaybackClipQueryForm : Form
    {
        private readonly VxVideoCameraViewer _viewer;
        private readonly DataSource _camera;
        private List<DranetiaClip> _clips = new List<DranetiaClip>();

        public PlaybackClipQueryForm(VxVideoCameraViewer viewer, DataSource camera)
        {
            InitializeComponent();
            _viewer = viewer;
            _camera = camera;
            // The range starts as the last seven days, ending now.
            toDateTimePicker.Value = DateTime.Now;
            fromDateTimePicker.Value = DateTime.Now.AddDays(-7);
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            // Rows, the play button and _clips are reset together so they stay in step when the
            // search stops early.
            clipListView.Items.Clear();
            playButton.Enabled = false;
            _clips = new List<DranetiaClip>();
            if (_camera == null)
            {
                statusLabel.Text = "No camera to search.";
                return;
            }
            // An empty or reversed range, such as From and To both 10:00, is refused before any
            // query.
            if (fromDateTimePicker.Value >= toDateTimePicker.Value)
            {
                statusLabel.Text = "The end of the range must come after its start.";
                return;
            }

            // A null result becomes an empty list, so the sort and count below need no null check.
            using (new WaitCursor())
                _clips = DranetiaClip.MediaQuery(_camera, fromDateTimePicker.Value, toDateTimePicker.Value) ?? new List<DranetiaClip>();
            // Sorting before the rows are added keeps row n showing _clips[n].
            _clips.Sort();

            foreach (var clip in _clips)
                clipListView.Items.Add(new ListViewItem(new[]
                {
                    clip.TimeRange.LocalStart.ToString(ClipTime.DisplayTimeFormat),
                    clip.TimeRange.LocalEnd.ToString(ClipTime.DisplayTimeFormat),
                    clip.TimeRange.FriendlyDurationString,
                    clip.RecordingType.ToString()
                }));

            statusLabel.Text = _clips.Count == 0 ? "No clips found." : string.Format("{0} clip(s) found.", _clips.Count);
            // Preselecting the first row lets Play work at once.
            if (_clips.Count > 0)
                clipListView.Items[0].Selected = true;
            playButton.Enabled = _clips.Count > 0;
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            // Both the button and a double-click come here.
            if (clipListView.SelectedIndices.Count == 0)
            {
                statusLabel.Text = "Choose a clip to play.";
                return;
            }
            var clip = _clips[clipListView.SelectedIndices[0]];
            statusLabel.Text = "Playing " + clip.TimeRange.FriendlyClipInfo;
            _viewer.StartPlayback(clip);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
