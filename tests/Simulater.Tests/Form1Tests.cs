/*
 * Tests load charts into the form by writing them, with copied image and sound files, into a fresh
 * temporary folder that becomes the working directory. They then read the form's private fields by
 * reflection to check parsed note types, times and positions. Drawing tests set the private time
 * field and render one note, or a whole frame through OnPaint, onto a blank 1280×800 bitmap. They
 * then check pixel colours at fixed offsets from the note. Every helper that reads the form needs
 * a form built by Load first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Simulater;
using Xunit;

namespace Simulater.Tests
{
    // All tests stay in one class: each one changes the process's working directory.
    public class Form1Tests
    {
        /// <summary>
        /// Each call uses its own random folder, so charts from earlier tests never mix. The
        /// working directory is switched before the form is constructed, so relative file names
        /// resolve inside that folder.
        /// </summary>
        private static Form1 Load(string chart)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string name in new[] { "SimpleNote.png", "SlideNote.png", "sample.wav" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), Path.Combine(dir, name));
            }
            // The text in these files, sample and chart, matches the base names of sample.wav and
            // chart.txt.
            File.WriteAllText(Path.Combine(dir, "audiofilename.txt"), "sample\n");
            File.WriteAllText(Path.Combine(dir, "songfilename.txt"), "chart\n");
            File.WriteAllText(Path.Combine(dir, "chart.txt"), chart);
            Directory.SetCurrentDirectory(dir);
            return new Form1();
        }

        private static FieldInfo Field(string name)
        {
            // Returns null for an unknown name, so a renamed field makes the caller throw on
            // GetValue or SetValue.
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private static Form1.Note[] Notes(Form1 form)
        {
            return (Form1.Note[])Field("Notes").GetValue(form);
        }

        private static int Count(Form1 form)
        {
            return (int)Field("CurrentSongNoteNum").GetValue(form);
        }

        private static Bitmap Draw(Form1 form, float time, Form1.Note note)
        {
            Field("time").SetValue(form, time);
            // A new bitmap starts fully transparent, so any pixel the note leaves untouched reads
            // as ARGB 0.
            Bitmap bitmap = new Bitmap(1280, 800);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                form.DrawNote(new PaintEventArgs(g, new Rectangle(0, 0, 1280, 800)), note);
            }
            return bitmap;
        }

        private static int Colour(string image)
        {
            using (Bitmap bitmap = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, image)))
            {
                // Tests compare the image's pixel at (40, 40) against the pixel at the note's
                // drawn position.
                return bitmap.GetPixel(40, 40).ToArgb();
            }
        }

        [Fact]
        public void MeasureChartLoads()
        {
            // Expected times fit seconds = ((measure − 1) + beat / division) × 4 × 60 / BPM, plus
            // 1.3 and the 0.5 offset on the second line. At BPM 120, measure 2 beat 0 gives 2 s,
            // and the hold length 1/4 gives 0.5 s. The seven-field line sets the BPM and is not
            // counted as a note.
            Form1 form = Load("0\n0.5\n1 1 4 100 200 1\n1 0 1 0 0 0 120\n2 0 4 200 100 2 1 4\n2 2 4 300 300 3 5\n3 0 4 400 400 1\n");
            Form1.Note[] notes = Notes(form);
            Assert.Equal(4, Count(form));
            // The first note comes before the BPM line, at the default BPM 100.
            Assert.Equal("simple", notes[0].type);
            Assert.Equal(0.6 + 1.3 + 0.5, notes[0].appear_time, 3);
            // Chart positions are scaled by 1.55 in x and 1.2 in y: 100 becomes 155, 200 becomes
            // 240, and 400 becomes 620 in x and 480 in y.
            Assert.Equal(155, notes[0].x);
            Assert.Equal(240, notes[0].y);
            Assert.Equal("hold", notes[1].type);
            Assert.Equal(2 + 1.8, notes[1].appear_time, 3);
            Assert.Equal(0.5, notes[1].hold_time, 3);
            Assert.Equal("slide", notes[2].type);
            Assert.Equal(3 + 1.8, notes[2].appear_time, 3);
            // The slide's next_note is the index of the following note, not the 5 written on its
            // line.
            Assert.Equal(3, notes[2].next_note);
            Assert.Equal(620, notes[3].x);
            Assert.Equal(480, notes[3].y);
        }

        [Fact]
        public void SecondsChartLoads()
        {
            // With 1 on the first line, note times and hold lengths are taken as seconds directly.
            Form1 form = Load("1\n0.5\n0 100 100 1\n1 200 100 2 1.5\n2 300 100 3 5\n3 400 100 1\n");
            Form1.Note[] notes = Notes(form);
            Assert.Equal(4, Count(form));
            Assert.Equal("simple", notes[0].type);
            Assert.Equal("hold", notes[1].type);
            Assert.Equal(1.5, notes[1].hold_time, 3);
            Assert.Equal("slide", notes[2].type);
            Assert.Equal(2 + 1.3 + 0.5, notes[2].appear_time, 3);
            Assert.Equal(3, notes[2].next_note);
        }

        [Fact]
        public void SecondsChartTakesBpmLine()
        {
            // The five-field line sets BPM 120 and is not counted; the note at 1 s appears at 1 +
            // 1.3 + 0.
            Form1 form = Load("1\n0\n0 0 0 0 120\n1 100 100 1\n");
            Assert.Equal(1, Count(form));
            Assert.Equal(2.3, Notes(form)[0].appear_time, 3);
            Assert.Equal(120f, (float)Field("BPM").GetValue(form));
        }

        [Fact]
        public void ChartOfOver300NotesLoads()
        {
            string lines = string.Concat(Enumerable.Range(0, 301).Select(i => i + " 100 100 1\n"));
            Form1 form = Load("1\n0\n" + lines);
            Assert.Equal(301, Count(form));
            // Note 300 sits at 300 s, so its appear time is 301.3.
            Assert.Equal(300 + 1.3, Notes(form)[300].appear_time, 3);
        }

        [Fact]
        public void ConvertToSecUsesBpm()
        {
            Form1 form = Load("0\n0\n1 0 1 0 0 0 120\n");
            // At 120 BPM a measure lasts 2 s, so measure 3, beat 1 of 4 is (2 + 0.25) × 2 = 4.5.
            Assert.Equal(4.5, form.ConvertToSec(3, 1, 4), 3);
        }

        [Fact]
        public void SimpleNoteDrawsCirclesThenImage()
        {
            Form1 form = Load("1\n0\n");
            Form1.Note note = new Form1.Note(200, 200);
            note.appear_time = 2;
            // At 0.4 s, 1.6 s before the note, nothing is drawn yet. At 1.25 s a yellow ring 40 px
            // out and a red one 20 px out surround an empty centre.
            Assert.Equal(0, Draw(form, 0.4f, note).GetPixel(240, 200).ToArgb());
            Bitmap before = Draw(form, 1.25f, note);
            Assert.Equal(Color.Yellow.ToArgb(), before.GetPixel(240, 200).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), before.GetPixel(220, 200).ToArgb());
            Assert.Equal(0, before.GetPixel(200, 200).ToArgb());
            Assert.Equal(Colour("SimpleNote.png"), Draw(form, 2.5f, note).GetPixel(200, 200).ToArgb());
        }

        [Fact]
        public void HoldNoteDrawsCirclesThenGrowingFill()
        {
            Form1 form = Load("1\n0\n");
            Form1.Note note = new Form1.Note(200, 200);
            note.type = "hold";
            note.appear_time = 2;
            note.hold_time = 2;
            // At 2.5 s a quarter of the 2 s hold has passed, and at 3.5 s three quarters have. The
            // checked pixels match a fill sweeping clockwise from the top.
            Bitmap before = Draw(form, 1.25f, note);
            Assert.Equal(Color.GreenYellow.ToArgb(), before.GetPixel(240, 200).ToArgb());
            Assert.Equal(Color.Gold.ToArgb(), before.GetPixel(220, 200).ToArgb());
            Bitmap quarter = Draw(form, 2.5f, note);
            Assert.Equal(Color.GreenYellow.ToArgb(), quarter.GetPixel(215, 185).ToArgb());
            Assert.Equal(0, quarter.GetPixel(215, 215).ToArgb());
            Bitmap threeQuarters = Draw(form, 3.5f, note);
            Assert.Equal(Color.GreenYellow.ToArgb(), threeQuarters.GetPixel(215, 215).ToArgb());
            Assert.Equal(0, threeQuarters.GetPixel(185, 185).ToArgb());
        }

        [Fact]
        public void SlideNoteDrawsCirclesThenRailsAndMovingImage()
        {
            Form1 form = Load("1\n0\n0 100 100 3 3\n2 300 100 1\n");
            Form1.Note note = Notes(form)[0];
            // The first note maps to (155, 120) and appears at 1.3 s. The next note, at 2 s,
            // appears at 3.3 s, so 2.3 s is halfway.
            Bitmap before = Draw(form, 0.55f, note);
            Assert.Equal(Color.Aqua.ToArgb(), before.GetPixel(195, 120).ToArgb());
            Assert.Equal(Color.Aquamarine.ToArgb(), before.GetPixel(175, 120).ToArgb());
            // Halfway to the next note at (465, 120), the image stands at (310, 120).
            Bitmap halfway = Draw(form, 2.3f, note);
            Assert.Equal(Colour("SlideNote.png"), halfway.GetPixel(310, 120).ToArgb());
            Assert.Equal(0, halfway.GetPixel(155, 120).ToArgb());
            // Rails run 40 px above and below the line between the two notes.
            Assert.Equal(Color.Aqua.ToArgb(), halfway.GetPixel(400, 160).ToArgb());
            Assert.Equal(Color.Aqua.ToArgb(), halfway.GetPixel(400, 80).ToArgb());
        }

        [Fact]
        public void FrameDrawsNotesInTheirWindowsAndShowsTime()
        {
            // The simple notes appear at 1.3 s and 2.3 s at (155, 120) and (465, 120). The hold
            // appears at 1.8 s at (155, 360) and lasts 0.5 s.
            Form1 form = Load("1\n0\n0 100 100 1\n1 300 100 1\n0.5 100 300 2 0.5\n");
            Field("time").SetValue(form, 3f);
            Bitmap bitmap = new Bitmap(1280, 800);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // OnPaint is protected, so it is invoked by reflection with a paint event covering
                // the whole bitmap.
                typeof(Form1).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 1280, 800)) });
            }
            // Only the second simple note is inside its window; the first is over 1.5 s past and
            // the hold has ended.
            Assert.Equal(0, bitmap.GetPixel(155, 120).ToArgb());
            Assert.Equal(Colour("SimpleNote.png"), bitmap.GetPixel(465, 120).ToArgb());
            Assert.Equal(0, bitmap.GetPixel(170, 345).ToArgb());
            Assert.Equal(3f.ToString(), ((Label)Field("label1").GetValue(form)).Text);
            Field("time").SetValue(form, 1000f);
            // A tick with a time far past the chart is expected to leave time between 0 and 60 s.
            typeof(Form1).GetMethod("FrameTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            float time = (float)Field("time").GetValue(form);
            Assert.InRange(time, 0f, 60f);
        }
    }
}
