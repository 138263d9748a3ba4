/*
 * Runs a fixed-size progress dialog for an analysis. Other code reads the public WantStop and
 * WantPause flags, which the Stop and Pause buttons change through Interlocked. The constructor
 * takes a ManualResetEvent that is set once the form is shown, so a waiting thread knows the
 * dialog is up. SetCountDelegate sets the file count and the start times and starts the one-second
 * timer. PerformStepDelegate and UpdateTimeEstimates then refresh the progress and the remaining
 * time. The form can only be closed through MyClose, because FormClosing cancels every other
 * close.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace BelraVex.ObmeRix
{
    public partial class ExecutionDlg : Form
    {
        /// <summary>
        /// Becomes nonzero once Stop is clicked. These flags are ints so that Interlocked can
        /// change them.
        /// </summary>
        public int WantStop = 0;
        /// <summary>
        /// ChangePauseButton toggles this between 0 and 1.
        /// </summary>
        public int WantPause = 0;

        /// <summary>
        /// Seeded by SetCountDelegate and then advanced by one second on each timer tick.
        /// </summary>
        TimeSpan Elapsed;
        /// <summary>
        /// Only MyClose sets this, and FormClosing lets the form close only when it is true.
        /// </summary>
        bool InternalTermination = false;
        ManualResetEvent m_initEvent = null;
        private delegate void InvokeDelegate();
        public ExecutionDlg(ManualResetEvent initEvent, string SolutionName)
        {
            m_initEvent = initEvent; 
                InitializeComponent();
            if (!string.IsNullOrEmpty(SolutionName))
            {
              // With a null or empty name, the designer title "Analysis..." stays.
              this.Text = string.Format(Resources.SolutionUnderAnal, SolutionName);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The event is set after base.OnShown, so the waiter is released only once the form is
            // showing.
            m_initEvent.Set();
        }


        /// <summary>
        /// Both times arrive in ticks. Hours are written as Hours + Days*24 so a run over a day
        /// does not wrap: 1 day 2 h 3 min 4 s shows as "26:03:04". Starting the timer here means
        /// elapsed counting begins now, not when the form is shown.
        /// </summary>
        public void SetCountDelegate( int maximum, long ElapsTime, long EstTime )
        {
          progressBar.Maximum = maximum;
          progressBar.Value = 0;
          label_files_c.Text = string.Format("{0}/{1}", 0, maximum);
          TimeSpan StartRemaining = TimeSpan.FromTicks(EstTime);
          TimeSpan StartElapsed = TimeSpan.FromTicks(ElapsTime);
          label_elps_c.Text = (StartElapsed.Hours + StartElapsed.Days * 24).ToString("00") + ":" + StartElapsed.Minutes.ToString("00") + ":" + StartElapsed.Seconds.ToString("00");
          Elapsed = StartElapsed;
          this.timer_elapsed.Enabled = true;
          label_rem_c.Text = (StartRemaining.Hours + StartRemaining.Days * 24).ToString("00") + ":" + StartRemaining.Minutes.ToString("00") + ":" + StartRemaining.Seconds.ToString("00");
        }

        public void PerformStepDelegate( int step )
        {
          // The step is set on every call. PerformStep stops at Maximum, so with a maximum of 10,
          // a value of 9 and a step of 3 the label reads "10/10".
          progressBar.Step = step;
          progressBar.PerformStep();
          label_files_c.Text = string.Format("{0}/{1}", progressBar.Value, progressBar.Maximum);
        }

        public void UpdateTimeEstimates( long ElapsTime, long EstTime )
        {
          TimeSpan StartRemaining = TimeSpan.FromTicks(EstTime);
          label_rem_c.Text = (StartRemaining.Hours + StartRemaining.Days * 24).ToString("00") + ":" + StartRemaining.Minutes.ToString("00") + ":" + StartRemaining.Seconds.ToString("00");
        }

        public void MyClose()
        {
          // The timer is stopped and the flag set before Close, so FormClosing does not cancel
          // this close.
          this.timer_elapsed.Enabled = false;
          InternalTermination = true;
          this.Close();
        }

        private void DisableAnalysisButton()
        {
            stopAnalysis.Enabled = false;
            pauseAnalysis.Enabled = false;
        }

        private void ChangePauseButton()
        {
          // The check and the change are separate steps, so the toggle relies on running only on
          // the UI thread, where BeginInvoke queues it.
          if (WantPause == 0) {
              Interlocked.Increment(ref WantPause);
              pauseAnalysis.Text = Resources.Resume;
          }
          else
          {
              Interlocked.Decrement(ref WantPause);
              pauseAnalysis.Text = Resources.Pause;
          }
        }

        private void stopAnalysis_Click(object sender, EventArgs e)
        {
            // The buttons are disabled later, in a queued call, while WantStop rises at once.
            this.BeginInvoke(new InvokeDelegate(DisableAnalysisButton));
            Interlocked.Increment(ref WantStop);            
        }

        private void pauseAnalysis_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new InvokeDelegate(ChangePauseButton));
        }

        public void ClearWantPause()
        {
            // WantPause can be only 0 or 1
            Interlocked.Decrement(ref WantPause);
        }

        /// <summary>
        /// The timer ticks every 1000 ms. Elapsed keeps counting during a pause and only the label
        /// update is skipped, so after resuming the shown time includes the paused seconds.
        /// </summary>
        private void timer_elapsed_Tick(object sender, EventArgs e)
        {
          Elapsed = Elapsed.Add(TimeSpan.FromMilliseconds(1000.0));
          if( WantPause == 0 ) {
            label_elps_c.Text = (Elapsed.Hours + Elapsed.Days * 24).ToString("00") + ":" + Elapsed.Minutes.ToString("00") + ":" + Elapsed.Seconds.ToString("00");
          }
        }

        private void ExecutionDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
          // This cancels every close that MyClose did not start, including Alt+F4.
          if (!InternalTermination) {
            e.Cancel = true;
          } else {
            e.Cancel = false;
          }
        }

    }
}
