using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Speech.Synthesis;
using System.Collections.Generic;
using System.Windows.Shapes;


#region UserControl

namespace AlneVia
{
    public partial class Grid_Video_Control : UserControl
    {
        #region Setup
        #region Misc speech settings

        SpeechSynthesizer Msynthesizer;
        PromptBuilder pbS = new PromptBuilder();

        TimeSpan Time_Half_Second = new TimeSpan(0, 0, 0, 0, 500);
        /// <summary>
        /// Ensures the synthesizer is created, and its handlers attached, only once across repeated
        /// Speak clicks.
        /// </summary>
        bool Msynthesizer_has_been_set_up = false;

        #endregion

        #region Spoken logo setup

        List<VoiceInfo> listOfVoices = new List<VoiceInfo>();

        DoubleAnimation Main_DA = new DoubleAnimation();

        Storyboard VideoStoryboard;

        /// <summary>
        /// Counts completions of Main_DA; speech starts at the second, after both the hide and show
        /// animations of SpeakUp finish.
        /// </summary>
        int Animation_Completed = 0;

        /// <summary>
        /// 1 sends spoken words to spoken_welcome, 2 to spoken_software; other values show no
        /// words.
        /// </summary>
        int label_number = 0;

        #endregion

        #region Grid_Video_Control

        /// <summary>
        /// UserControl.
        /// </summary>
        public Grid_Video_Control()
        {
            InitializeComponent();
        }

        #endregion
        #endregion

        #region Msynthesizer

        /// <summary>
        /// setup the synthesizer.
        /// </summary>
        public void Set_Up_Msynthesizer()
        {
            if (Msynthesizer_has_been_set_up != true)
            {
                Msynthesizer = new SpeechSynthesizer();
                Msynthesizer.SpeakStarted += new EventHandler<SpeakStartedEventArgs>(Msynthesizer_SpeakStarted);
                Msynthesizer.SpeakProgress += new EventHandler<SpeakProgressEventArgs>(Msynthesizer_SpeakProgress);
                Msynthesizer.SpeakCompleted += new EventHandler<SpeakCompletedEventArgs>(Msynthesizer_SpeakCompleted);

                Msynthesizer_has_been_set_up = true;
            }
        }

        /// <summary>
        /// get and set voice.
        /// </summary>
        public void get_set_voice()
        {
            listOfVoices = Util_Voices.Util_GetInstalledVoices();

            // The second installed voice, or the only one when just one is installed.
            Msynthesizer.SelectVoice(listOfVoices[Math.Min(1, listOfVoices.Count - 1)].Name); // David = listOfVoices[0].Name  Zira = listOfVoices[1].Name

            // Volume ranges 0 to 100 and Rate ranges -10 to 10.
            Msynthesizer.Volume = 55;
            Msynthesizer.Rate = 1;
        }
        private void Msynthesizer_SpeakProgress(object sender, SpeakProgressEventArgs e)
        {
            if (label_number == 1)
            {
                // Only these words get a leading space, so "To", "Your" and "Mind" are joined: "
                // Welcome to SpeakToYourMind".
                if (e.Text == "Welcome" || e.Text == "to" || e.Text == "Speak")
                {
                    spoken_welcome.Content = spoken_welcome.Content + " " + e.Text;
                }
                else
                {
                    spoken_welcome.Content = spoken_welcome.Content + e.Text;
                }
            }
            else if (label_number == 2)
            {
                // "Create" and "Consume" are followed by a bullet separator; every other word gets
                // one leading space.
                if (e.Text == "Create" || e.Text == "Consume")
                {
                    spoken_software.Content = spoken_software.Content + " " + e.Text + "  • ";
                }
                else
                {
                    spoken_software.Content = spoken_software.Content + " " + e.Text;
                }
            }
        }
        private void Msynthesizer_SpeakStarted(object sender, SpeakStartedEventArgs e)
        {
        }
        private void Msynthesizer_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            // start the second speak command

