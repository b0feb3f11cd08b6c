/*
 * The settings dialog: a property grid over one kind of settings (quality check, RINEX
 * conversion, receiver firmware parameters, basic project settings). Quality-check and RINEX
 * settings are edited on a copy and, on OK, written to the current file, the selected files or
 * all files (then also to the defaults new files start with). Receiver and basic settings are
 * process-wide; OK saves them to their files, Cancel reloads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveLio.Properties;
using IxbeVex;

namespace BriveLio
{
    public class SettingsForm : Form
    {
        /// <summary>Project settings (paths, combine type, antenna, database).</summary>
        public static ProjectSettingsProperty ProjectSetting = new ProjectSettingsProperty();

        /// <summary>Receiver firmware parameters written to receivers over the serial ports.</summary>
        public static ReceiverSettingProperty RecSetting = new ReceiverSettingProperty();

        /// <summary>Quality-check settings new files start with.</summary>
        public static QCSettingParamCLR QcSettingClr = new QCSettingParamCLR();

        /// <summary>RINEX options new files start with.</summary>
        public static RINEXOptionProptery RnxOptionProperty = new RINEXOptionProptery();

        private readonly NavLeft navleft;
        private readonly MainForm mainform;
        private readonly SettingsType settingsType;
        private ApplySettingsTo applyTo;

        private readonly PropertyGrid propertyGrid = new PropertyGrid();
        private readonly ComboBox comboBoxApplyTo = new ComboBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        // the objects the dialog was opened for, and the copies the grid edits
        private RINEXOptionProptery rnxOptionTarget;
        private QCSettingParamCLR qcSettingTarget;
        private RINEXOptionProptery rnxOptionEdit = new RINEXOptionProptery();
        private QualityCheckSettingProperty qcSettingEdit = new QualityCheckSettingProperty();
        private double qcIntervalShown;

        public SettingsForm(NavLeft navleft, MainForm mainform, SettingsType settingsType, ApplySettingsTo applyTo, int settingsFor)
        {
            this.navleft = navleft;
            this.mainform = mainform;
            this.settingsType = settingsType;
            this.applyTo = settingsFor == 2 ? ApplySettingsTo.ALLFILES : applyTo;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.ToolbarVisible = false;
            propertyGrid.PropertySort = PropertySort.Categorized;

            Panel bottom = new Panel();
            bottom.Dock = DockStyle.Bottom;
            bottom.Height = 36;

            comboBoxApplyTo.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxApplyTo.Items.AddRange(new object[]
            {
                ConvertProperty.GetApplyToStr(ApplySettingsTo.CURRENTFILE),
                ConvertProperty.GetApplyToStr(ApplySettingsTo.SELECTEDFILES),
                ConvertProperty.GetApplyToStr(ApplySettingsTo.ALLFILES)
            });
            comboBoxApplyTo.SelectedItem = ConvertProperty.GetApplyToStr(applyTo);
            comboBoxApplyTo.SetBounds(8, 7, 180, 22);
            comboBoxApplyTo.Visible = settingsType == SettingsType.QUALITY_CHECK_SETTINGS || settingsType == SettingsType.RINEX_CONVERT_SETTINGS;
            comboBoxApplyTo.SelectedIndexChanged += (s, e) => applyTo = ConvertProperty.GetApplyTo((string)comboBoxApplyTo.SelectedItem);

            buttonOK.Text = "OK";
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.SetBounds(bottom.Width - 170, 5, 75, 26);
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.SetBounds(bottom.Width - 85, 5, 75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Click += buttonCancel_Click;
            bottom.Controls.Add(comboBoxApplyTo);
            bottom.Controls.Add(buttonOK);
            bottom.Controls.Add(buttonCancel);

            Controls.Add(propertyGrid);
            Controls.Add(bottom);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(440, 520);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Text = GetTitle(settingsType);
            Load += (s, e) => UpdatePropertyGrid();
            ResumeLayout(false);
        }

        private static string GetTitle(SettingsType type)
        {
            switch (type)
            {
                case SettingsType.QUALITY_CHECK_SETTINGS:
                    return Resources.strSettingsQualityCheck;
                case SettingsType.RINEX_CONVERT_SETTINGS:
                    return Resources.strSettingsRINEXOption;
                case SettingsType.RECEIVER_SETTINGS:
                    return Resources.strReceiverSetting;
                default:
                    return Resources.strSettingsBasic;
            }
        }

        /// <summary>
        /// The RINEX options to edit: the defaults (all = true) or one file's options.
        /// </summary>
        public void SetRINEXOption(RINEXOptionProptery rnxOption, bool all)
        {
            rnxOptionTarget = rnxOption;
            rnxOptionEdit = new RINEXOptionProptery();
            rnxOptionEdit.Set(rnxOption);
            if (all)
                applyTo = ApplySettingsTo.ALLFILES;
        }

        /// <summary>
        /// The quality-check settings to edit: the defaults (all = true) or one file's settings.
        /// </summary>
        public void SetQualitySettingsParams(QCSettingParamCLR qcSetting, bool all)
        {
            qcSettingTarget = qcSetting;
            qcSettingEdit = new QualityCheckSettingProperty();
            ConvertProperty.QCSettingsToProperty(qcSetting, ref qcSettingEdit);
            qcIntervalShown = qcSettingEdit.Interval;
            if (all)
                applyTo = ApplySettingsTo.ALLFILES;
        }

        /// <summary>
        /// Shows the settings of the file now selected in the navigation tree (when the dialog
        /// edits the current file), else refreshes the grid.
        /// </summary>
        public void UpdatePropertyGrid()
        {
            if (applyTo == ApplySettingsTo.CURRENTFILE && navleft != null && mainform != null)
            {
                TreeNode node = navleft.GetSelectedNode();
                ObsfileInfo info = null;
                int index = node == null ? -1 : mainform.SearchObsfileInfo(node.Text, ref info);
                if (index >= 0 && index < mainform.QCSettingsList.Count && index < mainform.RnxOptionList.Count)
                {
                    SetQualitySettingsParams(mainform.QCSettingsList[index], false);
                    SetRINEXOption(mainform.RnxOptionList[index], false);
                }
            }
            switch (settingsType)
            {
                case SettingsType.QUALITY_CHECK_SETTINGS:
                    propertyGrid.SelectedObject = qcSettingEdit;
                    break;
                case SettingsType.RINEX_CONVERT_SETTINGS:
                    propertyGrid.SelectedObject = rnxOptionEdit;
                    break;
                case SettingsType.RECEIVER_SETTINGS:
                    propertyGrid.SelectedObject = RecSetting;
                    break;
                default:
                    propertyGrid.SelectedObject = ProjectSetting;
                    break;
            }
            propertyGrid.Refresh();
        }

        /// <summary>
        /// Positions of the files the edited settings go to.
        /// </summary>
        private List<int> GetTargetFiles()
        {
            List<int> files = new List<int>();
            if (mainform == null)
                return files;
            if (applyTo == ApplySettingsTo.ALLFILES)
            {
                for (int i = 0; i < mainform.ObsList.Count; i++)
                    files.Add(i);
            }
            else if (applyTo == ApplySettingsTo.SELECTEDFILES)
            {
                mainform.GetSelectedObsFiles();
                files.AddRange(mainform.SelectedFileIndex);
            }
            return files;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            switch (settingsType)
            {
                case SettingsType.QUALITY_CHECK_SETTINGS:
                    {
                        // only the values the grid shows are written; each file keeps the rest
                        List<QCSettingParamCLR> targets = new List<QCSettingParamCLR>();
                        if (qcSettingTarget != null)
                            targets.Add(qcSettingTarget);
                        foreach (int i in GetTargetFiles())
                            if (i < mainform.QCSettingsList.Count)
                                targets.Add(mainform.QCSettingsList[i]);
                        if (applyTo == ApplySettingsTo.ALLFILES)
                            targets.Add(QcSettingClr);
                        for (int i = 0; i < targets.Count; i++)
                        {
                            QCSettingParamCLR target = targets[i];
                            double interval = target.interval;
                            ConvertProperty.QCSettingsFromProperty(qcSettingEdit, ref target);
                            // each file keeps the interval of its header unless the grid's was changed
                            if (qcSettingEdit.Interval == qcIntervalShown)
                                target.interval = interval;
                        }
                        break;
                    }
                case SettingsType.RINEX_CONVERT_SETTINGS:
                    if (rnxOptionTarget != null)
                        rnxOptionTarget.Set(rnxOptionEdit);
                    foreach (int i in GetTargetFiles())
                        if (i < mainform.RnxOptionList.Count)
                            mainform.RnxOptionList[i].Set(rnxOptionEdit);
                    if (applyTo == ApplySettingsTo.ALLFILES)
                        RnxOptionProperty.Set(rnxOptionEdit);
                    break;
                case SettingsType.RECEIVER_SETTINGS:
                    QcSerialize.SerializeReceiverSettings(MainForm.recvSetFileName, RecSetting);
                    break;
                default:
                    ProjectSetting.Save(MainForm.prjectSettingFileName);
                    if (mainform != null)
                        mainform.InitiDataBaseRuntime();
                    break;
            }
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // the process-wide settings were edited in place: read back what was saved
            if (settingsType == SettingsType.RECEIVER_SETTINGS)
            {
                ReceiverSettingProperty saved = new ReceiverSettingProperty();
                if (QcSerialize.DeSerializeReceiverSettings(MainForm.recvSetFileName, ref saved))
                    RecSetting.RcvProperty = saved.RcvProperty;
            }
            else if (settingsType == SettingsType.BASIC_SETTINGS)
            {
                ProjectSetting.Read(MainForm.prjectSettingFileName);
            }
            Close();
        }
    }
}
