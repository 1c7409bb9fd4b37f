using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaRia
{

    public partial class MainDialog : Form
    {
        /// <summary>
        /// Designer-generated layout; controls are suspended until all properties and children are
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.listboxContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.bScDisp = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.gbDetectRange = new System.Windows.Forms.GroupBox();
            this.trBRange = new System.Windows.Forms.TrackBar();
            this.cbAutoConnect = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.bEnableAiView = new System.Windows.Forms.Button();
            this.bGASettings = new System.Windows.Forms.Button();
            this.bStaticSettings = new System.Windows.Forms.Button();
            this.lbMilPerc = new System.Windows.Forms.Label();
            this.nudMilCount = new System.Windows.Forms.NumericUpDown();
            this.cbHeliMil = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudStaticCount = new System.Windows.Forms.NumericUpDown();
            this.cbStaticAc = new System.Windows.Forms.CheckBox();
            this.cbAutoRange = new System.Windows.Forms.CheckBox();
            this.cbAllowFillIn = new System.Windows.Forms.CheckBox();
            this.cbRemoveDefault = new System.Windows.Forms.CheckBox();
            this.cbLowAltLimit = new System.Windows.Forms.CheckBox();
            this.lbnumbw = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.bHybridSettings = new System.Windows.Forms.Button();
            this.bSimAiSettings = new System.Windows.Forms.Button();
            this.bLiveSettings = new System.Windows.Forms.Button();
            this.rbHybridMode = new System.Windows.Forms.RadioButton();
            this.rbSimAi = new System.Windows.Forms.RadioButton();
            this.rbLiveLive = new System.Windows.Forms.RadioButton();
            this.cbSuspend = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbNoDatasource = new System.Windows.Forms.RadioButton();
            this.rbRealTraffic = new System.Windows.Forms.RadioButton();
            this.rbOpenSky = new System.Windows.Forms.RadioButton();
            this.bTaxiGuide = new System.Windows.Forms.Button();
            this.labelTotalFlights = new System.Windows.Forms.Label();
            this.labelAllFlights = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudQnH = new System.Windows.Forms.NumericUpDown();
            this.bGeLiveView = new System.Windows.Forms.Button();
            this.bSetWeather = new System.Windows.Forms.Button();
            this.buttonAcDb = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.labelCost = new System.Windows.Forms.Label();
            this.pictureBoxModelDB = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbTime = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAutoTime = new System.Windows.Forms.CheckBox();
            this.bSetTime = new System.Windows.Forms.Button();
            this.cbAutoWeather = new System.Windows.Forms.CheckBox();
            this.bMetar = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.bRunwayCameras = new System.Windows.Forms.Button();
            this.dataGridView1 = new BellaRia.AmxDataGridView();
            this.Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlaneName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Airline = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.From = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.To = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Bearing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Distance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Altitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ttSettings = new System.Windows.Forms.ToolTip(this.components);
            this.gbMyFlight = new System.Windows.Forms.GroupBox();
            this.lbMyFlightData = new System.Windows.Forms.Label();
            this.myFlightContextmenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.reviveRealFlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox6.SuspendLayout();
            this.gbDetectRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trBRange)).BeginInit();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMilCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStaticCount)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQnH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModelDB)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.gbMyFlight.SuspendLayout();
            this.myFlightContextmenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // listboxContextMenu
            // 
            this.listboxContextMenu.Name = "listboxContextMenu";
            resources.ApplyResources(this.listboxContextMenu, "listboxContextMenu");
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.button1_Click);
            // 
            // bScDisp
            // 
            this.bScDisp.Location = new System.Drawing.Point(782, 12);
            this.bScDisp.Name = "bScDisp";
            this.bScDisp.Size = new System.Drawing.Size(100, 28);
            this.bScDisp.Text = "Scenery";
            this.bScDisp.UseVisualStyleBackColor = true;
            this.bScDisp.Click += new System.EventHandler(this.bScDisp_Click);
            // 
            // buttonDisconnect
            // 
            resources.ApplyResources(this.buttonDisconnect, "buttonDisconnect");
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // buttonConnect
            // 
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.gbDetectRange);
            this.groupBox6.Controls.Add(this.cbAutoConnect);
            this.groupBox6.Controls.Add(this.groupBox9);
            this.groupBox6.Controls.Add(this.lbnumbw);
            this.groupBox6.Controls.Add(this.groupBox5);
            this.groupBox6.Controls.Add(this.cbSuspend);
            this.groupBox6.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // gbDetectRange
            // 
            this.gbDetectRange.Controls.Add(this.trBRange);
            resources.ApplyResources(this.gbDetectRange, "gbDetectRange");
            this.gbDetectRange.Name = "gbDetectRange";
            this.gbDetectRange.TabStop = false;
            // 
            // trBRange
            // 
            resources.ApplyResources(this.trBRange, "trBRange");
            this.trBRange.LargeChange = 1;
            this.trBRange.Maximum = 320;
            this.trBRange.Minimum = 5;
            this.trBRange.Name = "trBRange";
            this.trBRange.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trBRange.Value = 80;
            this.trBRange.Scroll += new System.EventHandler(this.trBRange_Scroll);
            // 
            // cbAutoConnect
            // 
            resources.ApplyResources(this.cbAutoConnect, "cbAutoConnect");
            this.cbAutoConnect.Name = "cbAutoConnect";
            this.cbAutoConnect.UseVisualStyleBackColor = true;
            this.cbAutoConnect.Click += new System.EventHandler(this.cbAutoConnect_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.bEnableAiView);
            this.groupBox9.Controls.Add(this.bGASettings);
            this.groupBox9.Controls.Add(this.bStaticSettings);
            this.groupBox9.Controls.Add(this.lbMilPerc);
            this.groupBox9.Controls.Add(this.nudMilCount);
            this.groupBox9.Controls.Add(this.cbHeliMil);
            this.groupBox9.Controls.Add(this.label6);
            this.groupBox9.Controls.Add(this.nudStaticCount);
            this.groupBox9.Controls.Add(this.cbStaticAc);
            this.groupBox9.Controls.Add(this.cbAutoRange);
            this.groupBox9.Controls.Add(this.cbAllowFillIn);
            this.groupBox9.Controls.Add(this.cbRemoveDefault);
            this.groupBox9.Controls.Add(this.cbLowAltLimit);
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // bEnableAiView
            // 
            resources.ApplyResources(this.bEnableAiView, "bEnableAiView");
            this.bEnableAiView.Name = "bEnableAiView";
            this.bEnableAiView.UseVisualStyleBackColor = true;
            this.bEnableAiView.Click += new System.EventHandler(this.bEnableAiView_Click);
            // 
            // bGASettings
            // 
            this.bGASettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bGASettings.FlatAppearance.BorderSize = 0;
            this.bGASettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.bGASettings, "bGASettings");
            this.bGASettings.Image = global::BellaRia.Properties.Resources.SettingsOutline_16x;
            this.bGASettings.Name = "bGASettings";
            this.ttSettings.SetToolTip(this.bGASettings, resources.GetString("bGASettings.ToolTip"));
            this.bGASettings.UseVisualStyleBackColor = true;
            this.bGASettings.Click += new System.EventHandler(this.bGASettings_Click);
            // 
            // bStaticSettings
            // 
            this.bStaticSettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bStaticSettings.FlatAppearance.BorderSize = 0;
            this.bStaticSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.bStaticSettings, "bStaticSettings");
            this.bStaticSettings.Image = global::BellaRia.Properties.Resources.SettingsOutline_16x;
            this.bStaticSettings.Name = "bStaticSettings";
            this.ttSettings.SetToolTip(this.bStaticSettings, resources.GetString("bStaticSettings.ToolTip"));
            this.bStaticSettings.UseVisualStyleBackColor = true;
            this.bStaticSettings.Click += new System.EventHandler(this.bStaticSettings_Click);
            // 
            // lbMilPerc
            // 
            resources.ApplyResources(this.lbMilPerc, "lbMilPerc");
            this.lbMilPerc.Name = "lbMilPerc";
            // 
            // nudMilCount
            // 
            this.nudMilCount.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            resources.ApplyResources(this.nudMilCount, "nudMilCount");
            this.nudMilCount.Name = "nudMilCount";
            this.nudMilCount.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudMilCount.ValueChanged += new System.EventHandler(this.nudMilCount_ValueChanged);
            // 
            // cbHeliMil
            // 
            resources.ApplyResources(this.cbHeliMil, "cbHeliMil");
            this.cbHeliMil.Name = "cbHeliMil";
            this.cbHeliMil.UseVisualStyleBackColor = true;
            this.cbHeliMil.Click += new System.EventHandler(this.cbHeliMil_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // nudStaticCount
            // 
            this.nudStaticCount.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            resources.ApplyResources(this.nudStaticCount, "nudStaticCount");
            this.nudStaticCount.Name = "nudStaticCount";
            this.nudStaticCount.ValueChanged += new System.EventHandler(this.nudStaticCount_ValueChanged);
            // 
            // cbStaticAc
            // 
            resources.ApplyResources(this.cbStaticAc, "cbStaticAc");
            this.cbStaticAc.Name = "cbStaticAc";
            this.cbStaticAc.UseVisualStyleBackColor = true;
            this.cbStaticAc.Click += new System.EventHandler(this.cbStaticAc_Click);
            // 
            // cbAutoRange
            // 
            resources.ApplyResources(this.cbAutoRange, "cbAutoRange");
            this.cbAutoRange.Name = "cbAutoRange";
            this.cbAutoRange.UseVisualStyleBackColor = true;
            this.cbAutoRange.Click += new System.EventHandler(this.cbAutoRange_Click);
            // 
            // cbAllowFillIn
            // 
            resources.ApplyResources(this.cbAllowFillIn, "cbAllowFillIn");
            this.cbAllowFillIn.Name = "cbAllowFillIn";
            this.cbAllowFillIn.UseVisualStyleBackColor = true;
            this.cbAllowFillIn.Click += new System.EventHandler(this.cbAllowFillIn_Click);
            // 
            // cbRemoveDefault
            // 
            resources.ApplyResources(this.cbRemoveDefault, "cbRemoveDefault");
            this.cbRemoveDefault.Name = "cbRemoveDefault";
            this.cbRemoveDefault.UseVisualStyleBackColor = true;
            this.cbRemoveDefault.CheckedChanged += new System.EventHandler(this.cbRemoveDefault_CheckedChanged);
            // 
            // cbLowAltLimit
            // 
            resources.ApplyResources(this.cbLowAltLimit, "cbLowAltLimit");
            this.cbLowAltLimit.Name = "cbLowAltLimit";
            this.cbLowAltLimit.UseVisualStyleBackColor = true;
            this.cbLowAltLimit.Click += new System.EventHandler(this.cbLowAltLimit_Click);
            // 
            // lbnumbw
            // 
            resources.ApplyResources(this.lbnumbw, "lbnumbw");
            this.lbnumbw.Name = "lbnumbw";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.bHybridSettings);
            this.groupBox5.Controls.Add(this.bSimAiSettings);
            this.groupBox5.Controls.Add(this.bLiveSettings);
            this.groupBox5.Controls.Add(this.rbHybridMode);
            this.groupBox5.Controls.Add(this.rbSimAi);
            this.groupBox5.Controls.Add(this.rbLiveLive);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // bHybridSettings
            // 
            this.bHybridSettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bHybridSettings.FlatAppearance.BorderSize = 0;
            this.bHybridSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.bHybridSettings, "bHybridSettings");
            this.bHybridSettings.Image = global::BellaRia.Properties.Resources.SettingsOutline_16x;
            this.bHybridSettings.Name = "bHybridSettings";
            this.ttSettings.SetToolTip(this.bHybridSettings, resources.GetString("bHybridSettings.ToolTip"));
            this.bHybridSettings.UseVisualStyleBackColor = true;
            this.bHybridSettings.Click += new System.EventHandler(this.bHybridSettings_Click);
            // 
            // bSimAiSettings
            // 
            this.bSimAiSettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bSimAiSettings.FlatAppearance.BorderSize = 0;
            this.bSimAiSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.bSimAiSettings, "bSimAiSettings");
            this.bSimAiSettings.Image = global::BellaRia.Properties.Resources.SettingsOutline_16x;
            this.bSimAiSettings.Name = "bSimAiSettings";
            this.ttSettings.SetToolTip(this.bSimAiSettings, resources.GetString("bSimAiSettings.ToolTip"));
            this.bSimAiSettings.UseVisualStyleBackColor = true;
            this.bSimAiSettings.Click += new System.EventHandler(this.bSimAiSettings_Click);
            // 
            // bLiveSettings
            // 
            this.bLiveSettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bLiveSettings.FlatAppearance.BorderSize = 0;
            this.bLiveSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.bLiveSettings, "bLiveSettings");
            this.bLiveSettings.Image = global::BellaRia.Properties.Resources.SettingsOutline_16x;
            this.bLiveSettings.Name = "bLiveSettings";
            this.ttSettings.SetToolTip(this.bLiveSettings, resources.GetString("bLiveSettings.ToolTip"));
            this.bLiveSettings.UseVisualStyleBackColor = true;
            this.bLiveSettings.Click += new System.EventHandler(this.bLiveSettings_Click);
            // 
            // rbHybridMode
            // 
            resources.ApplyResources(this.rbHybridMode, "rbHybridMode");
            this.rbHybridMode.Name = "rbHybridMode";
            this.rbHybridMode.UseVisualStyleBackColor = true;
            this.rbHybridMode.CheckedChanged += new System.EventHandler(this.rbHybridMode_CheckedChanged);
            // 
            // rbSimAi
            // 
            resources.ApplyResources(this.rbSimAi, "rbSimAi");
            this.rbSimAi.Name = "rbSimAi";
            this.rbSimAi.UseVisualStyleBackColor = true;
            this.rbSimAi.CheckedChanged += new System.EventHandler(this.rbSimAi_CheckedChanged);
            // 
            // rbLiveLive
            // 
            resources.ApplyResources(this.rbLiveLive, "rbLiveLive");
            this.rbLiveLive.Checked = true;
            this.rbLiveLive.Name = "rbLiveLive";
            this.rbLiveLive.TabStop = true;
            this.rbLiveLive.UseVisualStyleBackColor = true;
            this.rbLiveLive.CheckedChanged += new System.EventHandler(this.rbLiveLive_CheckedChanged);
            // 
            // cbSuspend
            // 
            resources.ApplyResources(this.cbSuspend, "cbSuspend");
            this.cbSuspend.Name = "cbSuspend";
            this.cbSuspend.UseVisualStyleBackColor = true;
            this.cbSuspend.CheckedChanged += new System.EventHandler(this.cbSuspend_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbNoDatasource);
            this.groupBox1.Controls.Add(this.rbRealTraffic);
            this.groupBox1.Controls.Add(this.rbOpenSky);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbNoDatasource
            // 
            resources.ApplyResources(this.rbNoDatasource, "rbNoDatasource");
            this.rbNoDatasource.Name = "rbNoDatasource";
            this.rbNoDatasource.UseVisualStyleBackColor = true;
            this.rbNoDatasource.CheckedChanged += new System.EventHandler(this.rBOperations_CheckedChanged);
            // 
            // rbRealTraffic
            // 
            resources.ApplyResources(this.rbRealTraffic, "rbRealTraffic");
            this.rbRealTraffic.Name = "rbRealTraffic";
            this.rbRealTraffic.UseVisualStyleBackColor = true;
            this.rbRealTraffic.CheckedChanged += new System.EventHandler(this.rBOperations_CheckedChanged);
            // 
            // rbOpenSky
            // 
            resources.ApplyResources(this.rbOpenSky, "rbOpenSky");
            this.rbOpenSky.Checked = true;
            this.rbOpenSky.Name = "rbOpenSky";
            this.rbOpenSky.TabStop = true;
            this.rbOpenSky.UseVisualStyleBackColor = true;
            this.rbOpenSky.CheckedChanged += new System.EventHandler(this.rBOperations_CheckedChanged);
            // 
            // bTaxiGuide
            // 
            resources.ApplyResources(this.bTaxiGuide, "bTaxiGuide");
            this.bTaxiGuide.Name = "bTaxiGuide";
            this.bTaxiGuide.UseVisualStyleBackColor = true;
            this.bTaxiGuide.Click += new System.EventHandler(this.bTaxiGuide_Click);
            // 
            // labelTotalFlights
            // 
            resources.ApplyResources(this.labelTotalFlights, "labelTotalFlights");
            this.labelTotalFlights.Name = "labelTotalFlights";
            // 
            // labelAllFlights
            // 
            resources.ApplyResources(this.labelAllFlights, "labelAllFlights");
            this.labelAllFlights.Name = "labelAllFlights";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nudQnH
            // 
            resources.ApplyResources(this.nudQnH, "nudQnH");
            this.nudQnH.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.nudQnH.Name = "nudQnH";
            this.nudQnH.Value = new decimal(new int[] {
            1013,
            0,
            0,
            0});
            // 
            // bGeLiveView
            // 
            resources.ApplyResources(this.bGeLiveView, "bGeLiveView");
            this.bGeLiveView.Name = "bGeLiveView";
            this.bGeLiveView.UseVisualStyleBackColor = true;
            this.bGeLiveView.Click += new System.EventHandler(this.bGeLiveView_Click);
            // 
            // bSetWeather
            // 
            resources.ApplyResources(this.bSetWeather, "bSetWeather");
            this.bSetWeather.Name = "bSetWeather";
            this.bSetWeather.UseVisualStyleBackColor = true;
            this.bSetWeather.Click += new System.EventHandler(this.bSetWeather_Click);
            // 
            // buttonAcDb
            // 
            this.buttonAcDb.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonAcDb, "buttonAcDb");
            this.buttonAcDb.Name = "buttonAcDb";
            this.buttonAcDb.UseVisualStyleBackColor = true;
            this.buttonAcDb.Click += new System.EventHandler(this.buttonAcDb_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // labelCost
            // 
            resources.ApplyResources(this.labelCost, "labelCost");
            this.labelCost.ForeColor = System.Drawing.Color.Maroon;
            this.labelCost.Name = "labelCost";
            // 
            // pictureBoxModelDB
            // 
            resources.ApplyResources(this.pictureBoxModelDB, "pictureBoxModelDB");
            this.pictureBoxModelDB.Name = "pictureBoxModelDB";
            this.pictureBoxModelDB.TabStop = false;
            this.pictureBoxModelDB.Click += new System.EventHandler(this.pictureBoxModelDB_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.pictureBoxModelDB);
            this.groupBox2.Controls.Add(this.buttonAcDb);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbTime);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.cbAutoTime);
            this.groupBox3.Controls.Add(this.bSetTime);
            this.groupBox3.Controls.Add(this.cbAutoWeather);
            this.groupBox3.Controls.Add(this.bMetar);
            this.groupBox3.Controls.Add(this.bSetWeather);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.nudQnH);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lbTime
            // 
            resources.ApplyResources(this.lbTime, "lbTime");
            this.lbTime.Name = "lbTime";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbAutoTime
            // 
            resources.ApplyResources(this.cbAutoTime, "cbAutoTime");
            this.cbAutoTime.Name = "cbAutoTime";
            this.cbAutoTime.UseVisualStyleBackColor = true;
            this.cbAutoTime.Click += new System.EventHandler(this.cbAutoTime_Click);
            // 
            // bSetTime
            // 
            resources.ApplyResources(this.bSetTime, "bSetTime");
            this.bSetTime.Name = "bSetTime";
            this.bSetTime.UseVisualStyleBackColor = true;
            this.bSetTime.Click += new System.EventHandler(this.bSetTime_Click);
            // 
            // cbAutoWeather
            // 
            resources.ApplyResources(this.cbAutoWeather, "cbAutoWeather");
            this.cbAutoWeather.Name = "cbAutoWeather";
            this.cbAutoWeather.UseVisualStyleBackColor = true;
            this.cbAutoWeather.Click += new System.EventHandler(this.cbAutoWeather_Click);
            // 
            // bMetar
            // 
            resources.ApplyResources(this.bMetar, "bMetar");
            this.bMetar.Name = "bMetar";
            this.bMetar.UseVisualStyleBackColor = true;
            this.bMetar.Click += new System.EventHandler(this.bMetar_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.bRunwayCameras);
            this.groupBox4.Controls.Add(this.bTaxiGuide);
            this.groupBox4.Controls.Add(this.bGeLiveView);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // bRunwayCameras
            // 
            resources.ApplyResources(this.bRunwayCameras, "bRunwayCameras");
            this.bRunwayCameras.Name = "bRunwayCameras";
            this.bRunwayCameras.UseVisualStyleBackColor = true;
            this.bRunwayCameras.Click += new System.EventHandler(this.bRunwayCameras_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Id,
            this.PlaneName,
            this.Type,
            this.Airline,
            this.From,
            this.To,
            this.Bearing,
            this.Distance,
            this.Altitude});
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDown);
            // 
            // Id
            // 
            this.Id.DataPropertyName = "Id";
            resources.ApplyResources(this.Id, "Id");
            this.Id.Name = "Id";
            this.Id.ReadOnly = true;
            // 
            // PlaneName
            // 
            this.PlaneName.DataPropertyName = "Name";
            resources.ApplyResources(this.PlaneName, "PlaneName");
            this.PlaneName.Name = "PlaneName";
            this.PlaneName.ReadOnly = true;
            // 
            // Type
            // 
            this.Type.DataPropertyName = "Type";
            resources.ApplyResources(this.Type, "Type");
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // Airline
            // 
            this.Airline.DataPropertyName = "Airline";
            resources.ApplyResources(this.Airline, "Airline");
            this.Airline.Name = "Airline";
            this.Airline.ReadOnly = true;
            // 
            // From
            // 
            this.From.DataPropertyName = "From";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.From.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.From, "From");
            this.From.Name = "From";
            this.From.ReadOnly = true;
            // 
            // To
            // 
            this.To.DataPropertyName = "To";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.To.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.To, "To");
            this.To.Name = "To";
            this.To.ReadOnly = true;
            // 
            // Bearing
            // 
            this.Bearing.DataPropertyName = "Bearing";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Bearing.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.Bearing, "Bearing");
            this.Bearing.Name = "Bearing";
            this.Bearing.ReadOnly = true;
            // 
            // Distance
            // 
            this.Distance.DataPropertyName = "Distance";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Distance.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.Distance, "Distance");
            this.Distance.Name = "Distance";
            this.Distance.ReadOnly = true;
            // 
            // Altitude
            // 
            this.Altitude.DataPropertyName = "Altitude";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Altitude.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.Altitude, "Altitude");
            this.Altitude.Name = "Altitude";
            this.Altitude.ReadOnly = true;
            // 
            // gbMyFlight
            // 
            this.gbMyFlight.Controls.Add(this.lbMyFlightData);
            resources.ApplyResources(this.gbMyFlight, "gbMyFlight");
            this.gbMyFlight.Name = "gbMyFlight";
            this.gbMyFlight.TabStop = false;
            // 
            // lbMyFlightData
            // 
            resources.ApplyResources(this.lbMyFlightData, "lbMyFlightData");
            this.lbMyFlightData.ForeColor = System.Drawing.Color.Red;
            this.lbMyFlightData.Name = "lbMyFlightData";
            this.lbMyFlightData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbMyFlightData_MouseDown);
            // 
            // myFlightContextmenu
            // 
            this.myFlightContextmenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reviveRealFlightToolStripMenuItem});
            this.myFlightContextmenu.Name = "myFlightContextmenu";
            resources.ApplyResources(this.myFlightContextmenu, "myFlightContextmenu");
            // 
            // reviveRealFlightToolStripMenuItem
            // 
            this.reviveRealFlightToolStripMenuItem.Name = "reviveRealFlightToolStripMenuItem";
            resources.ApplyResources(this.reviveRealFlightToolStripMenuItem, "reviveRealFlightToolStripMenuItem");
            this.reviveRealFlightToolStripMenuItem.Click += new System.EventHandler(this.reviveRealFlightToolStripMenuItem_Click);
            // 
            // MainDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.labelCost);
            this.Controls.Add(this.gbMyFlight);
            this.Controls.Add(this.labelAllFlights);
            this.Controls.Add(this.labelTotalFlights);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.bScDisp);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.dataGridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbDetectRange.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trBRange)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMilCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStaticCount)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudQnH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModelDB)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.gbMyFlight.ResumeLayout(false);
            this.gbMyFlight.PerformLayout();
            this.myFlightContextmenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