            if (label_number == 1)
            {
                // Switched before speaking line 2 so its words go to the second label; when line 2
                // completes, label_number is 2 and the chain stops.
                label_number = 2;
                Msynthesizer.SelectVoice(listOfVoices[Math.Min(1, listOfVoices.Count - 1)].Name); // David = listOfVoices[0].Name  Zira = listOfVoices[1].Name
                Speak_Line_2();
            }
        }

        #endregion

        #region SpeakUp Animation

        private void SpeakUp_Click(object sender, RoutedEventArgs e)
        {
            // start the animations that hide the logo grid and fade in the center logo

            // set the completed event here, once, and count this click's two animations afresh
            Main_DA.Completed -= new EventHandler(Main_DA_Completed);
            Main_DA.Completed += new EventHandler(Main_DA_Completed);
            Animation_Completed = 0;

            // hide the logo grid
            Run_Animation("Hide", Grid_Logo.Name, Grid_Logo, 0.35);

            // clear any words spoken
            this.spoken_welcome.Content = "";
            this.spoken_software.Content = "";

            // setup and select the voice to be used
            Set_Up_Msynthesizer();
            // Must follow Set_Up_Msynthesizer, which creates the synthesizer this selects a voice
            // on.
            get_set_voice();

            // show logo fade in for 1 second
            Run_Animation("Show", Logo_Center.Name, this.Logo_Center, 1);

        }//------------------------
        /// <summary>
        /// Every call reuses the single Main_DA, overwriting From, To and Duration, and each run
        /// fires Main_DA_Completed while it is attached.
        /// </summary>
        private void Run_Animation(string What_To_Do, string Item_Name, FrameworkElement Target_Control, double TimeToTake)
        {
            //What_To_Do: Show or Hide
            if (What_To_Do == "Show")
            {
                Main_DA.From = 0.0;
                Main_DA.To = 1;
            }
            else
            {
                Main_DA.From = 1;
                Main_DA.To = 0.0;
            }

            Main_DA.Duration = new Duration(TimeSpan.FromSeconds(TimeToTake));

            VideoStoryboard = new Storyboard();
            VideoStoryboard.Children.Add(Main_DA);
            // The target is found by name within Target_Control's name scope.
            Storyboard.SetTargetName(Main_DA, Item_Name);
            // Rectangle.OpacityProperty is UIElement's opacity property, so this also animates
            // Grid_Logo.
            Storyboard.SetTargetProperty(Main_DA, new PropertyPath(Rectangle.OpacityProperty));

            VideoStoryboard.Begin(Target_Control);
        }//------------------------
        private void Main_DA_Completed(object sender, EventArgs e)
        {
            // wait for both animations to complete
            Animation_Completed = Animation_Completed + 1;

            // calculate when the run actually completes
            if (Animation_Completed >= 2)
            {
                // Short pause between the end of the animation and the start of speech.
                Thread.Sleep(250);
                Speak_Line_1();
            }
        }//------------------------
        private void Speak_Line_1()
        {
            //----------------------------
            // set up the text to be spoken in the label
            //----------------------------
            label_number = 1;

            //------------------------------
            // speak the message
            //------------------------------
            this.Msynthesizer.SpeakAsync("Welcome to Speak To Your Mind");

        }//----------------------
        private void Speak_Line_2()
        {
            this.Msynthesizer.SpeakAsync("Take the guesswork out of studying");
        }//------------------------

        #endregion

        #region Show_Features Animation

        /// <summary>
        /// Detaching the handler stops this fade-out from being counted and starting speech again.
        /// </summary>
        private void Show_Features_Click(object sender, RoutedEventArgs e)
        {
            // fade the center logo out

            // set the completed event for the animation, remove it
            Main_DA.Completed -= new EventHandler(Main_DA_Completed);

            // hide logo, fade out for 1 second
            Run_Animation("Hide", Logo_Center.Name, this.Logo_Center, 1);

        }//------------------------
        #endregion
    }
}
#endregion
