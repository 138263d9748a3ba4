using System;
using System.Windows.Forms;
using System.Threading;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The window showing files processing (preprocessing and analysis) progress 
    /// </summary>
    public partial class ProjectsProgress : Form
    {
        /// <summary>
        /// Nonzero once Stop was clicked. Each click adds one, so test against zero rather than
        /// one.
        /// </summary>
        public int WantStop = 0;

        private int MaxProjects;
        private int CurProject;
        bool InternalTermination;
        /// <summary>
        /// Set once, when the form is first shown, to release the thread waiting for the dialog.
        /// </summary>
        private ManualResetEvent m_initEvent = null;

        public ProjectsProgress(ManualResetEvent initEvent)
        {
            m_initEvent = initEvent;
            this.InitializeComponent();
        }

        protected override void OnShown(
                                          System.EventArgs e
                                       )
        {
            // The base call raises Shown first, so its handlers finish before the waiting thread
            // is released.
            base.OnShown(e);
            /// <summary>
            ///   The form is shown when the working thread starts (this happens
            ///   from the MainWindow).
            ///   Notify the main thread that the form has been displayed completely.
            ///   To do this we use a ManualResetEvent synchronization object
            ///   that is passed as the ProgressForm constructor's parameter.
            /// </summary>
            m_initEvent.Set();
        }


        #region Delegated functions

        /// <summary>
        /// Touches controls, so it must run on the form's thread; resets the bar to zero of the new
        /// maximum.
        /// </summary>
        public void SetCountDelegate(int maximum)
        {
            MaxProjects = maximum;
            progressBar_ProjectProgress.Maximum = MaxProjects;
            progressBar_ProjectProgress.Value = 0;
        }

        public void PerformStepDelegate(int step)
        {
            // When more steps arrive than the maximum, the bar switches to Marquee instead of
            // overrunning. With a maximum of 5, the sixth step goes Marquee while the label still
            // shows 6.
            Interlocked.Increment(ref CurProject);
            if (CurProject > MaxProjects)
            {
                progressBar_ProjectProgress.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                progressBar_ProjectProgress.Step = step;
                progressBar_ProjectProgress.PerformStep();
            }
            label_Progress.Text = String.Format(Resources.LabelSolStruct, CurProject);
        }
        #endregion

        /// <summary>
        /// The only way to close this form, because FormClosing cancels every close without
        /// InternalTermination.
        /// </summary>
        public void MyClose()
        {
            // Просто для ProjectsProgress_FormClosing 
            // (чтобы он не запрещал закрывать себя)
            InternalTermination = true;
            Close();
        }

        private delegate void InvokeDelegate();

        private void DisableAnalysisButton()
        {
            button_Stop.Enabled = false;
        }

        private void button_Stop_Click(object sender, EventArgs e)
        {
            // Нельзя сразу же сделать кнопку серой. 
            // Об этом написано в FAQ. Нужно подождать, когда сработает  
            // ProjectsProgress_FormClosing, и только потом 
            // запретить кнопке взаимодействовать с пользователем

            // не делаем здесь this.Close();
            // поскольку рабочий поток мог как раз в этот момент запустить анализатор
            // и тогда будет двойная попытка его запустить, т.к.
            //      fmAnalysisRes.ExitStatus != fsStopRequest)
            // Мы переносим всё в главный поток, но только после того, как 
            // в рабочем потоке отработает функция staticEnumAnalyze_ThreadEntry
            this.BeginInvoke(new InvokeDelegate(DisableAnalysisButton));
            // Only this counter tells the worker to stop; the form stays open until MyClose runs.
            Interlocked.Increment(ref WantStop);
        }

        private void ProjectsProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
        
            // Предотвращает случайное(!) закрытие окна ProjectsProgress!
            if (!InternalTermination)
            {
                // Blocks any close not started by MyClose, such as Alt+F4.
                e.Cancel = true;
                return;
            }
            else
                // Нормальное закрытие
                e.Cancel = false;
        }
    }
}
