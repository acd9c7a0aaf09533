/*
 * Checks how UserSettingsUtil applies the font from the user options to Windows Forms controls,
 * and how it sizes a control to its text. Each test loads its options through Env.Options first.
 * The static DisplayFont is cleared on both ends so that no font from another test carries in or
 * out.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace IBM.Data.Tools.Config.Tests
{
    public class FontTests
    {
        [Fact]
        public void GivesAFormAndItsControlsTheUserFont()
        {
            // Cleared so that the empty options on the next line decide the result; with no font
            // configured, ApplyFontToForm returns false.
            UserSettingsUtil.DisplayFont = null;
            Env.Options("");
            using (Form form = new Form())
            {
                Assert.False(UserSettingsUtil.ApplyFontToForm(form));

                Env.Options("<Environment><FontName val='Arial'/><FontSize val='14'/></Environment>");
                Panel panel = new Panel();
                Label label = new Label();
                label.Font = new Font(label.Font, FontStyle.Bold);
                panel.Controls.Add(label);
                form.Controls.Add(panel);
                float formSize = form.Font.Size;
                // Only the children change: the panel and label move to 14 points, the label stays
                // bold, and the form keeps the size captured above.
                Assert.True(UserSettingsUtil.ApplyFontToForm(form));
                Assert.Equal(14f, panel.Font.Size);
                Assert.Equal(14f, label.Font.Size);
                Assert.True(label.Font.Bold);
                Assert.Equal(formSize, form.Font.Size);

                // ApplyFontRecursively sets the form's own font as well.
                Assert.True(UserSettingsUtil.ApplyFontRecursively(form));
                Assert.Equal(14f, form.Font.Size);
            }
            UserSettingsUtil.DisplayFont = null;
        }

        [Fact]
        public void SizesAControlToItsText()
        {
            Env.Options("<Environment><FontName val='Arial'/><FontSize val='10'/></Environment>");
            using (Bitmap bitmap = new Bitmap(400, 100))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Label label = new Label())
            {
                PaintEventArgs paint = new PaintEventArgs(graphics, new Rectangle(0, 0, 400, 100));
                // The expected size is measured with a 16-point Arial font, not the size 10 set in
                // the options.
                SizeF expected = graphics.MeasureString("Connection name", new Font("Arial", 16f));
                // Returns false for a label with no text.
                Assert.False(UserSettingsUtil.MeasureControlHeight(paint, label));
                label.Text = "Connection name";
                label.Width = 5;
                // Sets only the height; the width stays 5 until AutoSizeControl sets it to the
                // measured width, truncated by the int cast.
                Assert.True(UserSettingsUtil.MeasureControlHeight(paint, label));
                Assert.Equal((int)expected.Height, label.Height);
                Assert.Equal(5, label.Width);
                Assert.True(UserSettingsUtil.AutoSizeControl(paint, label));
                Assert.Equal((int)expected.Width, label.Width);
            }
        }
    }
}
