using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using A;
using Xunit;

namespace VoiceChanger.Tests
{
    public class OtherTests
    {
        static void Press(Control control, int x, int y)
        {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            down.Invoke(control, new object[] { args });
            up.Invoke(control, new object[] { args });
        }

        // The boards' scroll bar: an arrow moves the view one step and tells the board which way;
        // it never passes the last page.
        [Fact]
        public void BoardScrollBarStepsByArrow()
        {
            using (var form = new Form())
            {
                var bar = new MN { Size = new Size(16, 200), Maximum = 400, LargeChange = 100, SmallChange = 16 };
                form.Controls.Add(bar);
                form.Show();
                SE last = SE.MY;
                int raised = 0;
                bar.ValueChanged += (sender, action) => { last = action; raised++; };

                Press(bar, 8, 195);
                Press(bar, 8, 195);
                Assert.Equal(32, bar.Value);
                Assert.Equal(SE.SY, last);

                Press(bar, 8, 4);
                Assert.Equal(16, bar.Value);
                Assert.Equal(SE.YY, last);

                bar.Value = 290;
                Press(bar, 8, 195);
                Assert.Equal(300, bar.Value);
                Assert.Equal(4, raised);
            }
        }

        // Favourites: the ids listed in the file are favourites after a reload; other lines are skipped.
        [Fact]
        public void FavouritesAreReadBackFromTheirFile()
        {
            FavoritesLocator favourites = FavoritesLocator.Instance;
            string path = favourites.GetFilePath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            Guid marked = Guid.NewGuid();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, marked + Environment.NewLine + "not an id" + Environment.NewLine);
                favourites.Reload();
                Assert.True(favourites.IsFavorite(marked));
                Assert.False(favourites.IsFavorite(Guid.NewGuid()));

                File.Delete(path);
                favourites.Reload();
                Assert.False(favourites.IsFavorite(marked));
            }
            finally
            {
                if (saved != null)
                    File.WriteAllText(path, saved);
                favourites.Reload();
            }
        }
    }
}
