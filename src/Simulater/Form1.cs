/*
 * Plays a song's audio and draws its rhythm-game notes in step with elapsed time. The constructor
 * reads the audio and chart names from two text files, parses the chart into Notes, starts WAV
 * playback and then records the start tick, so time counts from just after playback begins.
 * FrameTimer_Tick turns elapsed milliseconds into seconds in time and forces a repaint. OnPaint
 * then picks the notes whose visible window contains time and hands each to DrawNote. Notes,
 * CurrentSongNoteNum, time and BPM are the state these methods share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.IO;

namespace Simulater
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One chart entry: its position in form pixels, appear_time in seconds from start, and
        /// type "simple", "hold" or "slide". Arrays made with new Note[n] do not run this
        /// constructor, so their elements start with type null, next_note 0 and hold_time 0 until
        /// the loader sets them.
        /// </summary>
        public struct Note
        {
            public int x;
            public int y;
            public float dispose_time;
            public float appear_time;
            public bool touched;
            public String type;
            public int judgement;
            public bool evaluated;
            /// <summary>
            /// Array index of the note a slide travels to; DrawNote and OnPaint read Notes at this
            /// index.
            /// </summary>
            public int next_note;
            /// <summary>
            /// Length of a hold in seconds; the pie fills a full 360 degrees over this span.
            /// </summary>
            public float hold_time;
            public int hold_count;
            public bool ResultCount;
            public int id;
            public Note(int x, int y)
            {
                this.type = "simple";
                this.x = x;
                this.y = y;
                this.dispose_time = -10;
                this.appear_time = -10;
                this.touched = false;
                this.judgement = -1;
                this.evaluated = false;
                this.next_note = -1;
                this.hold_time = 0;
                this.hold_count = 0;
                this.ResultCount = false;
                this.id = 0;
            }
        }

        private float BPM = 100;
        private System.Media.SoundPlayer audio;
        private Note[] Notes;
        private float time;
        /// <summary>
        /// Count of real notes in Notes. BPM lines take no slot, so this can be smaller than
        /// Notes.Length, and loops must stop here.
        /// </summary>
        private int CurrentSongNoteNum = 0;
        private int AllowedDistance = 90;

        /// <summary>
        /// Each Size is used as the drawn width while the matching Radius is subtracted from the
        /// centre, so each Size must stay twice its Radius or the shapes shift off the note
        /// position.
        /// </summary>
        private float SimpleNoteSize = 80;
        private float SimpleNoteRadius = 40;
        private float HoldNoteSize = 80;
        private float SlideNoteSize = 80;
        private float SlideNoteRadius = 40;

        /// <summary>
        /// Environment.TickCount in milliseconds, taken right after audio.Play(); time counts from
        /// here.
        /// </summary>
        int start;
        /// <summary>
        /// Seconds before appear_time that a note first shows; the inner ring grows from zero to
        /// full radius over this span.
        /// </summary>
        float AnticipateTime = 1.5f;
        /// <summary>
        /// Loaded from the working directory while fields initialise, before the constructor body
        /// runs, so a missing image makes construction fail.
        /// </summary>
        Image SimpleNote = Image.FromFile("SimpleNote.png");
        Image SlideNote = Image.FromFile("SlideNote.png");

        public Form1()
        {
            this.InitializeComponent();
            // Double buffering, with all painting done in WM_PAINT, reduces flicker when Refresh
            // repaints on every tick.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            String SongName, AudioName;
            using (StreamReader file = new StreamReader("audiofilename.txt"))
            {
                AudioName = file.ReadLine();
            }
            using (StreamReader file = new StreamReader("songfilename.txt"))
            {
                SongName = file.ReadLine();
            }
            audio = new System.Media.SoundPlayer(AudioName + ".wav");
            // Sized by the whole file's line count, which includes the two header lines and any
            // BPM lines, so there is room for every note.
            Notes = new Note[File.ReadAllLines(SongName + ".txt").Length];
            using (StreamReader file = new StreamReader(SongName + ".txt"))
            {
                // The first header line picks the timing format: 0 means measure, note and maxnote
                // columns converted by ConvertToSec, and any other value means a direct time in
                // seconds.
                int type = Convert.ToInt32(file.ReadLine());
                float offset = (float)Convert.ToDouble(file.ReadLine());
                int i = 0;
                string line;
                if (type == 0)
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        string[] numbers = line.Split(' ');
                        int measure = int.Parse(numbers[0]);
                        int note = int.Parse(numbers[1]);
                        int maxnote = int.Parse(numbers[2]);
                        int x = int.Parse(numbers[3]);
                        int y = int.Parse(numbers[4]);
                        int mode = int.Parse(numbers[5]);
                        // Every note is shifted by a fixed 1.3 s plus the header offset. Fields
                        // are filled before the mode is known; a BPM line leaves i unchanged, so
                        // the next line overwrites this slot.
                        Notes[i].appear_time = ConvertToSec(measure, note, maxnote) + 1.3f + offset;
                        // Chart coordinates are scaled to form pixels, e.g. x 100 becomes 155 and
                        // y 100 becomes 120.
                        Notes[i].x = (int)(x * 1.55f);
                        Notes[i].y = (int)(y * 1.2f);
                        Notes[i].dispose_time = -10;
                        Notes[i].touched = false;
                        Notes[i].evaluated = false;
                        Notes[i].judgement = -1;
                        Notes[i].id = i;
                        if (mode == 0)
                        {
                            // Affects only ConvertToSec calls for later lines; notes already
                            // parsed keep their times.
                            BPM = float.Parse(numbers[6]);
                        }
                        else
                        {
                            if (mode == 1)
                            {
                                Notes[i].type = "simple";
                            }
                            if (mode == 2)
                            {
                                Notes[i].type = "hold";
                                int n = int.Parse(numbers[6]); //1칸당 박자
                                int m = int.Parse(numbers[7]);
                                // The hold lasts n/m of a measure, e.g. n 1 and m 2 at BPM 100
                                // give 0.5 × 2.4 = 1.2 s.
                                Notes[i].hold_time = ConvertToSec(1, n, m);
                            }
                            if (mode == 3)
                            {
                                Notes[i].type = "slide";
                                Notes[i].next_note = int.Parse(numbers[6]);
                                // The number in the file is reduced by 2 to get the array index,
                                // e.g. 7 becomes index 5.
                                Notes[i].next_note -= 2;
                            }
                            i++;
                        }
                    }
                    CurrentSongNoteNum = i;
                }
                else
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        string[] numbers = line.Split(' ');
                        float appear_time = float.Parse(numbers[0]);
                        int x = int.Parse(numbers[1]);
                        int y = int.Parse(numbers[2]);
                        int mode = int.Parse(numbers[3]);
                        Notes[i].appear_time = appear_time + 1.3f + offset;
                        Notes[i].x = (int)(x * 1.55f);
                        Notes[i].y = (int)(y * 1.2f);
                        Notes[i].dispose_time = -10;
                        Notes[i].touched = false;
                        Notes[i].evaluated = false;
                        Notes[i].judgement = -1;
                        Notes[i].id = i;
                        if (mode == 0)
                        {
                            BPM = float.Parse(numbers[4]);
                        }
                        else
                        {
                            if (mode == 1)
                            {
                                Notes[i].type = "simple";
                            }
                            if (mode == 2)
                            {
                                Notes[i].type = "hold";
                                // In this format the hold length is given directly in seconds.
                                Notes[i].hold_time = float.Parse(numbers[4]);
                            }
                            if (mode == 3)
                            {
                                Notes[i].type = "slide";
                                Notes[i].next_note = int.Parse(numbers[4]);
                                Notes[i].next_note -= 2;
                            }
                            i++;
                        }
                    }
                    CurrentSongNoteNum = i;
                }
            }
            time = 0;
            // SoundPlayer.Play returns while the sound plays, so the start tick below is read
            // right after playback begins.
            audio.Play();
            start = System.Environment.TickCount;
        }

        /// <summary>
        /// A measure is 1-based and note/maxnote is the fraction into it; one measure lasts 240/BPM
        /// seconds (four beats). E.g. measure 3, note 1, maxnote 4 at BPM 120 gives 2.25 × 2 = 4.5
        /// s.
        /// </summary>
        public float ConvertToSec(int measure, int note, int maxnote)
        {
            float smeasure = (measure - 1) + (float)note / maxnote;
            return smeasure * (240 / BPM);
        }

        private void FrameTimer_Tick(object sender, EventArgs e)
        {
            // Elapsed milliseconds since start, as seconds; e.g. 2500 ms gives 2.5.
            time = (float)(Environment.TickCount - start) / 1000;

            // Refresh repaints synchronously, so OnPaint runs once per tick with the new time. The
            // designer sets no Interval, so the WinForms default of 100 ms applies.
            this.Refresh();
        }

        public void DrawNote(PaintEventArgs e, Note note)
        {
            if (note.type == "simple")
            {
                if (note.appear_time > time + AnticipateTime) return;
                if (note.appear_time > time)
                {
                    // The inner ring's radius grows linearly from 0 at AnticipateTime before
                    // appear_time to the full radius at appear_time; e.g. 0.75 s before, with
                    // radius 40, gives (1.5 − 0.75) × 40/1.5 = 20.
                    float rad = (AnticipateTime - (note.appear_time - time)) * (SimpleNoteRadius / AnticipateTime);
                    float x = note.x - rad, y = note.y - rad, wid = rad * 2, hei = rad * 2;
                    using (Pen pen = new Pen(Color.Yellow, 3)) e.Graphics.DrawArc(pen, note.x - SimpleNoteRadius, note.y - SimpleNoteRadius, SimpleNoteSize, SimpleNoteSize, 0, 360);
                    // At exactly AnticipateTime before appear_time the ring has zero size and is
                    // skipped.
                    if (wid != 0 && hei != 0) using (Pen pen = new Pen(Color.Red, 3)) e.Graphics.DrawArc(pen, x, y, wid, hei, 0, 360);
                }
                else
                {
                    // From appear_time on, the sprite replaces the rings; OnPaint keeps it shown
                    // for a further AnticipateTime.
                    e.Graphics.DrawImage(SimpleNote, note.x - SimpleNoteRadius, note.y - SimpleNoteRadius, SimpleNoteSize, SimpleNoteSize);
                }
            }
            if (note.type == "hold")        // 밑에는 홀드 노트
            {
                if (time < note.appear_time)        // 홀드 노트 전에 동그라미 일정하게 확대되는거
                {
                    float rad = (AnticipateTime - (note.appear_time - time)) * (HoldNoteSize / 2 / AnticipateTime);
                    float x = note.x - rad, y = note.y - rad, wid = rad * 2, hei = rad * 2;

                    using (Pen pen = new Pen(Color.GreenYellow, 3)) e.Graphics.DrawArc(pen, note.x - HoldNoteSize / 2, note.y - HoldNoteSize / 2, HoldNoteSize, HoldNoteSize, 0, 360);
                    if (wid != 0 && hei != 0) using (Pen pen = new Pen(Color.Gold, 3)) e.Graphics.DrawArc(pen, x, y, wid, hei, 0, 360);

                }
                else // 옆으로 원 그리면서 차오르는것
                {
                    float passed_time = time - note.appear_time;  // 노트가 채워진 만큼 있는 시간
                    // The sweep grows from 0 to 360 degrees over hold_time; e.g. 0.5 s into a 2 s
                    // hold gives 90 degrees.
                    float angle = (360 / note.hold_time) * passed_time;
                    float x = note.x - HoldNoteSize / 2;
                    float y = note.y - HoldNoteSize / 2;
                    // GDI+ angles run clockwise from the positive x axis, so a start of 270 is
                    // straight up and the pie fills clockwise from the top.
                    e.Graphics.FillPie(Brushes.GreenYellow, x, y, HoldNoteSize, HoldNoteSize, 270, angle);
                }
            }
            if (note.type == "slide")
            {
                if (note.appear_time > time + AnticipateTime) return;
                if (note.appear_time > time)
                {
                    float rad = (AnticipateTime - (note.appear_time - time)) * (SlideNoteRadius / AnticipateTime);
                    float x = note.x - rad, y = note.y - rad, wid = rad * 2, hei = rad * 2;
                    using (Pen pen = new Pen(Color.Aqua, 3)) e.Graphics.DrawArc(pen, note.x - SlideNoteRadius, note.y - SlideNoteRadius, SlideNoteSize, SlideNoteSize, 0, 360);
                    if (wid != 0 && hei != 0) using (Pen pen = new Pen(Color.Aquamarine, 3)) e.Graphics.DrawArc(pen, x, y, wid, hei, 0, 360);
                }
                else
                {
                    // The slide runs from this note toward the note at next_note; (Nx, Ny) is the
                    // vector between their centres.
                    Note next_note = Notes[note.next_note];
                    float Nx = next_note.x - note.x, Ny = next_note.y - note.y;
                    float Ndist = (float)Math.Sqrt(Nx * Nx + Ny * Ny);
                    float duringtime = next_note.appear_time - note.appear_time;
                    // pasttime runs AnticipateTime ahead of passed_time, so the track is drawn
                    // ahead of the moving sprite and, once clamped to duringtime, stops at the
                    // target.
                    float pasttime = (time - note.appear_time) + AnticipateTime;
                    float passed_time = pasttime - AnticipateTime;
                    if (pasttime > duringtime) pasttime = duringtime;

                    float Nx2 = -Ny * SlideNoteRadius / Ndist, Ny2 = Nx * SlideNoteRadius / Ndist;
                    float x1 = note.x + Nx2, y1 = note.y + Ny2;
                    float x2 = x1 + (Nx * pasttime / duringtime), y2 = y1 + (Ny * pasttime / duringtime);
                    float x3 = note.x - Nx2, y3 = note.y - Ny2;
                    float x4 = x3 + (Nx * pasttime / duringtime), y4 = y3 + (Ny * pasttime / duringtime);

                    using (Pen pen = new Pen(Color.Aqua, 3)) e.Graphics.DrawLine(pen, x1, y1, x2, y2);
                    using (Pen pen = new Pen(Color.Aqua, 3)) e.Graphics.DrawLine(pen, x3, y3, x4, y4);
                    if (time >= note.appear_time)
                    {
                        // The sprite moves along N by the unclamped fraction
                        // passed_time/duringtime; e.g. 0.5 s into a 2 s slide with N = (300, 0)
                        // moves it 75 px right.
                        e.Graphics.DrawImage(SlideNote, note.x - SlideNoteRadius + Nx * passed_time / duringtime, note.y - SlideNoteRadius + Ny * passed_time / duringtime, SlideNoteSize, SlideNoteSize);
                    }
                }
            }


        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < CurrentSongNoteNum; i++)
            {
                if (Notes[i].type == "simple")
                {
                    // Simple notes show from AnticipateTime before to AnticipateTime after
                    // appear_time.
                    if (Notes[i].appear_time - AnticipateTime <= time && time <= Notes[i].appear_time + AnticipateTime) DrawNote(e, Notes[i]);
                }
                if (Notes[i].type == "hold")
                {
                    // Holds stay on screen until the pie has filled.
                    if (Notes[i].appear_time - AnticipateTime <= time && time <= Notes[i].appear_time + Notes[i].hold_time) DrawNote(e, Notes[i]);
                }
                if (Notes[i].type == "slide")
                {
                    // Slides stay on screen until the target note's appear_time, when the sprite
                    // reaches it.
                    if (Notes[i].appear_time - AnticipateTime <= time && time <= Notes[Notes[i].next_note].appear_time) DrawNote(e, Notes[i]);
                }
            }
            // Shows the raw elapsed seconds on each repaint.
            label1.Text = time.ToString();
        }
    }
}
