using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The plug-in's options in RAD Studio, which has no option pages for plug-ins: one dialog
    /// with the pages listed on the left and the selected page's properties in a grid. The pages
    /// are driven as the Visual Studio Options dialog drives them (Activate, Deactivate, Apply,
    /// Close); OK saves the settings and refreshes the error list, Cancel reads them back.
    /// </summary>
    public class OptionsDialog : Form
    {
        public static OptionsDialog instance;

        private readonly EVBENOROptionsPage[] pages;
        private readonly OptionsPageRegistration registrationPage;
        private readonly ListBox pageList;
        private readonly PropertyGrid propertyGrid;
        private readonly Button buttonOK;
        private readonly Button buttonCancel;
        private EVBENOROptionsPage currentPage;
        private bool switchingPage;

        public OptionsDialog()
        {
            instance = this;
            registrationPage = new OptionsPageRegistration();
            pages = new EVBENOROptionsPage[]
            {
                new OptionsPageCommon(),
                new OptionsPageCustomersSpecific(),
                new OptionsPageDetectableErrors(),
                new OptionsPageDontCheckFiles(),
                new OptionsPageMessageSuppression(),
                registrationPage
            };

            Text = Utility.GetAppName() + " Options";
            Icon = ResourcesBDS.Package;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 520);

            pageList = new ListBox();
            pageList.Dock = DockStyle.Left;
            pageList.Width = 210;
            pageList.IntegralHeight = false;
            pageList.Items.AddRange(pages);
            pageList.SelectedIndexChanged += new EventHandler(PageList_SelectedIndexChanged);

            propertyGrid = new PropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.ToolbarVisible = false;

            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.Click += new EventHandler(ButtonOK_Click);
            buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);

            Controls.Add(propertyGrid);
            Controls.Add(pageList);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            pageList.SelectedIndex = 0;
        }

        /// <summary>Selects the registration page, for the Registration menu item.</summary>
        public void ShowRegistrationPage()
        {
            SelectPage(registrationPage);
        }

        public void SelectPage(EVBENOROptionsPage page)
        {
            pageList.SelectedItem = page;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The settings may have changed since the dialog was last shown.
            if (currentPage != null)
                currentPage.Activate();
            propertyGrid.SelectedObject = currentPage;
            // The grid keeps the values it last showed, such as values edited and then cancelled.
            propertyGrid.Refresh();
        }

        private void PageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (switchingPage)
                return;
            EVBENOROptionsPage page = pageList.SelectedItem as EVBENOROptionsPage;
            if (page == null || page == currentPage)
                return;
            if (currentPage != null && Visible && !currentPage.Deactivate())
            {
                // The page refused to be left: it stays selected.
                switchingPage = true;
                pageList.SelectedItem = currentPage;
                switchingPage = false;
                return;
            }
            currentPage = page;
            if (Visible)
                currentPage.Activate();
            propertyGrid.SelectedObject = currentPage;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (currentPage != null && !currentPage.Deactivate())
                return;
            foreach (EVBENOROptionsPage page in pages)
            {
                if (page.Apply() != EVBENOROptionsPage.ApplyKind.Apply)
                {
                    SelectPage(page);
                    return;
                }
            }
            // The RAD Studio pages keep no storage of their own: their values are saved here.
            SettingsManager.Instance.Save(string.Empty);
            if (DynamicErrorList.Instance != null)
            {
                DynamicErrorList.Instance.RefreshOptionsPanel();
                DynamicErrorList.Instance.RefreshErrorList();
            }
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Values that were edited but not applied are dropped.
            if (DialogResult != DialogResult.OK)
                SettingsManager.Instance.Load(string.Empty);
            foreach (EVBENOROptionsPage page in pages)
                page.Close();
        }
    }
}
