using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Enviropad
{
    /// <summary>
    /// Covers the form with a screenshot so redraws underneath are hidden. Calls nest: only the
    /// first Freeze and the matching last Unfreeze do any work.
    /// </summary>
    public class FormFreezer : IDisposable
    {
        // declare variables
        private Form form;
        private Form outerform;
        private PictureBox pictureBox;
        private int FreezeCount = 0;

        // create constructor
        public FormFreezer(Form form, Form outerform, Boolean freezeIt)
        {
            this.form = form;
            this.outerform = outerform;
            if (freezeIt)
                this.Freeze();
        }

        // show picture
        public void showPic()
        {
            // Only valid while frozen, because pictureBox is null before the first Freeze and
            // after the last Unfreeze.
            pictureBox.BringToFront();
        }

        // hide picture
        public void hidePic()
        {
            pictureBox.SendToBack();
        }

        // add to the freeze count and freeze the form with a picture box
        public void Freeze()
        {
            // if the count is greater then 1 then just return
            if (++FreezeCount > 1)
                return;

            // Make a picture box and set its size mode
            pictureBox = new PictureBox();
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;

            // capture image of current state of form
            Graphics g = form.CreateGraphics();
            Rectangle rect = form.ClientRectangle;
            pictureBox.Image = new Bitmap(rect.Width, rect.Height, g);
            g.Dispose();

            // make a graphics object and draw picture onto form
            Graphics g2 = Graphics.FromImage(pictureBox.Image);
            // This copies the pixels shown on screen for the client area, so any window
            // overlapping the form at that moment is captured too.
            g2.CopyFromScreen(form.PointToScreen(new Point(rect.Left, rect.Top)), new Point(0, 0), new Size(rect.Width, rect.Height));
            g2.Dispose();

            // Put the picture box on the form and make it visable
            outerform.Controls.Add(pictureBox);
            // The picture goes on outerform at offset 2,2, not on form itself.
            pictureBox.Left = 2;
            pictureBox.Top = 2;
            pictureBox.BringToFront();
        }

        // remove from the freeze count and unfreeze the form with the picture box
        public void Unfreeze(Boolean force)
        {
            // return if the count is zero
            if (FreezeCount == 0)
                return;
            FreezeCount--;
            // With force set, the count drops to zero at once, so a single call undoes every
            // nested Freeze. Dispose relies on this.
            if (force)
                FreezeCount = 0;
            if (FreezeCount > 0)
                return;

            // remove the picture box
            pictureBox.Controls.Remove(pictureBox);

            // destroy the captured picture and the picture box
            pictureBox.Image.Dispose();
            pictureBox.Dispose();
            pictureBox = null;
        }

        // check to see if the form is frozen
        public Boolean IsFrozen
        {
            get { return FreezeCount > 0; }
        }

        // unfreeze
        void IDisposable.Dispose()
        {
            Unfreeze(true);
        }
    }
}
