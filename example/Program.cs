/*
 * Shows a 240 by 120 window holding a single 160 by 60 BetterButton and runs the message loop
 * until that window closes.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomButton;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            Form form = new Form { Text = "BetterButton", ClientSize = new Size(240, 120) };
            form.Controls.Add(new BetterButton { Text = "Press me", Location = new Point(40, 30), Size = new Size(160, 60) });
            Application.Run(form);
        }
    }
}
