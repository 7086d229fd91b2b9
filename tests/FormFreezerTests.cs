/*
 * xUnit tests for FormFreezer. Each test gets a red form, already shown and painted, plus an outer
 * form. Each test freezes the red form onto the outer form and checks the picture box that appears
 * there and how Freeze and Unfreeze levels add up. Dispose frees both forms after each test.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// Windows Forms under mono shares one X connection
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enviropad
{
    public class FormFreezerTests : IDisposable
    {
        private Form form = new Form();
        private Form outerform = new Form();

        // show the first form in one solid colour
        public FormFreezerTests()
        {
            form.BackColor = Color.Red;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(50, 50);
            form.ClientSize = new Size(120, 80);
            form.Show();
            // pumps messages for about 400 ms (20 times 20 ms) so the form has been drawn before a
            // test captures it.
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            form.Dispose();
            outerform.Dispose();
        }

        // the picture box that the freezer put on outerform, or null
        private PictureBox findPic()
        {
            foreach (Control c in outerform.Controls)
            {
                if (c is PictureBox)
                    return (PictureBox)c;
            }
            return null;
        }

        [Fact]
        public void FreezeCoversFormWithItsPictureUntilDisposed()
        {
            // a second child on outerform lets hidePic and showPic be seen moving the picture box
            // between index 1 and index 0.
            outerform.Controls.Add(new Button());
            using (FormFreezer freezer = new FormFreezer(form, outerform, true))
            {
                Assert.True(freezer.IsFrozen);
                PictureBox pic = findPic();
                // the picture is expected two pixels in from the outer form's corner and the same
                // size as the form's client area.
                Assert.Equal(new Point(2, 2), pic.Location);
                Assert.Equal(form.ClientSize, pic.Image.Size);
                // (60, 40) is the centre of the 120 by 80 client area, which must show the red
                // background.
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)pic.Image).GetPixel(60, 40).ToArgb());
                freezer.hidePic();
                Assert.Equal(1, outerform.Controls.GetChildIndex(pic));
                freezer.showPic();
                Assert.Equal(0, outerform.Controls.GetChildIndex(pic));
                // Dispose releases this level too
                freezer.Freeze();
            }
            // with two levels held, no picture here means Dispose cleared both the constructor's
            // level and the extra one.
            Assert.Null(findPic());
        }

        [Fact]
        public void NestedFreezeNeedsAsManyUnfreezesUnlessForced()
        {
            // passing false does not freeze, as the following asserts show.
            FormFreezer freezer = new FormFreezer(form, outerform, false);
            // not frozen: Unfreeze changes nothing
            freezer.Unfreeze(false);
            Assert.False(freezer.IsFrozen);
            Assert.Null(findPic());

            freezer.Freeze();
            freezer.Freeze();
            freezer.Unfreeze(false);
            Assert.True(freezer.IsFrozen);
            Assert.NotNull(findPic());
            freezer.Unfreeze(false);
            Assert.False(freezer.IsFrozen);
            Assert.Null(findPic());

            freezer.Freeze();
            freezer.Freeze();
            freezer.Freeze();
            // a forced Unfreeze drops all three levels at once.
            freezer.Unfreeze(true);
            Assert.False(freezer.IsFrozen);
            Assert.Null(findPic());
        }
    }
}
