/*
 * Checks a BetterButton's painted look, focus and events. xUnit builds a new class instance for
 * each test, so each test gets a fresh form and button, and Dispose closes them. Tests press the
 * button by passing raw mouse messages through Mouse. They then render it with AssertLook, which
 * scans every pixel for border, face and text colours and returns where the text ink lies. A
 * counter of Invalidated events records repaint requests.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CustomButton.Tests
{
    // Each test hosts a BetterButton on a shown Form, as a caller's program does, and reads what it paints.
    public class BetterButtonTests : IDisposable
    {
        /// <summary>
        /// Window message codes for pressing and releasing the left mouse button.
        /// </summary>
        private const int WmLButtonDown = 0x201, WmLButtonUp = 0x202;
        private readonly Form _form = new Form();
        private readonly BetterButton _button = new BetterButton { Text = "Hi", Location = new Point(10, 10), Size = new Size(100, 40) };
        private int _invalidated;

        public BetterButtonTests()
        {
            _form.Controls.Add(_button);
            _form.Show();
            // Subscribing after Show means repaints caused by showing the form are not counted.
            _button.Invalidated += (s, e) => _invalidated++;
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        [Fact]
        public void PaintsNormalLookWithCentredText()
        {
            Rectangle ink = AssertLook(Color.LightYellow, Color.Blue, Color.Blue);
            // Left margin minus right margin: text 30 wide starting at 35 ends at 65, so both
            // margins are 35 and the difference is 0.
            Assert.InRange(ink.Left - (100 - ink.Right), -4, 4);
            Assert.InRange(ink.Top - (40 - ink.Bottom), -4, 4);
        }

        [Fact]
        public void PressShowsPushedLookAndTakesFocusAnyReleaseRestoresNormal()
        {
            // Another control holds focus first, so the press must move focus to the button.
            TextBox other = new TextBox { Location = new Point(0, 150) };
            _form.Controls.Add(other);
            other.Focus();
            string events = "";
            _button.MouseDown += (s, e) => events += "down ";
            _button.MouseUp += (s, e) => events += "up ";
            _button.Click += (s, e) => events += "click ";

            Mouse(WmLButtonDown, 50, 20);
            AssertLook(Color.Blue, Color.Yellow, Color.Yellow);
            Assert.True(_button.Focused);
            Mouse(WmLButtonUp, 50, 20);
            AssertLook(Color.LightYellow, Color.Blue, Color.Blue);
            // The test requires Click to fire after MouseDown and before MouseUp.
            Assert.Equal("down click up ", events);
            Mouse(WmLButtonDown, 50, 20);
            // A release at (250, 150), outside the 100 by 40 control, must still restore the
            // normal look.
            Mouse(WmLButtonUp, 250, 150);
            AssertLook(Color.LightYellow, Color.Blue, Color.Blue);
        }

        [Fact]
        public void ColoursSetWhileShownAreRepaintedAndUsed()
        {
            _button.NormalColour = Color.Red;
            _button.NormalTextColour = Color.White;
            _button.NormalBorderColour = Color.Lime;
            _button.PushedColour = Color.Black;
            _button.PushedTextColour = Color.Orange;
            _button.PushedBorderColour = Color.Magenta;
            // Each of the six setters must invalidate exactly once.
            Assert.Equal(6, _invalidated);
            AssertLook(Color.Red, Color.Lime, Color.White);
            Mouse(WmLButtonDown, 50, 20);
            AssertLook(Color.Black, Color.Magenta, Color.Orange);
        }

        [Fact]
        public void ResizeRecentresTextOverflowStartsAtZeroEmptyTextDrawsNone()
        {
            Rectangle before = AssertLook(Color.LightYellow, Color.Blue, Color.Blue);
            _button.Size = new Size(160, 80);
            Assert.True(_invalidated > 0);
            Rectangle after = AssertLook(Color.LightYellow, Color.Blue, Color.Blue);
            // Growing from 100 by 40 to 160 by 80 moves a centred text by half the growth, 30
            // across and 20 down, allowing 1 pixel of rounding.
            Assert.InRange(after.X - before.X, 29, 31);
            Assert.InRange(after.Y - before.Y, 19, 21);
            // Centred on either axis, each "W" would lie outside the control.
            _button.Text = "W" + new string(' ', 40) + "W\n\n\n\n\n\nW";
            _button.Size = new Size(60, 20);
            // The leftmost ink sits just inside the border, which occupies column 0.
            Assert.InRange(AssertLook(Color.LightYellow, Color.Blue, Color.Blue).Left, 1, 3);
            _button.Text = "";
            Assert.True(AssertLook(Color.LightYellow, Color.Blue, Color.Empty).IsEmpty);
        }

        // Checks every border pixel, the face and the text's colour (Empty: no text); returns the text's bounds.
        private Rectangle AssertLook(Color face, Color border, Color text)
        {
            Bitmap bitmap = new Bitmap(_button.Width, _button.Height);
            _button.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            // w and h are the indices of the last column and row.
            int w = bitmap.Width - 1, h = bitmap.Height - 1;
            // Pixel (1, 1) lies just inside the border, where only the face is expected.
            Assert.Equal(face.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            Rectangle ink = Rectangle.Empty;
            // With no text expected, no text pixel has to be found.
            bool textSeen = text.IsEmpty;
            for (int x = 0; x <= w; x++)
                for (int y = 0; y <= h; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (x == 0 || y == 0 || x == w || y == h)
                        Assert.Equal(border.ToArgb(), c.ToArgb());
                    else if (c.ToArgb() != face.ToArgb())
                    {
                        Rectangle pixel = new Rectangle(x, y, 1, 1);
                        ink = ink.IsEmpty ? pixel : Rectangle.Union(ink, pixel);
                        // A summed RGB difference under 40 lets anti-aliased edge pixels blended
                        // with the face still count.
                        textSeen |= Math.Abs(c.R - text.R) + Math.Abs(c.G - text.G) + Math.Abs(c.B - text.B) < 40;
                    }
                }
            Assert.True(textSeen);
            return ink;
        }

        // Hands a mouse message to the control's window procedure, as the window system does.
        private void Mouse(int message, int x, int y)
        {
            // lParam carries y in the high word and x in the low word: (50, 20) gives 20 << 16 |
            // 50; wParam 1 marks the left button as held.
            Message m = Message.Create(_button.Handle, message, (IntPtr)(message == WmLButtonDown ? 1 : 0), (IntPtr)((y << 16) | x));
            // WndProc is protected, so reflection is needed to call it.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_button, new object[] { m });
        }
    }
}
