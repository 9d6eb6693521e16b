/*
 * Draws a Windows Forms control as a flat button with two colour schemes: one while the mouse is
 * held down and one otherwise. Mouse down sets the private state to Pushed, and mouse up sets it
 * back to Normal. Each of these, a resize and any colour property change call Invalidate, so
 * OnPaint runs again. OnPaint picks fill, text and border colours from the state, fills and
 * outlines the whole control, then centres the text on any axis where it fits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomButton
{
    public enum States { Normal, Pushed }

    public class BetterButton : Control
    {
        /// <summary>
        /// Read only by OnPaint to choose between the Normal and Pushed colour sets.
        /// </summary>
        private States _buttonState;
        private Color _normalColour = Color.LightYellow;
        private Color _normalTextColour  = Color.Blue;
        private Color _pushedColour = Color.Blue;
        private Color _pushedTextColour = Color.Yellow;
        private Color _normalBorderColour = Color.Blue;
        private Color _pushedBorderColour = Color.Yellow;
     
        
        public BetterButton()
        {
            _buttonState = States.Normal;
        }

        //Properties
        public Color NormalColour
        {
            get { return _normalColour; }
            set 
            {
                _normalColour = value;
                // Each colour setter repaints at once so the new colour shows without waiting for
                // another event.
                this.Invalidate();
            }
        }

        public Color NormalTextColour
        {
            get { return _normalTextColour; }
            set
            {
                _normalTextColour = value;
                this.Invalidate();
            }
        }

        public Color PushedColour
        {
            get { return _pushedColour; }
            set 
            { 
                _pushedColour = value;
                this.Invalidate();
            }
        }

        public Color PushedTextColour
        {
            get { return _pushedTextColour; }
            set
            {
                _pushedTextColour = value;
                this.Invalidate();
            }
        }

        public Color NormalBorderColour
        {
            get { return _normalBorderColour; }
            set 
            { 
                _normalBorderColour = value;
                this.Invalidate();
            }
        }

        public Color PushedBorderColour
        {
            get { return _pushedBorderColour; }
            set 
            { 
                _pushedBorderColour = value;
                this.Invalidate();
            }
        }


        //Events
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Set before Invalidate so the repaint uses the pushed colours; Focus also moves
            // keyboard focus to the control on click.
            _buttonState = States.Pushed;
            
            this.Focus();
            base.OnMouseDown(e);
            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _buttonState = States.Normal;
            base.OnMouseUp(e);
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Without this, a resize can leave the fill and centred text drawn for the old size.
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen p;
            SolidBrush b, t;
            //Obtains the Font and Size of the text
            Font font = this.Font;
            SizeF sizeWH = e.Graphics.MeasureString(this.Text, font);
            float x, y;


            if (_buttonState == States.Normal)
            {
                b = new SolidBrush(_normalColour);
                t = new SolidBrush(_normalTextColour);
                p = new Pen(_normalBorderColour);
            }
            else
            {
                b = new SolidBrush(_pushedColour);
                t = new SolidBrush(_pushedTextColour);
                p = new Pen(_pushedBorderColour);
            }
            g.FillRectangle(b, 0, 0, this.Width, this.Height);
            // Width-1 and Height-1 keep the one-pixel outline inside the control; for a control
            // 100 wide, the right edge is drawn at x = 99.
            g.DrawRectangle(p, 0, 0, this.Width-1, this.Height-1);
            
            x = 0;
            y = 0;
            // For a control 100 wide and text 60 wide, x = 20. Text as wide as or wider than the
            // control keeps x at 0, so it starts at the left edge and the overflow is cut off.
            if (sizeWH.Width < this.Width)
                x = (this.Width - sizeWH.Width) / 2;
            if (sizeWH.Height < this.Height)
                y = (this.Height - sizeWH.Height) / 2;

            g.DrawString(this.Text, font, t, x, y);
            // The brushes and pen are created on every paint, so they are released here.
            b.Dispose();
            t.Dispose();
            p.Dispose();
        }
    }


    
}
