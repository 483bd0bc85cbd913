/*
 * Checks MainForm's layout contract: each frame part sits at a fixed offset from Width or Height,
 * maximise and restore round-trip size and position, and NeedMax/NeedMin move the title buttons.
 * Helpers find controls by name through nested containers and call private click handlers by
 * reflection, so renaming either breaks the tests only at run time.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TALRONIX;
using Xunit;

namespace Tests
{
    public class TalronixTests
    {
        static Control Part(Form form, string name)
        {
            // Takes the first match from a recursive search; a missing name throws
            // IndexOutOfRangeException instead of failing an assertion.
            return form.Controls.Find(name, true)[0];
        }

        static void Click(Form form, string handler)
        {
            // The handlers are private instance methods, invoked here with a null sender and null
            // event args.
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }

        [Fact]
        public void FrameAndButtonsAreLaidOutFromWidthAndHeight()
        {
            using (MainForm form = new MainForm())
            {
                // Shown after auto-scaling changed the designed size.
                form.Show();
                Assert.Equal(form.Width - 57, Part(form, "btclose").Left);
                Assert.Equal(form.Height - 37, Part(form, "panelb").Top);
                form.BorderWidth = 500;
                form.BorderHeight = 400;
                // The offsets follow form.Width: if Width is 500, btclose sits at 443, btmax at
                // 411 and btmin at 380.
                Assert.Equal(form.Width - 57, Part(form, "btclose").Left);
                Assert.Equal(form.Width - 89, Part(form, "btmax").Left);
                Assert.Equal(form.Width - 120, Part(form, "btmin").Left);
                Assert.Equal(form.Width - 4, Part(form, "ptbmr").Left);
                Assert.Equal(form.Width - 10, Part(form, "ptbbr").Left);
                Assert.Equal(form.Width - 20, Part(form, "panelt").Width);
                Assert.Equal(form.Height - 37, Part(form, "panelb").Top);
                Assert.Equal(form.Height - 68, Part(form, "panelm").Height);
            }
        }

        [Fact]
        public void MaximiseThenRestoreBringsBackSizeAndPosition()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                form.Location = new Point(40, 50);
                Size size = new Size(form.Width, form.Height);
                Click(form, "btmax_Click");
                // When maximised, the form overhangs the working area by 4 pixels each way, and
                // the restore button moves to Top 0.
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Width + 4, form.Width);
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Height + 4, form.Height);
                Assert.Equal(0, Part(form, "btres").Top);
                Click(form, "btres_Click");
                Assert.Equal(size, new Size(form.Width, form.Height));
                Assert.Equal(new Point(40, 50), form.Location);
                Assert.Equal(0, Part(form, "btmax").Top);
            }
        }

        [Fact]
        public void NeedMaxAndNeedMinMoveTheButtons()
        {
            using (MainForm form = new MainForm())
            {
                form.NeedMax = false;
                // A hidden button is parked at Top -50, and btmin slides into btmax's slot.
                Assert.Equal(-50, Part(form, "btmax").Top);
                Assert.Equal(form.Width - 89, Part(form, "btmin").Left);
                form.NeedMin = false;
                Assert.Equal(-50, Part(form, "btmin").Top);
                form.NeedMax = true;
                Assert.Equal(form.Width - 120, Part(form, "btmin").Left);
            }
        }
    }
}
