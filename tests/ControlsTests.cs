using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using A;
using Xunit;

namespace VoiceChanger.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void FileDialogHandsTheCallerTheUsersFileTypeChangeAndEntry()
        {
            // The user picks another file, the second file type and, in the list that the caller fills anew for
            // that type, its second entry.
            Environment.SetEnvironmentVariable("VOICECHANGER_FILE_DIALOG", "/tmp/rain.wav|2|Wind");
            try
            {
                using (var owner = new Form())
                {
                    owner.Show();
                    var dialog = new FileOpenDialog { Filter = "Voices|*.wav|Backgrounds|*.wav", FileName = "/tmp/voice.wav", LabelText = "Use as" };
                    dialog.TypeValues = new List<string> { "Voice", "Background" };
                    int changed = 0;
                    dialog.FilterChanged += (caller, index) =>
                    {
                        changed = index;
                        caller.TypeValues = new List<string> { "Rain", "Wind" };
                    };
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog(owner));
                    Assert.Equal(2, changed);
                    Assert.Equal(2, dialog.FilterIndex);
                    Assert.Equal("/tmp/rain.wav", dialog.FileName);
                    Assert.Equal("Wind", dialog.SelectedType);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("VOICECHANGER_FILE_DIALOG", null);
            }
        }

        // A maximum of 100000 (log 5) puts level 10000 (log 4) at (4 - 2.75) / (5 - 2.75), 56% of the 96-pixel bar.
        [Fact]
        public void ASpectrumMeterFollowsAMaximumSetAfterItIsBuilt()
        {
            using (var meter = new SpectrumCtrl { Size = new Size(200, 40), MaxValue = 100000f })
            using (var picture = new Bitmap(200, 40))
            {
                meter.ProcessedLevel = 10000f;
                meter.DrawToBitmap(picture, new Rectangle(0, 0, 200, 40));
                Assert.NotEqual(Color.Black.ToArgb(), picture.GetPixel(40, 20).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), picture.GetPixel(64, 20).ToArgb());
            }
        }

        [Fact]
        public void FileDialogWithoutAFileIsCancelled()
        {
            using (var owner = new Form())
            {
                owner.Show();
                var dialog = new FileOpenDialog { ShowTypeSelector = false };
                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog(owner));
                Assert.Equal("", dialog.SelectedType);
            }
        }

        // A right click on a tile of a board raises its item menu once.
        [Fact]
        public void ARightClickOnATileRaisesItsMenuOnce()
        {
            using (var tree = new TileView { Size = new System.Drawing.Size(300, 200) })
            {
                tree.NativeItems.Add(new TileNode(null, "Voice", false) { ItemRectangle = new System.Drawing.Rectangle(0, 0, 100, 50) });
                tree.CreateControl();
                int raised = 0;
                tree.ItemMenuClick += (sender, item, point) => raised++;
                Cursor.Position = tree.PointToScreen(new System.Drawing.Point(50, 25));
                MainWindow.Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 50, 25, 0));
                Assert.Equal(1, raised);
            }
            using (var board = new BoardView { Size = new System.Drawing.Size(300, 200) })
            {
                board.Nodes.Add(new TileNode(null, "Sound", false) { ItemRectangle = new System.Drawing.Rectangle(0, 0, 100, 50) });
                board.CreateControl();
                int raised = 0;
                board.ShowContextMenu += (sender, item, point) => raised++;
                Cursor.Position = board.PointToScreen(new System.Drawing.Point(50, 25));
                MainWindow.Raise(board, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 50, 25, 0));
                Assert.Equal(1, raised);
            }
        }

        // A board of tiles: Return with nobody to take it or nothing selected does nothing; on a scrolled board only the
        // top of a tile is its button or front block; a drop beside a group's header finds the header alone.
        [Fact]
        public void ATileBoardAnswersKeysHoverAndDropsAsItShows()
        {
            using (var tree = new TileView { Size = new Size(300, 200), ShowItemButton = true })
            {
                var group = new TileNode(null, "Group", true) { Expanded = true, ItemRectangle = new Rectangle(0, 0, 240, 20) };
                TileNode a = new TileNode(group, "A", false) { ItemRectangle = new Rectangle(12, 200, 120, 100) };
                group.Nodes.Add(a);
                tree.NativeItems.Add(group);
                MainWindow.Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Return));
                tree.ItemDoubleClick += (sender, item, keyboard) => item.Name != null;
                MainWindow.Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.Return));

                tree.TrackBar.Maximum = 1000;
                tree.TrackBar.Value = 200;
                MainWindow.Raise(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 125, 80, 0));
                Assert.Equal(NodeHighlightType.MN, a.HighlightType);
                tree.TrackBar.Value = 0;

                Assert.Same(group, tree.AroundItem(250, 10).Single());
            }
        }

        // The same on the sound board.
        [Fact]
        public void ASoundBoardAnswersKeysHoverAndDropsAsItShows()
        {
            using (var board = new BoardView { Size = new Size(300, 200) })
            {
                var group = new TileNode(null, "Group", true) { Expanded = true, ItemRectangle = new Rectangle(0, 0, 240, 20) };
                TileNode a = new TileNode(group, "A", false) { ItemRectangle = new Rectangle(12, 200, 120, 100) };
                group.Nodes.Add(a);
                board.Nodes.Add(group);
                MainWindow.Raise(board, "OnKeyDown", new KeyEventArgs(Keys.Return));
                board.AfterExpandNode += (sender, item, keyboard) => item.Name != null;
                MainWindow.Raise(board, "OnKeyDown", new KeyEventArgs(Keys.Return));

                board.ViewScroll.Maximum = 1000;
                board.ViewScroll.Value = 200;
                MainWindow.Raise(board, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 20, 80, 0));
                Assert.Equal(NodeHighlightType.MN, a.HighlightType);
                board.ViewScroll.Value = 0;

                Assert.Same(group, board.GetNodesAround(250, 10).Single());
            }
        }
    }
}
